/*
 * Holds a record for statements whose emission is deferred, and static helpers that emit small
 * fixed IL sequences or attach standard assembly-level attributes through CustomAttributeBuilder.
 * The helpers look up method, type and property names by reflection from App.Text.StringTable
 * entries rather than writing them inline. Each helper therefore depends on those entries naming
 * members that exist.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using CodeGen.Scopes;

namespace CodeGen
{
    /// <summary>
    /// One queued block: its statements, the labels that bracket them and the local scope to emit
    /// them in. The EnqueueStatement overrides build these, and GetPending reads them back.
    /// </summary>
    internal class PendingStatement
    {
        internal Landero.Model.StatementCollection Statements;
        internal Label StartLabel;
        internal Label EndLabel;
        internal LocalScopeContext Scope;

        public PendingStatement(LocalScopeContext scope, Landero.Model.StatementCollection statements, Label startLabel, Label endLabel) {
            Scope = scope;
            Statements = statements;
            StartLabel = startLabel;
            this.EndLabel = endLabel;
        }
    }

    internal class EmitHelpers
    {
        /// <summary>
        /// Emits a call to one method of a type resolved by name, then pushes the integer 0, then
        /// calls a second method of the same type, so the 0 is on the stack when that second call
        /// runs. Type.GetType returns null for a name it cannot resolve, so the entry must name a
        /// loadable type.
        /// </summary>
        internal static void EmitEntryCall(System.Reflection.Emit.ILGenerator generator)
        {
            var consoleType = System.Type.GetType(App.Text.StringTable.CachedString0());
            generator.Emit(System.Reflection.Emit.OpCodes.Call, consoleType.GetMethod(App.Text.StringTable.CachedString1()));
            generator.Emit(System.Reflection.Emit.OpCodes.Ldc_I4_0);
            generator.Emit(System.Reflection.Emit.OpCodes.Call, consoleType.GetMethod(App.Text.StringTable.CachedString2()));
        }

        /// <summary>
        /// Chooses between two RuntimeHelper methods at compile time from value, instead of
        /// emitting a branch; no arguments are pushed here.
        /// </summary>
        internal static void EmitBoolHelperCall(System.Reflection.Emit.ILGenerator generator, bool value)
        {
            if (value) {
                generator.Emit(System.Reflection.Emit.OpCodes.Call, typeof(Landero.RuntimeHelper).GetMethod(App.Text.StringTable.CachedString3()));
            } else {
                generator.Emit(System.Reflection.Emit.OpCodes.Call, typeof(Landero.RuntimeHelper).GetMethod(App.Text.StringTable.CachedString4()));
            }
        }

        /// <summary>
        /// Places the description between two fixed string-table entries and passes the result to
        /// the single-string constructor of AssemblyDescriptionAttribute.
        /// </summary>
        internal static void AddAssemblyDescription(System.Reflection.Emit.AssemblyBuilder assemblyBuilder, string description)
        {
            var builder = new System.Reflection.Emit.CustomAttributeBuilder(typeof(AssemblyDescriptionAttribute).GetConstructor(new Type[] { typeof(string) }), new object[] { App.Text.StringTable.CachedString5() + description + App.Text.StringTable.CachedString6() });
            assemblyBuilder.SetCustomAttribute(builder);
        }

        /// <summary>
        /// Uses the Int32 constructor of CompilationRelaxationsAttribute with the argument 8.
        /// </summary>
        internal static void AddCompilationRelaxations(System.Reflection.Emit.AssemblyBuilder assemblyBuilder)
        {
            var builder = new System.Reflection.Emit.CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.CompilationRelaxationsAttribute).GetConstructor(new Type[] { Landero.WKTypes.Int }), new object[] { 8 });
            assemblyBuilder.SetCustomAttribute(builder);
        }

        /// <summary>
        /// Passes no constructor arguments and sets one named property, found by a string-table
        /// name, to true.
        /// </summary>
        internal static void AddRuntimeCompatibility(System.Reflection.Emit.AssemblyBuilder assemblyBuilder)
        {
            var wk_PropertyInfos = new System.Reflection.PropertyInfo[]
            {
                typeof(System.Runtime.CompilerServices.RuntimeCompatibilityAttribute).GetProperty( App.Text.StringTable.CachedString7() ),
            };
            var builder = new System.Reflection.Emit.CustomAttributeBuilder(typeof(System.Runtime.CompilerServices.RuntimeCompatibilityAttribute).GetConstructor(Type.EmptyTypes), new object[] { }, wk_PropertyInfos, new object[] { true });
            assemblyBuilder.SetCustomAttribute(builder);
        }

        /// <summary>
        /// Copies the compiler's own TargetFrameworkAttribute onto the output assembly:
        /// FrameworkName goes to the constructor and FrameworkDisplayName to a named property. The
        /// compiler assembly must carry that attribute, because GetCustomAttribute returns null
        /// otherwise.
        /// </summary>
        internal static void AddTargetFramework(System.Reflection.Emit.AssemblyBuilder assemblyBuilder)
        {
            var wk_target_framework_attribute =
                typeof( EmitHelpers ).Assembly.GetCustomAttribute<System.Runtime.Versioning.TargetFrameworkAttribute>();
            var wk_PropertyInfos = new System.Reflection.PropertyInfo[]
            {
                typeof(System.Runtime.Versioning.TargetFrameworkAttribute).GetProperty( App.Text.StringTable.CachedString8() ),
            };
            var builder = new System.Reflection.Emit.CustomAttributeBuilder(typeof(System.Runtime.Versioning.TargetFrameworkAttribute).GetConstructor(new Type[] { Landero.WKTypes.String }), new object[] { wk_target_framework_attribute.FrameworkName },
                wk_PropertyInfos, new object[] { wk_target_framework_attribute.FrameworkDisplayName });
            assemblyBuilder.SetCustomAttribute(builder);
        }
    }
}
