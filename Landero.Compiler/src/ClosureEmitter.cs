/*
 * Tracks the emission state for a closure type built with Reflection.Emit: the variables it
 * captures, the field defined on its TypeBuilder for each one, its own IL locals, and statement
 * blocks queued for later emission. Procedure and DeclaringType come from the parent context,
 * while the scope and the lazily declared object local are kept per closure. Blocks queued through
 * __n5feceb66ffc86f38d952786c come back out of PendingStatements in the order they were queued.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Landero.Expressions;
using Landero.Model;
using Landero.TypeModel;
using System.Reflection.Emit;

namespace Landero.Compiler {
    /// <summary>
    /// One block queued for later emission: the context to emit it in, its statements, the label
    /// where it starts and the label control goes to after it.
    /// </summary>
    internal class PendingStatement {
        internal ScopedEmitter emitter;
        internal StatementCollection statements;
        internal Label startLabel;
        internal Label endLabel;
        public PendingStatement(ScopedEmitter emitter, StatementCollection statements, Label startLabel, Label endLabel) {
            this.emitter = emitter;
            this.statements = statements;
            this.startLabel = startLabel;
            this.endLabel = endLabel;
        }
    }

    internal class ClosureEmitter : ProcedureContextBase {
        private ProcedureContextBase parentFrame;
        /// <summary>
        /// Locals declared in this closure's own method; TryGetLocal checks these before falling
        /// back to the base lookup.
        /// </summary>
        public Dictionary<PLocalVariable, LocalBuilder> localBuilders = new Dictionary<PLocalVariable, LocalBuilder>();

        public ClosureEmitter(ProcedureContextBase parent, TypeBuilder builder, GenericTypeParameterBuilder typeParam)
            : base(parent) {
            this.parentFrame = parent;
            this.tb = builder;
            this.typeParameter = typeParam;
        }
        public override Procedure Procedure {
            get { return parentFrame.Procedure; }
        }

        public override PType DeclaringType {
            get { return parentFrame.DeclaringType; }
        }
        public Type GenericParameter {
            get {
                return this.typeParameter;
            }
        }
        /// <summary>
        /// Null until the first block is queued, so callers must check before draining it.
        /// </summary>
        internal Queue<PendingStatement> PendingStatements {
            get { return section_blocks; }
        }
        /// <summary>
        /// Like PendingStatements, this and CapturedVariables stay null until GetOrDefineField or
        /// AddCapturedVariable first runs.
        /// </summary>
        internal Dictionary<PVariable, FieldBuilder> FieldsByVariable {
            get { return variable_fields; }
        }
        internal List<PVariable> CapturedVariables {
            get { return allocatedVariables; }
        }
        internal override bool TryGetLocal(PLocalVariable lv, out LocalBuilder result) {
            if (localBuilders.TryGetValue(lv, out result)) {
                return true;
            }
            return base.TryGetLocal(lv, out result);
        }
        internal override LocalBuilder DeclareLocal(ILGenerator p1, Type type, PLocalVariable lv) {
            var local = p1.DeclareLocal(type);
            localBuilders[lv] = local;
            return local;
        }
        private CodeEmitAction _Container;
        internal override void SetScope(CodeEmitAction value) {
            this._Container = value;
        }
        public override CodeEmitAction Scope {
            get { return this._Container; }
        }
        private LocalBuilder _stringBuilder;
        /// <summary>
        /// Declares one object-typed local on the first call and returns that same local on every
        /// later call, even if a different ILGenerator is passed.
        /// </summary>
        internal override LocalBuilder __n4e07408562bedb8b60ce05c1(ILGenerator g) {
            if (this._stringBuilder == null) {
                this._stringBuilder = g.DeclareLocal(WKTypes.Object);
            }
            return _stringBuilder;
        }
        private System.Collections.Generic.Queue<PendingStatement> section_blocks = null;
        private Dictionary<PVariable, FieldBuilder> variable_fields = null;

        private List<PVariable> allocatedVariables;
        internal override void __n5feceb66ffc86f38d952786c(ScopedEmitter parent, StatementCollection block, Label first, Label exit) {
            if (section_blocks == null) {
                section_blocks = new Queue<PendingStatement>();
            }
            section_blocks.Enqueue(new PendingStatement(parent, block, first, exit));
        }
        private TypeBuilder tb;
        private GenericTypeParameterBuilder typeParameter;
        internal FieldBuilder closureField;
        /// <summary>
        /// Defines the field on the closure type with v.Name and assembly visibility on the first
        /// request; later requests for the same variable return the cached field and ignore the
        /// type argument.
        /// </summary>
        internal FieldBuilder GetOrDefineField(PVariable v, Type type) {
            if (variable_fields == null) {
                variable_fields = new Dictionary<PVariable, FieldBuilder>();
            }
            var field = default(FieldBuilder);
            if (!variable_fields.TryGetValue(v, out field)) {
                field = tb.DefineField(v.Name, type, FieldAttributes.Assembly);
                variable_fields[v] = field;
            }
            return field;
        }
        /// <summary>
        /// Arguments always count as captured and フィールド変数定義 variables never do; any other variable
        /// is cast to PLocalVariable and counts as captured when er.ec returns non-null for it.
        /// </summary>
        internal bool IsCaptured(PVariable value) {
            if (value is PArgVariable) {
                return true;
            } else if (value is フィールド変数定義) {
                return false;
            } else {
                return this.er.ec(value as PLocalVariable) != null;
            }
        }
        /// <summary>
        /// Keeps each variable at most once, in first-added order; the duplicate check is skipped
        /// only when the list is first created, since it is empty then.
        /// </summary>
        internal void AddCapturedVariable(PVariable c) {
            if (this.allocatedVariables == null) {
                this.allocatedVariables = new List<PVariable>();
            } else { 
                if(this.allocatedVariables.Contains(c)) {
                    return;
                }
            }
            this.allocatedVariables.Add(c);
        }
    }
}
