/*
 * Generates, with Reflection.Emit, the IL of a compiled program: the global type's constructors,
 * each user type's constructors and method bodies, event hookups, field initializers and assembly
 * loading. DefineConstructors opens the instance and static constructors and keeps their
 * generators in constructorIl and staticConstructorIl. Other steps append to those generators, and
 * EmitModuleInitializer closes both with Ret, so it must run last. The runtime object lives in
 * hostField: EmitRuntimeSetup creates it, and most emitted code loads it. procedureEnds gives each
 * procedure an end label, and blocks queued while statements are emitted go after the final Ret.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Resources;

using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;

using App.Text;
using CodeGen;
using CodeGen.Scopes;

namespace Landero.Compiler
{
    /// <summary>
    /// プロデル言語のオブジェクトを段階的に翻訳します。
    /// </summary>
    public sealed partial class ScriptFullCompiler
    {
        #region methods
        /// <summary>
        /// Finishes both global constructors. The instance constructor attaches this instance to
        /// the runtime, stores a new global scope object in the this field, and stores itself into
        /// static fields of the global type. The static constructor fills the other static fields
        /// and registers plug-in global types. A field added to staticFieldsByType after this runs,
        /// for example by EmitLoadTarget, gets no initializer.
        /// </summary>
        void EmitModuleInitializer(ModuleContext context)
        {
            // Looked up by name with a single ILanderoClass parameter, public or not. It is called
            // on the runtime object with this as its argument.
            MethodInfo attach = runtimeType.GetMethod(StringTable.CachedString230(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { WKTypes.ILanderoClass }, null);
            constructorIl.Emit(OpCodes.Ldsfld, hostField);
            constructorIl.Emit(OpCodes.Ldarg_0);
            constructorIl.Emit(OpCodes.Callvirt, attach);
            //親参照
            constructorIl.Emit(OpCodes.Ldarg_0);
            // Stack for the stfld below: this, then the scope name, the runtime object and this
            // again. The name is the source file name without its extension, so "main.rdr" gives
            // "main".
            constructorIl.Emit(OpCodes.Ldstr, Path.GetFileNameWithoutExtension(context.SourceFile().Name));
            constructorIl.Emit(OpCodes.Ldsfld, hostField);
            constructorIl.Emit(OpCodes.Ldarg_0);
            // The scope's constructor must take exactly (string, runtime type, ILanderoClass), in
            // the order the arguments were pushed.
            constructorIl.Emit(OpCodes.Newobj, globalScopeType.GetConstructor(new Type[] { WKTypes.String, runtimeType, WKTypes.ILanderoClass }));
            constructorIl.Emit(OpCodes.Stfld, context.GetThisField());
            //静的フィールドの初期化
            foreach (var pair in staticFieldsByType)
            {
                FieldBuilder field = pair.Value;
                Type fieldType = field.FieldType;
                // Only the instance constructor has this, so a static field typed as the global
                // type itself is assigned there. Every other type is fetched from the runtime in
                // the static constructor through getGenericInstance made generic over the field's
                // type.
                if (fieldType == globalTypeBuilder)
                {
                    constructorIl.Emit(OpCodes.Ldarg_0);
                    constructorIl.Emit(OpCodes.Stsfld, field);
                }
                else
                {
                    staticConstructorIl.Emit(OpCodes.Ldsfld, hostField);
                    staticConstructorIl.Emit(OpCodes.Callvirt, getGenericInstance.MakeGenericMethod(fieldType));
                    staticConstructorIl.Emit(OpCodes.Stsfld, field);
                }
            }
            // Each plug-in global type is handed to rdrTypeMethod on the runtime object as a
            // System.Type.
            foreach (PType type in pluginGlobalTypes)
            {
                staticConstructorIl.Emit(OpCodes.Ldsfld, hostField);
                EmitTypeToken(staticConstructorIl, GetManagedType(type));
                staticConstructorIl.Emit(OpCodes.Callvirt, rdrTypeMethod);
            }
            constructorIl.Emit(OpCodes.Ret);
            staticConstructorIl.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Defines one static field on the global type for each static variable of the file's
        /// global construct, typed through GetManagedType. It records each field in
        /// context.fieldBuilders, keyed by the definition, so that later loads and stores of the
        /// variable find the same field.
        /// </summary>
        void DefineStaticFields(LanderoFile pf, ModuleContext context)
        {
            foreach (フィールド変数定義 fld in ((Construct)pf.Global).StaticVariables)
            {
                var fb1 = globalTypeBuilder.DefineField(((PVariable)fld).Name, GetManagedType(((PVariable)fld).ValueType), FieldAttributes.Private | FieldAttributes.FamANDAssem | FieldAttributes.Static);
                context.fieldBuilders.Add(fld, fb1);
            }
        }

        /// <summary>
        /// Defines every construct of the file in the module under the given name, in array order.
        /// A file with no constructs defines nothing.
        /// </summary>
        void CompileConstructs(LanderoFile pf, ModuleContext context, TypeContext typeContext, string name)
        {
            var gc1 = pf.GetConstructs();
            if (gc1.Length > 0)
            {
                for (int i = 0; i < gc1.Length; i++)
                {
                    this.DefineConstruct(gc1[i], moduleBuilder, context, name);
                }
            }
        }

        #region EmitResourceInstantiate
        /// <summary>
        /// Emits a static constructor on nt. It always creates the assembly dictionary into
        /// AssemblyListField. It emits the resource and plug-in loading only when packaging is All
        /// or IncludeRequiredOnly. On that path PluginFiles is expected to hold at least two
        /// entries, because the first two are indexed directly.
        /// </summary>
        internal void EmitAssemblyLoader(TypeBuilder nt, RdrResourceBuilder rb)
        {
            var cb1 = nt.DefineConstructor(MethodAttributes.Private | MethodAttributes.Static | MethodAttributes.HideBySig, CallingConventions.Standard, Type.EmptyTypes);
            cb1.InitLocals = true;
            var il = cb1.GetILGenerator();

            il.Emit(OpCodes.Newobj, assemblyDictionaryType.GetConstructor(Type.EmptyTypes));
            il.Emit(OpCodes.Stsfld, rb.AssemblyListField);

            var dp = this.Options.Packaging;
            if (dp == PluginPackaging.All || dp == PluginPackaging.IncludeRequiredOnly)
            {

                var type = typeof(Assembly);
                var list = rb.PluginFiles;
                // Declared in this order, so the AppDomain local is local 0 and the Assembly local
                // is local 1.
                il.DeclareLocal(typeof(AppDomain));
                il.DeclareLocal(type);
                // The resource base name is the module's scope name plus a fixed suffix.
                // EmitRuntimeSetup passes the runtime the same string.
                il.Emit(OpCodes.Ldstr, this.moduleBuilder.ScopeName + StringTable.CachedString231());
                EmitTypeToken(il, nt);
                // A getter on System.Type, looked up by name, turns nt's type object into the
                // Assembly that the ResourceManager(string, Assembly) constructor below expects.
                ILEmitHelper.EmitGetterCall(il, WKTypes.Type, StringTable.CachedString232());
                il.Emit(OpCodes.Newobj, typeof(ResourceManager).GetConstructor(new Type[] { WKTypes.String, typeof(Assembly) }));
                il.Emit(OpCodes.Stsfld, rb.ResourceManagerField);
                //Resolverが解決できない場合を考慮して、適用する前に適用対象のライブラリをロード
                for (int i = 0; i < 2; i++)
                {
                    rb.WriteAssemblyLoad(il, list[i].Key, type, assemblyDictionaryType);
                }
                //リゾルヴ登録
                il.Emit(OpCodes.Call, typeof(AppDomain).GetProperty(StringTable.CachedString91()).GetGetMethod());
                il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ldftn, rb.MyResolverMethod);
                il.Emit(OpCodes.Newobj, typeof(ResolveEventHandler).GetConstructor(new Type[]
                {
                    WKTypes.Object,
                    typeof(IntPtr)
                }));
                il.Emit(OpCodes.Callvirt, typeof(AppDomain).GetEvent(StringTable.CachedString92()).GetAddMethod());
                //残
                for (int i = 2; i < list.Count; i++)
                {
                    rb.WriteAssemblyLoad(il, list[i].Key, type, assemblyDictionaryType);
                }
            }
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// ldtoken followed by getTypeFromHandle leaves the System.Type of nt on the stack, as
        /// typeof does.
        /// </summary>
        private static void EmitTypeToken(ILGenerator il, Type nt)
        {
            il.Emit(OpCodes.Ldtoken, nt);
            il.Emit(OpCodes.Call, getTypeFromHandle);
        }

        #endregion

        /// <summary>
        /// Opens the global type's instance constructor, which first calls Object's constructor,
        /// and its static constructor, which first calls initMethod. Neither is closed here. Their
        /// generators are kept in fields so later steps can append to them until
        /// EmitModuleInitializer emits Ret. Only the instance constructor is returned.
        /// </summary>
        ConstructorBuilder DefineConstructors(RdrResourceBuilder rb)
        {
            var cb = this.globalTypeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, CallingConventions.Standard, Type.EmptyTypes);
            cb.InitLocals = true;
            this.constructorIl = cb.GetILGenerator();
            constructorIl.Emit(OpCodes.Ldarg_0);
            constructorIl.Emit(OpCodes.Call, WKTypes.Object.GetConstructor(Type.EmptyTypes));

            var cb2 = this.globalTypeBuilder.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static, CallingConventions.Standard, Type.EmptyTypes);
            cb2.InitLocals = true;
            staticConstructorIl = cb2.GetILGenerator();

            staticConstructorIl.Emit(OpCodes.Call, initMethod);
            return cb;
        }

        /// <summary>The main code being emitted and its end, which an error the user stopped the program at leaves to.</summary>
        ProcedureContext mainContext;
        Label mainEnd;

        /// <summary>
        /// The end of each procedure and of the main code, which a 返す leaves to, and the local it leaves the value in
        /// (a Ret inside their statements' try blocks is invalid).
        /// </summary>
        readonly Dictionary<ProcedureContext, KeyValuePair<Label, LocalBuilder>> procedureEnds = new Dictionary<ProcedureContext, KeyValuePair<Label, LocalBuilder>>();

        /// <summary>
        /// Defines a parameterless void instance method on the global type. When pf is null, no
        /// body is emitted here. Otherwise the file's main code is emitted without the run-once
        /// guard.
        /// </summary>
        MethodBuilder DefineEntryMethod(string name, LanderoFile pf, ProcedureContext context, RdrResourceBuilder rb)
        {
            var owm = this.globalTypeBuilder.DefineMethod(name, MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig, typeof(void), Type.EmptyTypes);
            owm.InitLocals = true;
            if (pf != null)
            {
                EmitEntryMethod(owm, pf, context, false);
            }
            return owm;
        }

        /// <summary>Emits a file's main code into its method; a file another uses (once) runs it only the first time, as the Launcher does.</summary>
        void EmitEntryMethod(MethodBuilder owm, LanderoFile pf, ProcedureContext context, bool once)
        {
            var il = owm.GetILGenerator();
            if (once)
            {
                // The flag field's name is the method name followed by 済; for example, "main"
                // gives "main済". The flag is set before the body runs, so a call made while the
                // body is still running also returns at once.
                var ran = this.globalTypeBuilder.DefineField(owm.Name + "済", typeof(bool), FieldAttributes.Private | FieldAttributes.Static);
                var first = il.DefineLabel();
                il.Emit(OpCodes.Ldsfld, ran);
                il.Emit(OpCodes.Brfalse, first);
                il.Emit(OpCodes.Ret);
                il.MarkLabel(first);
                il.Emit(OpCodes.Ldc_I4_1);
                il.Emit(OpCodes.Stsfld, ran);
            }

            // 静的フィールドの初期化
            foreach (フィールド変数定義 fd in ((Construct)pf.Global).StaticVariables)
            {
                // Only static variables without an initial value, and whose type
                // IsManagedGenerating accepts, get a new instance here.
                if (fd.HasInitialValue) continue;
                var pt = ((PVariable)fd).ValueType;
                if (pt != null && IsManagedGenerating(pt))
                {
                    this.EmitNewInstance(il, (PVariable)fd, context);
                }
            }

            // Both fields are overwritten on each call, so they always refer to the most recently
            // emitted main code.
            mainContext = context;
            mainEnd = il.DefineLabel();
            // The local is null because the main code returns void, and a 返す there only branches
            // to mainEnd.
            procedureEnds[context] = new KeyValuePair<Label, LocalBuilder>(mainEnd, null);
            // A script of 種類 and procedures alone has no main code.
            if (((Construct)pf.Global).EntryCode != null)
            {
                EmitStatement(il, ((Construct)pf.Global).EntryCode.Statements, context);
            }
            il.MarkLabel(mainEnd);
            il.Emit(OpCodes.Ret);
            // Queued blocks are placed after the Ret, so control reaches them only through
            // branches to their start labels.
            EmitQueuedBlocks(context.GetPending(), il);
        }

        /// <summary>
        /// Builds each pending type in list order. A type already built as another type's base or
        /// interface is skipped by BuildType's IsCreated check.
        /// </summary>
        void CreateTypes(LanderoFile pf)
        {
            if (pendingTypes.Count > 0)
            {
                for (int i = 0; i < pendingTypes.Count; i++)
                {
                    this.BuildType(pendingTypes[i]);
                }
            }
        }

        /// <summary>
        /// Creates the runtime object with its parameterless constructor, public or not, and stores
        /// it in hostField. Every later step loads it from there, so the store has to come first.
        /// The calls that follow run in a fixed order: setup, the optional developer grant, the
        /// optional debugger, the notifier name, the resource base name and a final parameterless
        /// call.
        /// </summary>
        void EmitRuntimeSetup(ILGenerator il)
        {
            ConstructorInfo constructor = runtimeType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);

            il.Emit(OpCodes.Newobj, constructor);
            il.Emit(OpCodes.Stsfld, hostField);
            MethodInfo method = runtimeType.GetMethod(StringTable.CachedString233(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            il.Emit(OpCodes.Ldsfld, hostField);
            il.Emit(OpCodes.Callvirt, method);

            // A program compiled with the developer's phrase is granted every action, as script.exe is (SetDreamer).
            if (!string.IsNullOrEmpty(Options.DreamerPhrase))
            {
                il.Emit(OpCodes.Ldsfld, hostField);
                il.Emit(OpCodes.Callvirt, runtimeType.GetMethod(StringTable.CachedString292(), Type.EmptyTypes));
            }

            if (this.Options.HasRemoteDebugger)
            {
                // インスタンス生成直後にデバッガ登録
                var mis = runtimeType.GetMethod(StringTable.CachedString234(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                il.Emit(OpCodes.Ldsfld, hostField);
                il.Emit(OpCodes.Callvirt, mis);
            }
            //INotifierの設定
            il.Emit(OpCodes.Ldsfld, hostField);
            il.Emit(OpCodes.Ldstr, Options.MessageNotifierName);
            il.Emit(OpCodes.Callvirt, runtimeType.GetMethod(StringTable.CachedString235()));

            il.Emit(OpCodes.Ldsfld, hostField);
            // The same base name as the ResourceManager built in EmitAssemblyLoader.
            il.Emit(OpCodes.Ldstr, moduleBuilder.ScopeName + StringTable.CachedString231());
            il.Emit(OpCodes.Callvirt, runtimeType.GetMethod(StringTable.CachedString236()));

            var gax = runtimeType.GetMethod(StringTable.CachedString237(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            il.Emit(OpCodes.Ldsfld, hostField);
            il.Emit(OpCodes.Callvirt, gax);
        }

        /// <summary>
        /// Builds the first pending type whose construct matches. A construct that is not pending,
        /// for example a plug-in type, is left alone.
        /// </summary>
        void CreateTypeFor(Construct construct)
        {
            foreach (TypeContext context in this.pendingTypes)
            {
                if (context.Construct == construct)
                {
                    this.BuildType(context);
                    return;
                }
            }
        }

        /// <summary>
        /// Emits everything a user type needs and then creates it. The IsCreated check makes
        /// repeated calls do nothing. Interfaces are created at once, without bodies. A base
        /// construct and implemented constructs are built first, so they are complete before this
        /// type is.
        /// </summary>
        void BuildType(TypeContext context)
        {
            var tb = context.typeBuilder;
            if (tb.IsCreated()) return;
            var gc = context.Construct;
            if (gc.IsInterface)
            {
                tb.CreateType();
                return;
            }
            if (gc.InheritType is Construct)
            {
                CreateTypeFor(gc.InheritType as Construct);
            }
            if (gc.Implements != null)
            {
                foreach (PType cType in gc.Implements)
                {
                    if (cType is Construct)
                    {
                        CreateTypeFor(cType as Construct);
                    }
                }
            }

            //全ての場合でコンストラクタを新たに宣言する
            var cb = tb.DefineConstructor(MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Static, CallingConventions.Standard, Type.EmptyTypes);
            cb.InitLocals = true;
            var il = cb.GetILGenerator();
            il.Emit(OpCodes.Call, initMethod);
            il.Emit(OpCodes.Ret);
            //class members
            bool hasEntry = false;
            // For each constructor procedure, its body calls the base constructor (Object's when
            // nothing is inherited), runs the field initializers, then runs its statements, with
            // an end label for 返す.
            foreach (var iout in gc.CodeList)
            {
                if (iout is FixedProcedure)
                {
                    FixedProcedure _fp;
                    if ((_fp = iout as FixedProcedure).Kind == Procedure.ProcedureKinds.Constructor)
                    {
                        var il10 = fixedProcedureConstructors[_fp].GetILGenerator();

                        il10.Emit(OpCodes.Ldarg_0);
                        if (gc.InheritType == null)
                        {
                            il10.Emit(OpCodes.Call, WKTypes.Object.GetConstructor(Type.EmptyTypes));
                        }
                        else
                        {
                            il10.Emit(OpCodes.Call, FindConstructorMethod(gc.InheritType, null));
                        }
                        var pte = new ProcedureContext(_fp, context);
                        IUserParameter[] arr = _fp.Parameters;
                        short num6 = 0;
                        for (int k = 0; k < arr.Length; k++)
                        {
                            UserSingleParameter p1;
                            if ((p1 = arr[k] as UserSingleParameter) != null)
                            {
                                // Argument 0 is this, so numbering starts at 1. Parameters (a, b)
                                // get 1 and 2. Parameters other than UserSingleParameter get no
                                // index and do not advance the count.
                                pte.ArgIndices.Add(p1.Variable, num6 += 1);
                            }
                        }
                        // Field initializers run after the base constructor and before the
                        // constructor's own statements.
                        this.EmitFieldInitializers(context, il10, pte);
                        procedureEnds[pte] = new KeyValuePair<Label, LocalBuilder>(il10.DefineLabel(), null);
                        EmitStatement(il10, _fp.Statements, pte);
                        il10.MarkLabel(procedureEnds[pte].Key);
                        il10.Emit(OpCodes.Ret);

                        if (pte.GetPending() != null) EmitQueuedBlocks(pte.GetPending(), il10);
                        hasEntry = true;
                    }
                }
            }
            //有参コンストラクタがない 場合は無参を宣言
            if (!hasEntry)
            {
                FixedProcedure _fp = gc.EntryCode;
                ConstructorBuilder cb2;
                if (_fp == null)
                {
                    cb2 = constructConstructors[gc];
                }
                else
                {
                    cb2 = fixedProcedureConstructors[_fp];
                }
                ILGenerator il2 = cb2.GetILGenerator();
                var pte = new ProcedureContext(gc, _fp, context);
                //構造体
                if (!gc.IsStruct)
                {
                    il2.Emit(OpCodes.Ldarg_0);
                    //継承していない場合はObjectのコンストラクタ、継承している場合は親クラスのコンストラクタを呼び出す
                    if (gc.InheritType == null)
                    {
                        il2.Emit(OpCodes.Call, WKTypes.Object.GetConstructor(Type.EmptyTypes));
                    }
                    else
                    {
                        // A type that inherits but has the 実装なし implement type gets a compile
                        // break instead of a base call.
                        if (gc.ImplementType == Construct.ImplementTypes.実装なし)
                        {
                            RaiseCompileBreak(StringTable.CachedString238(), StringTable.CachedString239(), context, gc.Range);
                        }
                        else
                        {
                            var mil = FindConstructorMethod(gc.InheritType, null);
                            // When no base constructor is found, Object's parameterless
                            // constructor is called instead.
                            if (mil == null) mil = WKTypes.Object.GetConstructor(Type.EmptyTypes);

                            il2.Emit(OpCodes.Call, mil);
                        }
                    }

                }
                this.EmitFieldInitializers(context, il2, pte);
                procedureEnds[pte] = new KeyValuePair<Label, LocalBuilder>(il2.DefineLabel(), null);
                if (_fp != null)
                {
                    EmitStatement(il2, _fp.Statements, pte);
                }

                il2.MarkLabel(procedureEnds[pte].Key);
                il2.Emit(OpCodes.Ret);
            }
            // All method IL must be emitted before CreateType, so the bodies come last.
            EmitMethodBodies(context);
            tb.CreateType();
        }

        /// <summary>
        /// Emits, in CodeList order, the construct's assignments and field declarations that have
        /// values. It records each variable assigned this way in pes. For classes it then stores a
        /// new scope object in the this field and hooks the event handlers. Finally it
        /// default-initializes instance and static fields that have no initial value and are not in
        /// pes.
        /// </summary>
        private void EmitFieldInitializers(TypeContext context, ILGenerator il2, ProcedureContext procedureContext)
        {
            var ct = context.Construct;
            var pes = new Dictionary<PVariable, bool>();
            foreach (var item8 in ct.CodeList)
            {
                if (item8 is 代入文)
                {
                    代入文 代入文2 = item8 as 代入文;
                    句へ代入する(il2, 代入文2.Left, 代入文2.Right, procedureContext);
                    // Only an assignment whose left side is a plain variable phrase is recorded. A
                    // field assigned through any other phrase still receives its default
                    // initializer below.
                    if (代入文2.Left is 変数字句)
                    {
                        pes[(代入文2.Left as 変数字句).Variable] = true;
                    }
                }
                else if (item8 is DeclareFieldStatement)
                {
                    DeclareFieldStatement var4 = item8 as DeclareFieldStatement;
                    if (var4.ValuePhrase != null)
                    {
                        代入する句を出力する(il2, ((変数宣言句)var4).Variable, var4.ValuePhrase, procedureContext);
                        pes[((変数宣言句)var4).Variable] = true;
                    }
                }
            }

            //親参照
            if (!ct.IsStruct)
            {
                il2.Emit(OpCodes.Ldarg_0);
                il2.Emit(OpCodes.Ldstr, Path.GetFileNameWithoutExtension(context.Construct.LanderoFile.Name));
                il2.Emit(OpCodes.Ldsfld, hostField);
                il2.Emit(OpCodes.Ldarg_0);
                il2.Emit(OpCodes.Newobj, globalScopeType.GetConstructor(new Type[]
                {
                    WKTypes.String,
                    runtimeType,
                    WKTypes.ILanderoClass
                }));
                il2.Emit(OpCodes.Stfld, context.FindThisField());
                // A null prefix makes EmitEventHandlers match handler names without a prefix.
                this.EmitEventHandlers(il2, procedureContext, ct, null);
            }
            foreach (IPField fd in ct.Fields)
            {
                var field = (フィールド変数定義)fd;
                if (!field.HasInitialValue)
                {
                    this.EmitFieldInitializer(il2, procedureContext, pes, field);
                }
            }
            //staticfield
            foreach (フィールド変数定義 fd in ct.StaticVariables)
            {
                if (!fd.HasInitialValue)
                {
                    EmitFieldInitializer(il2, procedureContext, pes, fd);
                }
            }
        }

        /// <summary>
        /// For each event of the type, it attaches the first method whose UniqueName equals either
        /// of two name forms: one of two fixed prefixes, or the given prefix with a fixed joiner,
        /// followed by the event name and a fixed suffix. Names are compared with NamingComparer.
        /// The break allows at most one handler per event.
        /// </summary>
        void EmitEventHandlers(ILGenerator il, ScopeContext scope, PType type, string prefix)
        {
            foreach (IPEvent ipev in type.Events)
            {
                foreach (手順定義 method in type.Methods)
                {
                    MethodBuilder mb = procedureBuilders[(Procedure)method];
                    string text = string.IsNullOrEmpty(prefix) ? StringTable.CachedString20() : prefix + StringTable.CachedString118();
                    string text2 = string.IsNullOrEmpty(prefix) ? StringTable.CachedString20() : prefix + StringTable.CachedString206();
                    string text3 = ipev.Name + StringTable.CachedString240();
                    string uniqueName = method.UniqueName;
                    if (App.Delegates.NamingComparer.Default.Equals(uniqueName, text + text3) || App.Delegates.NamingComparer.Default.Equals(uniqueName, text2 + text3))
                    {
                        // A null target makes the handler attach to the current instance.
                        EmitEventAttach(il, scope, null, mb, ipev);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stack: runtime object, target (this when target is null), event name, then an
        /// EventHandler bound to this and the handler. AddEventHandler receives them all and
        /// resolves the event by its name at run time.
        /// </summary>
        void EmitEventSubscriptionByName(ILGenerator il, ScopeContext scope, IPhrase target, MethodBuilder handler, string eventName)
        {

            il.Emit(OpCodes.Ldsfld, hostField);
            if (target == null)
            {
                il.Emit(OpCodes.Ldarg_0);
            }
            else
            {
                EmitPhrase(il, target, scope);
            }

            il.Emit(OpCodes.Ldstr, eventName);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldftn, handler);
            il.Emit(OpCodes.Newobj, typeof(EventHandler).GetConstructor(new Type[]
            {
                WKTypes.Object,
                typeof(IntPtr)
            }));
            il.EmitCall(OpCodes.Call, AddEventHandler, null);
        }

        /// <summary>
        /// A plug-in event is known at compile time. It gets a delegate of its own handler type,
        /// and its add method is called directly. Any other event is subscribed by name through the
        /// runtime.
        /// </summary>
        void EmitEventAttach(ILGenerator il, ScopeContext scope, IPhrase target, MethodBuilder handler, IPEvent ev)
        {
            if (ev is PEventInfoPlugin)
            {
                代入する句を出力する(il, target, null, ev.DeclaringType, scope);
                PEventInfoPlugin pluginEvent = ev as PEventInfoPlugin;
                il.Emit(OpCodes.Ldarg_0);
                il.Emit(OpCodes.Ldftn, handler);
                il.Emit(OpCodes.Newobj, ev.EventHandlerType.GetConstructor(new Type[] { WKTypes.Object, typeof(IntPtr) }));
                var mi2 = pluginEvent.EventInfo.GetAddMethod();
                il.EmitCall(OpCodes.Call, mi2, null);
            }
            else
            {
                EmitEventSubscriptionByName(il, scope, target, handler, ev.Name);
            }
        }

        /// <summary>
        /// Skips fields with no type and fields already in assigned. A type accepted by
        /// IsManagedGenerating gets a new instance. A Single primitive gets the value written by
        /// EmitVariableInitializer. Any other type is left at its default.
        /// </summary>
        void EmitFieldInitializer(ILGenerator il, ProcedureContext context, Dictionary<PVariable, bool> assigned, フィールド変数定義 field)
        {
            var pt = ((PVariable)field).ValueType;
            if (pt == null || assigned.ContainsKey((PVariable)field)) return;

            if (IsManagedGenerating(pt))
            {
                this.EmitNewInstance(il, (PVariable)field, context);
                return;
            }
            if (pt.PrimitiveType == PPrimitiveType.Single)
            {
                this.EmitVariableInitializer(il, field, context);
            }
        }

        /// <summary>
        /// 変数の内容を初期化する命令列を生成します。本メソッドでは、基本的な初期化処理を実行し、静的初期化とインスタンス初期化に対して共通に使用できるように設定されています。
        /// </summary>
        /// <param name="il"></param>
        /// <param name="field"></param>
        /// <param name="context"></param>
        void EmitVariableInitializer(ILGenerator il, フィールド変数定義 field, ProcedureContext context)
        {
            // The emitter's EmitZeroInt method is passed as the Action<Type> that writes the value
            // stored into the field.
            var w = new ZeroIntEmitter();
            w.Il = il;
            代入する句を出力する(w.Il, (PVariable)field, new Action<Type>(w.EmitZeroInt), context);
        }

        /// <summary>
        /// Chooses the type to create: 配列 for an array with no element type, the resolved array
        /// type for a typed array, and the managed type otherwise. A type without a parameterless
        /// constructor stores null. The value goes through a new local, which is then assigned to
        /// the variable.
        /// </summary>
        void EmitNewInstance(ILGenerator gen, PVariable pv, ScopeContext scope)
        {
            var pt = pv.ValueType;
            Type nt = null;
            ConstructorInfo longis;
            LocalBuilder lb;
            if (pt.IsArray)
            {
                var _sa = pt as PTypeArray;
                if (_sa == null || _sa.ElementPType == null)
                {
                    longis = WKTypes.配列.GetConstructor(Type.EmptyTypes);
                    nt = WKTypes.配列;
                }
                else
                {
                    nt = ResolveArrayType(_sa, true);
                    longis = nt.GetConstructor(Type.EmptyTypes);

                }
            }
            else
            {
                nt = pt.ManagedType;
                longis = nt.GetConstructor(Type.EmptyTypes);
            }
            lb = gen.DeclareLocal(nt);
            if (longis == null)
            {
                gen.Emit(OpCodes.Ldnull);
            }
            else
            {
                gen.Emit(OpCodes.Newobj, longis);
            }
            gen.Emit(OpCodes.Stloc, lb);
            代入する句を出力する(gen, pv, lb, scope);
        }

        /// <summary>
        /// 添字定義付き配列の初期化式を生成します。
        /// </summary>
        /// <param name="gen"></param>
        /// <param name="pt"></param>
        /// <param name="node"></param>
        /// <param name="scope"></param>
        void EmitParameterizedCreate(ILGenerator gen, PType pt, ParameteredTypePhrase node, ScopeContext scope)
        {
            // A comma list such as 3,4 selects the int[] constructor and emits the indices as an
            // array. A single phrase such as 5 selects the int constructor and converts the value
            // to int.
            IPhrase p;
            Type[] types;
            if ((p = node.ParameterPhrase) is カンマ列挙句)
            {
                types = new Type[1] { typeof(int[]) };
            }
            else
            {
                types = new Type[1] { typeof(int) };

            }
            ConstructorInfo c = pt.ManagedType.GetConstructor(types);

            // A missing constructor raises a compile break and pushes null, so the stack still
            // holds one value.
            if (c == null)
            {
                RaiseCompileBreak(StringTable.CachedString241(), StringTable.CachedString159(), scope, node.Range);
                gen.Emit(OpCodes.Ldnull);
                return;
            }
            if (p is カンマ列挙句)
            {
                IPhrase[] ps = (p as カンマ列挙句).GetElements();
                添字配列を出力する(gen, ps, false, scope);
            }
            else
            {
                EmitConvertedPhrase(gen, p, WKTypes.Int, scope);
            }
            gen.Emit(OpCodes.Newobj, c);
        }

        /// <summary>
        /// For each procedure of the type, it declares locals, sets the end label and return local,
        /// copies object arguments, runs the file entry where needed, guards depth with Enter and
        /// Leave, emits the statements and a default return value, then marks the end label and
        /// emits queued blocks.
        /// </summary>
        void EmitMethodBodies(TypeContext c)
        {

            foreach (ProcedureContext rc in c.GetProcedures())
            {
                Procedure p = rc.GetProcedure();
                var builder = this.procedureBuilders[p];
                var g = builder.GetILGenerator();
                //ローカルをローカルビルダーに

                foreach (PVariable ip in p.LocalVariables)
                {
                    if (ip is PLocalVariable)
                    {
                        PLocalVariable lv = (ip as PLocalVariable);
                        var lb = g.DeclareLocal(this.GetManagedType(((PVariable)lv).ValueType));
                        rc.LocalBuilders.Add(lv, lb);
                    }
                }


                // A void procedure has no return local. Otherwise 返す stores its value in this
                // local and branches to the end label.
                var end = new KeyValuePair<Label, LocalBuilder>(g.DefineLabel(), builder.ReturnType == typeof(void) ? null : g.DeclareLocal(builder.ReturnType));
                procedureEnds[rc] = end;
                // An argument held as object (a date of a list) is the procedure's own copy, as the interpreter gives one
                // (ProcedureInvoker.Execute), so that 「日へ3日足す」 on it leaves the caller's date.
                foreach (IUserParameter parameter in p.Parameters)
                {
                    var argument = (parameter as IVariableParameter)?.Variable as PArgVariable;
                    if (argument != null && !argument.IsByRef && rc.GetArgIndex(argument) >= 0 && this.GetManagedType(argument.ValueType) == WKTypes.Object)
                    {
                        ILEmitHelper.EmitLoadArgument(g, rc.GetArgIndex(argument));
                        // GetObjectValue returns a copy of a boxed value type and returns any
                        // other object as it is.
                        g.Emit(OpCodes.Call, typeof(System.Runtime.CompilerServices.RuntimeHelpers).GetMethod("GetObjectValue"));
                        g.Emit(OpCodes.Starg, rc.GetArgIndex(argument));
                    }
                }
                // A procedure of a referred file runs that file's main code first (once), as the Launcher does on the first call into it.
                MethodBuilder fileEntry;
                // Only instance methods of the file's global construct qualify, and only when the
                // module holds an entry method for that file.
                if (c.Construct == c.Construct.LanderoFile.Global && !builder.IsStatic && c.FindAncestor<ModuleContext>().methodBuilders.TryGetValue(c.Construct.LanderoFile, out fileEntry))
                {
                    g.Emit(OpCodes.Ldarg_0);
                    g.Emit(OpCodes.Call, fileEntry);
                }
                // Its own recursion stops at the interpreter's depth: error 120, in 例外監視 nothing given (RdrCallSite.Enter).
                g.Emit(OpCodes.Ldstr, p.VerbName);
                g.Emit(OpCodes.Call, runtimeType.GetMethod("Enter"));
                // When Enter returns false, the body is skipped. The end label still loads the
                // return local and calls Leave.
                g.Emit(OpCodes.Brfalse, end.Key);
                EmitStatement(g, p.Statements, rc);
                // Reached when the body did not end in a branch. A procedure kind, or one with a
                // return value, pushes a default: それ as object when it has no type and no 返す, null
                // when it has 返す but no type, 0 for a primitive type (an int return gives 0), and
                // null otherwise.
                if (!rc.IsClosed)
                {

                    if (p.Kind == Procedure.ProcedureKinds.Procedure || ((手順定義)p).HasReturnValue)
                    {
                        // A procedure with no 返す gives its それ.
                        if (((手順定義)p).ReturnValueType == null && !((手順定義)p).HasReturnValue)
                        {
                            EmitItAsObject(g, rc);
                        }
                        else if (((手順定義)p).ReturnValueType == null)
                        {
                            g.Emit(OpCodes.Ldnull);
                        }
                        else
                        {
                            Type type = this.GetManagedType(((手順定義)p).ReturnValueType);
                            if (type.IsPrimitive)
                            {
                                if (!EmitNumberConstant(g, type, 0.0))
                                {
                                    ILUtils.EmitFastInt(g, 0);
                                }
                            }
                            else
                            {
                                g.Emit(OpCodes.Ldnull);
                            }
                        }
                    }
                    g.Emit(OpCodes.Call, runtimeType.GetMethod("Leave"));
                    g.Emit(OpCodes.Ret);
                    rc.IsClosed = false;
                }
                // Both 返す and a failed Enter branch here.
                g.MarkLabel(end.Key);
                if (end.Value != null)
                {
                    g.Emit(OpCodes.Ldloc, end.Value);
                }
                g.Emit(OpCodes.Call, runtimeType.GetMethod("Leave"));
                g.Emit(OpCodes.Ret);
                if (rc.GetPending() != null)
                {
                    this.EmitQueuedBlocks(rc.GetPending(), g);
                }
            }
        }

        /// <summary>
        /// Emits each queued block at its start label. A block that does not end in its own branch
        /// jumps to its end label. IsClosed is reset so the next block starts open. The loop also
        /// emits blocks queued while earlier blocks were being emitted. A null queue emits nothing.
        /// </summary>
        void EmitQueuedBlocks(Queue<PendingStatement> queue, ILGenerator il10)
        {
            if (queue == null) { return; }
            while (queue.Count > 0)
            {
                var m = queue.Dequeue();
                var ro = m.Scope;
                il10.MarkLabel(m.StartLabel);
                this.EmitStatement(il10, m.Statements, ro);
                if (!ro.IsClosed)
                {
                    il10.Emit(OpCodes.Br, m.EndLabel);
                }
                ro.IsClosed = false;
            }
        }

        /// <summary>
        /// Pushes the object that calls on the type go through. A non-global construct is fetched
        /// from the runtime. A managed non-plug-in type is wrapped through two helper methods
        /// looked up by name. A static or plug-in type is read from a static field, which is
        /// defined on first use. A type matching no branch pushes nothing, yet the method still
        /// returns true.
        /// </summary>
        bool EmitLoadTarget(ILGenerator gen, PType pt)
        {
            if (pt is Construct && !pt.IsGlobalClass)
            {
                var iof = this.GetManagedType(pt);
                gen.Emit(OpCodes.Ldsfld, hostField);
                gen.Emit(OpCodes.Callvirt, getGenericInstance.MakeGenericMethod(iof));
            }
            else if (pt is PTypeManaged && !(pt is PTypePlugin))
            {
                EmitTypeToken(gen, pt.ManagedType);
                gen.Emit(OpCodes.Call, typeof(PTypeManaged).GetMethod(StringTable.CachedString242(), new Type[] { typeof(Type) }));
                gen.Emit(OpCodes.Call, managedHelperType.GetMethod(StringTable.CachedString243(), new Type[] { typeof(PTypeManaged) }));
            }
            // A plug-in's global class (基本, 数学関数) is held in a static field filled through
            // GetStaticObject, as the compiled programs 001 and 002 hold it.
            else if (pt.IsStatic || pt is PTypePlugin)
            {
                FieldBuilder fb;
                if (!staticFieldsByType.TryGetValue(pt, out fb))
                {
                    Type nt = this.GetManagedType(pt);
                    fb = this.globalTypeBuilder.DefineField(pt.Name, nt, FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static);
                    // Registering the field here is what lets EmitModuleInitializer fill it in the
                    // static constructor.
                    staticFieldsByType.Add(pt, fb);
                }
                gen.Emit(OpCodes.Ldsfld, fb);

            }
            return true;
        }

        /// <summary>
        /// Returns one static string-array field per joined key, so equal arrays share a field. The
        /// holder type is defined on the first call. Each new field is kept together with its
        /// values in stringArrayFields.
        /// </summary>
        FieldBuilder GetOrDefineStringArrayField(ILGenerator il, string[] values)
        {
            string var4 = string.Join(StringTable.CachedString34(), values);
            FieldBuilder fb;
            if (!stringArrayFieldsByKey.TryGetValue(var4, out fb))
            {
                if (stringArrayTypeBuilder == null)
                {
                    stringArrayTypeBuilder = this.moduleBuilder.DefineType(this.moduleBuilder.ScopeName + StringTable.CachedString244());
                }
                fb = this.stringArrayTypeBuilder.DefineField(var4, WKTypes.ArrayString, FieldAttributes.FamANDAssem | FieldAttributes.Family | FieldAttributes.Static);
                this.stringArrayFieldsByKey.Add(var4, fb);
                this.stringArrayFields.Add(fb, values);
            }
            return fb;
        }


        #endregion
    }

}
