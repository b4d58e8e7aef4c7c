/*
 * Builds a chain of contexts that code generation walks to resolve locals, arguments, fields and
 * the current this field while emitting IL. A ModuleContext sits at the root and holds module-wide
 * maps and options. Each DelegatingContext wraps an inner context and forwards any lookup it does
 * not override, so a query falls through from the innermost scope toward the module. TypeContext
 * adds per-type field maps, and ScopeContext adds branch labels, a hook for deferred statements
 * and phrase-local lookup for blocks inside a procedure. A lookup that no context answers ends at
 * the EmitContext defaults: null, false or -1.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Diagnostics.SymbolStore;
using System.Runtime.CompilerServices;
using CodeGen.Scopes;

namespace CodeGen
{
    /// <summary>
    /// Base of every context in the chain; its virtual lookups return not-found values, which
    /// ModuleContext keeps for locals and arguments because it does not override them.
    /// </summary>
    internal abstract class EmitContext
    {
        [SpecialName]
        public abstract Landero.LanderoFile SourceFile();

        [SpecialName]
        public abstract string SourcePath();

        /// <summary>
        /// Wraps TryGetLocal and discards the success flag: it returns the builder, or null when no
        /// context on the chain holds the variable.
        /// </summary>
        internal LocalBuilder GetLocal(Landero.Model.PLocalVariable variable)
        {
            LocalBuilder local;

            this.TryGetLocal(variable, out local);
            return local;
        }
        /// <summary>
        /// Default for contexts that hold no locals; it sets local to null so callers can test
        /// either the flag or the value.
        /// </summary>
        internal virtual bool TryGetLocal(Landero.Model.PLocalVariable variable, out LocalBuilder local) {
            local = null;
            return false;
        }
        /// <summary>
        /// -1 means that no context on the chain knows the argument.
        /// </summary>
        internal virtual short GetArgIndex(Landero.Model.PArgVariable variable) {
            return -1;
        }
        internal virtual FieldBuilder GetFieldBuilder(Landero.Model.フィールド変数定義 field)
        {
            return null;
        }

        /// <summary>
        /// No-op here; only contexts that keep a TypeEmitter store it.
        /// </summary>
        internal virtual void SetScope(TypeEmitter scope) {
        }


        /// <summary>
        /// A context without an inner link ends the search at itself: the result is either this
        /// object as T or null.
        /// </summary>
        internal virtual T FindAncestor<T>() where T : EmitContext
        {
            if (this is T)
            {
                return this as T;
            }
            return default(T);
        }

        /// <summary>
        /// Null for a context that has no module above it. ModuleContext returns itself and
        /// DelegatingContext walks inward, so code that reads RootContext().Options needs the chain
        /// to end in a ModuleContext.
        /// </summary>
        [SpecialName]
        internal virtual ModuleContext RootContext() {
            return null;
        }
    }

    /// <summary>
    /// Root of the chain for one source file. It holds the module-wide builder maps, the block
    /// list, the compile options and the symbol document writers.
    /// </summary>
    internal class ModuleContext : EmitContext
    {
        #region グローバルステート

        private TypeEmitter scope;
        private FieldBuilder thisField;

        /// <summary>
        /// Module-level fields keyed by their model definition; GetFieldBuilder reads only this map
        /// and returns null for any field not in it.
        /// </summary>
        internal Dictionary<Landero.Model.フィールド変数定義, FieldBuilder> fieldBuilders = new Dictionary<Landero.Model.フィールド変数定義, FieldBuilder>();

        internal Dictionary<Landero.LanderoFile, MethodBuilder> methodBuilders = new Dictionary<Landero.LanderoFile, MethodBuilder>();

        /// <summary>
        /// GetBlocks hands out this same list instance, so changes made through that getter are
        /// seen here.
        /// </summary>
        private readonly List<ScopeContext> blocks = new List<ScopeContext>();

        /// <summary>
        /// DeclareLocal reads this through RootContext() to decide whether local names go into
        /// debug symbols, so it must be set before any local is declared.
        /// </summary>
        internal Landero.Compiler.CompileOptions Options;
        #endregion

        #region ILデバッグシンボル
        internal readonly Dictionary<Landero.LanderoFile, ISymbolDocumentWriter> documentWriters = new Dictionary<Landero.LanderoFile, ISymbolDocumentWriter>();
        #endregion

        #region 外側の変数

        private readonly Landero.LanderoFile sourceFile;
        #endregion

        internal ModuleContext(Landero.LanderoFile file) {
            this.sourceFile = file;
        }

        internal override FieldBuilder GetFieldBuilder(Landero.Model.フィールド変数定義 field) {
            FieldBuilder ret;
            if (this.fieldBuilders.TryGetValue(field, out ret)) {
                return ret;
            }
            return null;
        }

        internal override void SetScope(TypeEmitter scope) {
            this.scope = scope;
        }
        internal void SetThisField(System.Reflection.Emit.FieldBuilder field) {
            this.thisField = field;
        }
        /// <summary>
        /// Uses indexer assignment, so a second writer for the same file replaces the first.
        /// </summary>
        internal void SetDocumentWriter(Landero.LanderoFile file, ISymbolDocumentWriter writer) {
            this.documentWriters[file] = writer;
        }

        /// <summary>
        /// Returns null when no writer was registered for the file.
        /// </summary>
        internal ISymbolDocumentWriter GetDocumentWriter(Landero.LanderoFile file) {
            ISymbolDocumentWriter symbolDocumentWriter;
            this.documentWriters.TryGetValue(file, out symbolDocumentWriter);
            return symbolDocumentWriter;
        }


        [SpecialName]
        internal override ModuleContext RootContext() {
            return this;
        }

        /// <summary>
        /// Null until SetThisField is called; DelegatingContext.FindThisField and TypeContext fall
        /// back to this value.
        /// </summary>
        [SpecialName]
        internal FieldBuilder GetThisField() {
            return this.thisField;
        }
        [SpecialName]
        internal System.Collections.Generic.List<ScopeContext> GetBlocks() {
            return blocks;
        }

        /// <summary>
        /// Returns a fixed entry from the string table rather than anything derived from
        /// sourceFile; TypeContext overrides this with its construct's file path.
        /// </summary>
        [SpecialName]
        public override string SourcePath() {
            return App.Text.StringTable.CachedString20();
        }

        [SpecialName]
        public override Landero.LanderoFile SourceFile() {
            return this.sourceFile;
        }
    }

    /// <summary>
    /// Wraps an inner context and forwards local, argument and field lookups to it, so each
    /// subclass overrides only what it adds.
    /// </summary>
    internal abstract class DelegatingContext : EmitContext
    {
        protected readonly EmitContext inner;

        [SpecialName]
        public abstract TypeEmitter GetScope();

        protected DelegatingContext(EmitContext inner) {
            this.inner = inner;
        }

        internal override bool TryGetLocal(Landero.Model.PLocalVariable variable, out LocalBuilder local) {
            return this.inner.TryGetLocal(variable, out local);
        }
        internal override short GetArgIndex(Landero.Model.PArgVariable variable) {
            return this.inner.GetArgIndex(variable);
        }
        internal override FieldBuilder GetFieldBuilder(Landero.Model.フィールド変数定義 field) {
            return this.inner.GetFieldBuilder(field);
        }

        /// <summary>
        /// Walks outward one link at a time and returns the nearest context, this one included,
        /// that is a T. For example, from a LocalScopeContext, FindAncestor&lt;TypeContext&gt;()
        /// passes the block and the procedure contexts and stops at the enclosing TypeContext, or
        /// ends with null at the ModuleContext.
        /// </summary>
        internal override T FindAncestor<T>() {
            if (this is T) {
                return this as T;
            }
            return this.inner.FindAncestor<T>();
        }

        [SpecialName]
        internal override ModuleContext RootContext() {
            if (this.inner == null) return null;
            return this.inner.RootContext();
        }

        /// <summary>
        /// Recurses inward until some context can answer. A TypeContext supplies its own answer, a
        /// ModuleContext supplies the module field, and any other kind of inner context yields
        /// null.
        /// </summary>
        [SpecialName]
        internal virtual FieldBuilder FindThisField() {
            if (this.inner is DelegatingContext) {
                return ((DelegatingContext)this.inner).FindThisField();
            }
            if (this.inner is ModuleContext) {
                return ((ModuleContext)this.inner).GetThisField();
            }
            return null;
        }

        /// <summary>
        /// Object by default; ProcedureContext and GenericScopeContext report the type of their
        /// most recent temp instead.
        /// </summary>
        [SpecialName]
        public virtual System.Type GetStorageType() {
            return Landero.WKTypes.Object;
        }

        [SpecialName]
        public override string SourcePath() {
            return inner.SourcePath();
        }
    }

    /// <summary>
    /// Context for one emitted type: it pairs the model construct with its TypeBuilder and resolves
    /// fields against this type before the module.
    /// </summary>
    internal class TypeContext : DelegatingContext {
        public readonly Landero.Model.Construct Construct;

        public readonly System.Reflection.Emit.TypeBuilder typeBuilder;
        private System.Reflection.Emit.FieldBuilder thisField;

        /// <summary>
        /// GetFieldBuilder searches FieldMap before OwnFieldMap, so an entry in FieldMap wins over
        /// one for the same field in OwnFieldMap.
        /// </summary>
        public readonly Dictionary<Landero.Model.フィールド変数定義, FieldBuilder> FieldMap = new Dictionary<Landero.Model.フィールド変数定義, FieldBuilder>();
        public readonly Dictionary<Landero.Model.フィールド変数定義, FieldBuilder> OwnFieldMap = new Dictionary<Landero.Model.フィールド変数定義, FieldBuilder>();

        private readonly List<ProcedureContext> procedures = new List<ProcedureContext>();
        private TypeEmitter scope;

        public TypeContext(Landero.Model.Construct construct, EmitContext inner, TypeBuilder builder)
            : base(inner) {
            this.Construct = construct;
            typeBuilder = builder;
        }


        [SpecialName]
        internal List<ProcedureContext> GetProcedures() {
            return this.procedures;
        }

        /// <summary>
        /// A global class whose inner context is the module shares the module's this field. Every
        /// other type returns the field set by SetThisField, or null if none was set. The cast
        /// requires Construct to be a PType.
        /// </summary>
        [SpecialName]
        internal override FieldBuilder FindThisField() {
            if (((Landero.TypeModel.PType)this.Construct).IsGlobalClass && this.inner is ModuleContext) {
                return ((ModuleContext)this.inner).GetThisField();
            }
            return thisField;
        }

        [SpecialName]
        public override Landero.LanderoFile SourceFile() {
            return this.Construct.LanderoFile;
        }

        [SpecialName]
        public override string SourcePath() {
            return this.Construct.LanderoFile.FullPath;
        }

        /// <summary>
        /// The search order is this type's FieldMap, then OwnFieldMap, then the inner context,
        /// which for a module is its fieldBuilders map; the result is null when all three miss.
        /// </summary>
        internal override FieldBuilder GetFieldBuilder(Landero.Model.フィールド変数定義 field) {
            FieldBuilder ret;
            if (this.FieldMap.TryGetValue(field, out ret)) {
                return ret;
            }
            if (this.OwnFieldMap.TryGetValue(field, out ret)) {
                return ret;
            }
            return inner.GetFieldBuilder(field);
        }

        internal void SetThisField(FieldBuilder field) {
            thisField = field;
        }
        internal override void SetScope(TypeEmitter scope) {
            this.scope = scope;
        }

        [SpecialName]
        public override TypeEmitter GetScope() {
            return this.scope;
        }
    }

    /// <summary>
    /// Context for a block of code inside a procedure. It adds branch labels, a closed flag,
    /// forwarding of deferred statements and locals bound to phrases.
    /// </summary>
    internal abstract class ScopeContext : DelegatingContext {
        /// <summary>
        /// Label is a value type, so the copies that a child constructor takes do not follow later
        /// reassignment of the parent's fields.
        /// </summary>
        public Label ExitLabel;
        public Label EntryLabel;
        public bool IsClosed;
        private Dictionary<Landero.Model.IPhrase, LocalBuilder> phraseLocals;

        internal abstract LocalBuilder DeclareLocal(ILGenerator generator, System.Type type, Landero.Model.PLocalVariable variable);

        [SpecialName]
        public abstract Landero.Model.Procedure GetProcedure();

        [SpecialName]
        public abstract Landero.TypeModel.PType GetTypeModel();

        internal abstract LocalBuilder DeclareTemp(ILGenerator generator, System.Type type);

        public ScopeContext(EmitContext inner)
            : base(inner) {
        }

        /// <summary>
        /// A nested scope starts with its parent's entry and exit labels, so a branch to ExitLabel
        /// from the child leaves through the same point as the parent unless the child reassigns
        /// the label.
        /// </summary>
        public ScopeContext(ScopeContext parent)
            : base(parent) {
            ExitLabel = parent.ExitLabel;
            EntryLabel = parent.EntryLabel;
        }

        /// <summary>
        /// Passes the request outward to the nearest ScopeContext; ProcedureContext and
        /// GenericScopeContext override this to queue it. If the inner context is not a
        /// ScopeContext, the request goes nowhere.
        /// </summary>
        internal virtual void EnqueueStatement(LocalScopeContext scope, Landero.Model.StatementCollection statements, Label startLabel, Label endLabel) {
            if (this.inner is ScopeContext) {
                ((ScopeContext)inner).EnqueueStatement(scope, statements, startLabel, endLabel);
            }
        }

        /// <summary>
        /// The map is created on first use; Dictionary.Add throws ArgumentException if the same
        /// phrase is registered twice in one scope.
        /// </summary>
        internal void RegisterPhraseLocal(Landero.Model.IPhrase phrase, LocalBuilder local) {
            if (phraseLocals == null) {
                phraseLocals = new Dictionary<Landero.Model.IPhrase, LocalBuilder>();
            }
            phraseLocals.Add(phrase, local);
        }

        /// <summary>
        /// Searches this scope and then each enclosing ScopeContext in turn, so a phrase registered
        /// in an outer block is visible to inner ones but not the reverse. local is null when
        /// nothing matches.
        /// </summary>
        internal bool TryGetPhraseLocal(Landero.Model.IPhrase phrase, out LocalBuilder local) {
            if (phraseLocals == null) {
                if (inner is ScopeContext) {
                    if (((ScopeContext)inner).TryGetPhraseLocal(phrase, out local)) {
                        return true;
                    }
                }
                local = null;
                return false;
            }
            if (phraseLocals.TryGetValue(phrase, out local)) {
                return true;
            }
            if (inner is ScopeContext) {
                if (((ScopeContext)inner).TryGetPhraseLocal(phrase, out local)) return true;
            }
            return false;
        }
    }
}
