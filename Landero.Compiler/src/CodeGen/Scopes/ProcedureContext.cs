/*
 * Provides the scope contexts used while emitting a procedure body. ProcedureContext is the
 * outermost scope and owns the procedure's locals, argument indices, queue of deferred statements
 * and current temp. LocalScopeContext is a nested block that keeps only its own locals and hands
 * scope, temp and storage-type requests to its parent. Deferred statements and temps from inside a
 * block therefore land on the nearest ProcedureContext or GenericScopeContext. GenericScopeContext
 * also records variables captured into fields on its own TypeBuilder with a generic parameter, and
 * it keeps its own pending queue and temp.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Diagnostics.SymbolStore;
using System.Runtime.CompilerServices;


namespace CodeGen.Scopes
{
    /// <summary>
    /// TryGetLocal and GetArgIndex answer from this context's own maps and do not forward inward,
    /// so locals and arguments never resolve beyond the procedure.
    /// </summary>
    internal class ProcedureContext :
        global::CodeGen.ScopeContext
    {
        private readonly Landero.Model.Procedure procedure;
        private readonly Landero.TypeModel.PType declaringType;

        /// <summary>
        /// Null until the first EnqueueStatement, so GetPending can return null; entries come out
        /// in the order they were queued.
        /// </summary>
        private System.Collections.Generic.Queue<global::CodeGen.PendingStatement> pending;
        /// <summary>
        /// Most recent temp from DeclareTemp; GetStorageType reports its type.
        /// </summary>
        private System.Reflection.Emit.LocalBuilder tempLocal;

        /// <summary>
        /// Takes the declaring type from the procedure itself, which must be a 手順定義 for the cast to
        /// succeed.
        /// </summary>
        public ProcedureContext(Landero.Model.Procedure procedure, global::CodeGen.EmitContext inner)
            : this(((Landero.TypeModel.手順定義)procedure).DeclaringType, procedure, inner) {
        }

        internal readonly Dictionary<Landero.Model.PLocalVariable, LocalBuilder> LocalBuilders = new Dictionary<Landero.Model.PLocalVariable, LocalBuilder>();
        /// <summary>
        /// A variable missing from this map makes GetArgIndex return -1.
        /// </summary>
        internal readonly Dictionary<Landero.Model.PArgVariable, short> ArgIndices = new Dictionary<Landero.Model.PArgVariable, short>();

        public ProcedureContext(Landero.TypeModel.PType declaringType, Landero.Model.Procedure procedure, global::CodeGen.EmitContext inner)
            : base(inner) {
            this.procedure = procedure;

            this.declaringType = declaringType;
        }

        internal override bool TryGetLocal(Landero.Model.PLocalVariable variable, out LocalBuilder local)
        {
            return this.LocalBuilders.TryGetValue(variable, out local);
        }
        internal override short GetArgIndex(Landero.Model.PArgVariable variable) {
            short ret;
            if (this.ArgIndices.TryGetValue(variable, out ret)) {
                return ret;
            }
            return -1;
        }

        /// <summary>
        /// Declares the IL local and records it, replacing any earlier builder for the same
        /// variable. The variable's name goes into debug symbols only when the root module's
        /// options request a PDB, which requires RootContext() and its Options to be non-null.
        /// </summary>
        internal override LocalBuilder DeclareLocal(ILGenerator generator, System.Type type, Landero.Model.PLocalVariable variable) {
            var ret = generator.DeclareLocal(type);
            this.LocalBuilders[variable] = ret;
            if (this.RootContext().Options.OutputPdb) {
                ret.SetLocalSymInfo(((Landero.Model.PVariable)variable).Name);
            }
            return ret;
        }
        /// <summary>
        /// Collects blocks queued here and in any LocalScopeContext nested below, since those
        /// forward through ScopeContext.EnqueueStatement.
        /// </summary>
        internal override void EnqueueStatement(LocalScopeContext scope, Landero.Model.StatementCollection statements, Label startLabel, Label endLabel) {
            if (pending == null) {
                pending = new Queue<global::CodeGen.PendingStatement>();
            }
            pending.Enqueue(new global::CodeGen.PendingStatement(scope, statements, startLabel, endLabel));
        }

        [SpecialName]
        public override Landero.Model.Procedure GetProcedure() {
            return this.procedure;
        }

        [SpecialName]
        public override Landero.TypeModel.PType GetTypeModel() {
            return this.declaringType;
        }
        [SpecialName]
        internal Queue<global::CodeGen.PendingStatement> GetPending() {
            return this.pending;
        }

        [SpecialName]
        public override Landero.LanderoFile SourceFile() {
            return this.procedure.Construct.LanderoFile;
        }

        internal override void SetScope(TypeEmitter scope) {
            this.scope = scope;
        }

        [SpecialName]
        public override TypeEmitter GetScope() {
            return this.scope;
        }

        /// <summary>
        /// Returns Object before any temp exists and afterwards the type of the last one. For
        /// example, DeclareTemp(g, typeof(int)) followed by DeclareTemp(g, typeof(string)) reports
        /// string.
        /// </summary>
        [SpecialName]
        public override System.Type GetStorageType() {
            if (this.tempLocal == null) {
                return Landero.WKTypes.Object;
            }
            return this.tempLocal.LocalType;
        }
        private TypeEmitter scope;

        /// <summary>
        /// Each call declares a new IL local and replaces the reference kept here; the earlier
        /// local still exists in the method.
        /// </summary>
        internal override LocalBuilder DeclareTemp(ILGenerator generator, System.Type type) {
            this.tempLocal = generator.DeclareLocal(type);
            return this.tempLocal;
        }
    }

    /// <summary>
    /// Nested block inside a procedure or generic scope; it holds the locals declared in the block
    /// and defers everything else to its parent.
    /// </summary>
    internal class LocalScopeContext : global::CodeGen.ScopeContext {
        private global::CodeGen.ScopeContext parent;

        public Dictionary<Landero.Model.PLocalVariable, LocalBuilder> LocalMap = new Dictionary<Landero.Model.PLocalVariable, LocalBuilder>();

        public LocalScopeContext(global::CodeGen.ScopeContext parent)
            : base(parent) {
            this.parent = parent;
        }


        [SpecialName]
        public override Landero.Model.Procedure GetProcedure() {
            return parent.GetProcedure();
        }

        [SpecialName]
        public override Landero.LanderoFile SourceFile() {
            return parent.GetProcedure().Construct.LanderoFile;
        }

        [SpecialName]
        public override Landero.TypeModel.PType GetTypeModel() {
            return parent.GetTypeModel();
        }

        /// <summary>
        /// Checks this block first and then walks outward, so a block sees outer locals while
        /// locals declared here stay invisible to the parent.
        /// </summary>
        internal override bool TryGetLocal(Landero.Model.PLocalVariable variable, out LocalBuilder local) {
            if (LocalMap.TryGetValue(variable, out local)) {
                return true;
            }
            return base.TryGetLocal(variable, out local);
        }

        internal override LocalBuilder DeclareLocal(ILGenerator generator, System.Type type, Landero.Model.PLocalVariable variable) {
            var localBuilder = generator.DeclareLocal(type);
            LocalMap[variable] = localBuilder;
            if (this.RootContext().Options.OutputPdb) {
                localBuilder.SetLocalSymInfo(((Landero.Model.PVariable)variable).Name);
            }
            return localBuilder;
        }

        /// <summary>
        /// Stores the TypeEmitter on the parent, so setting it from a block changes it for the
        /// whole enclosing scope.
        /// </summary>
        internal override void SetScope(TypeEmitter scope) {
            parent.SetScope(scope);
        }

        [SpecialName]
        public override TypeEmitter GetScope() {
            return parent.GetScope();
        }

        [SpecialName]
        public override System.Type GetStorageType() {
            return parent.GetStorageType();
        }

        /// <summary>
        /// Declares temps on the parent, so the parent's GetStorageType, which this block also
        /// reports, reflects them.
        /// </summary>
        internal override LocalBuilder DeclareTemp(ILGenerator generator, System.Type type) {
            return parent.DeclareTemp(generator, type);
        }
    }

    /// <summary>
    /// Scope bound to a TypeBuilder and its generic type parameter; outer variables can be captured
    /// into fields on that type.
    /// </summary>
    internal class GenericScopeContext : global::CodeGen.ScopeContext {
        private global::CodeGen.ScopeContext parent;

        private System.Collections.Generic.Queue<global::CodeGen.PendingStatement> pending;
        public Dictionary<Landero.Model.PLocalVariable, LocalBuilder> LocalBuilders = new Dictionary<Landero.Model.PLocalVariable, LocalBuilder>();

        /// <summary>
        /// Both capture collections stay null until first use, so GetFieldBuilders and
        /// GetCapturedVariables may return null.
        /// </summary>
        private Dictionary<Landero.Model.PVariable, System.Reflection.Emit.FieldBuilder> capturedFields;
        private List<Landero.Model.PVariable> capturedVariables;
        private System.Reflection.Emit.TypeBuilder typeBuilder;
        private System.Reflection.Emit.GenericTypeParameterBuilder typeParameter;
        internal System.Reflection.Emit.FieldBuilder ClosureField;

        public GenericScopeContext(global::CodeGen.ScopeContext parent, System.Reflection.Emit.TypeBuilder typeBuilder, System.Reflection.Emit.GenericTypeParameterBuilder typeParameter)
            : base(parent) {
            this.parent = parent;
            this.typeBuilder = typeBuilder;
            this.typeParameter = typeParameter;
        }

        [SpecialName]
        public override Landero.Model.Procedure GetProcedure() {
            return parent.GetProcedure();
        }

        [SpecialName]
        public override Landero.LanderoFile SourceFile() {
            return parent.GetProcedure().Construct.LanderoFile;
        }

        [SpecialName]
        public override Landero.TypeModel.PType GetTypeModel() {
            return parent.GetTypeModel();
        }

        [SpecialName]
        public System.Type GetTypeParameter() {
            return typeParameter;
        }

        /// <summary>
        /// Null until EnqueueStatement runs here. Because the override does not forward, blocks
        /// queued inside this scope collect here rather than in the enclosing procedure.
        /// </summary>
        [SpecialName]
        internal Queue<global::CodeGen.PendingStatement> GetPending() {
            return pending;
        }
        [SpecialName]
        internal Dictionary<Landero.Model.PVariable, FieldBuilder> GetFieldBuilders() {
            return capturedFields;
        }

        internal override bool TryGetLocal(Landero.Model.PLocalVariable variable, out LocalBuilder local) {
            if (LocalBuilders.TryGetValue(variable, out local)) {
                return true;
            }
            return base.TryGetLocal(variable, out local);
        }

        [SpecialName]
        internal List<Landero.Model.PVariable> GetCapturedVariables() {
            return capturedVariables;
        }

        /// <summary>
        /// Records the local in this scope's own map, replacing any earlier builder for the
        /// variable.
        /// </summary>
        internal override LocalBuilder DeclareLocal(ILGenerator generator, System.Type type, Landero.Model.PLocalVariable variable) {
            var localBuilder = generator.DeclareLocal(type);
            LocalBuilders[variable] = localBuilder;
            return localBuilder;
        }

        internal override void SetScope(TypeEmitter scope) {
            this.scope = scope;
        }

        [SpecialName]
        public override TypeEmitter GetScope() {
            return scope;
        }

        [SpecialName]
        public override System.Type GetStorageType() {
            if (tempLocal == null) {
                return Landero.WKTypes.Object;
            }
            return tempLocal.LocalType;
        }
        private TypeEmitter scope;
        private LocalBuilder tempLocal;

        internal override LocalBuilder DeclareTemp(ILGenerator generator, System.Type type) {
            tempLocal = generator.DeclareLocal(type);
            return tempLocal;
        }

        internal override void EnqueueStatement(LocalScopeContext scope, Landero.Model.StatementCollection statements, Label startLabel, Label endLabel) {
            if (this.pending == null) {
                this.pending = new Queue<global::CodeGen.PendingStatement>();
            }
            this.pending.Enqueue(new global::CodeGen.PendingStatement(scope, statements, startLabel, endLabel));
        }

        /// <summary>
        /// Defines at most one field per variable, named after the variable, with assembly
        /// visibility. A later call for the same variable returns the first field whatever type is
        /// passed.
        /// </summary>
        internal FieldBuilder GetOrDefineField(Landero.Model.PVariable variable, System.Type type) {
            if (this.capturedFields == null) {
                this.capturedFields = new Dictionary<Landero.Model.PVariable, FieldBuilder>();
            }
            FieldBuilder ret;
            if (!this.capturedFields.TryGetValue(variable, out ret)) {
                ret = this.typeBuilder.DefineField(variable.Name, type, System.Reflection.FieldAttributes.Assembly);
                this.capturedFields[variable] = ret;
            }
            return ret;
        }

        /// <summary>
        /// Arguments always count as captured and fields never do. Any other variable counts when
        /// an enclosing context resolves a local builder for it through GetLocal.
        /// </summary>
        internal bool IsCaptured(Landero.Model.PVariable variable) {
            if (variable is Landero.Model.PArgVariable) {
                return true;
            }
            if (variable is Landero.Model.フィールド変数定義) {
                return false;
            }
            return inner.GetLocal(variable as Landero.Model.PLocalVariable) != null;
        }
        /// <summary>
        /// Keeps the list free of duplicates; the Contains check is skipped on the first call
        /// because the new list is empty.
        /// </summary>
        internal void AddCapturedVariable(Landero.Model.PVariable variable) {
            if (this.capturedVariables == null) {
                this.capturedVariables = new List<Landero.Model.PVariable>();
            } else if (this.capturedVariables.Contains(variable)) {
                return;
            }
            this.capturedVariables.Add(variable);
        }
    }
}
