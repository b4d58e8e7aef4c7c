/*
 * Holds the emission state for one procedure's method body: the IL locals and argument indices
 * mapped from the model's variables, a lazily declared object local, the current scope and a queue
 * of statement blocks deferred for later emission. It answers local lookups from its own table
 * only, without consulting its parent.
 */
using System;
using System.Collections.Generic;
using Landero.Expressions;
using Landero.Model;
using Landero.TypeModel;
using System.Reflection.Emit;

namespace Landero.Compiler {
    internal class ProcedureEmitter : ProcedureContextBase {

        private readonly Landero.Model.Procedure procedure;
        private readonly PType selfType;

        private System.Collections.Generic.Queue<PendingStatement> section_blocks = null;

        /// <summary>
        /// Uses the procedure's own declaring type as the self type; the other constructor lets a
        /// caller supply a different one.
        /// </summary>
        public ProcedureEmitter(Landero.Model.Procedure p, EmitterBase parent)
            : this(p.DeclaringType, p, parent) {
        }

        internal readonly Dictionary<PLocalVariable, LocalBuilder> localBuilders = new Dictionary<PLocalVariable, LocalBuilder>();
        internal readonly Dictionary<PArgVariable, short> argIndices = new Dictionary<PArgVariable, short>();
        
        public ProcedureEmitter(PType type, Landero.Model.Procedure procedure, EmitterBase parent)
            : base(parent) {
            this.procedure = procedure;
            this.selfType = type;
        }

        internal override bool TryGetLocal(PLocalVariable lv, out LocalBuilder result) {
            return this.localBuilders.TryGetValue(lv, out result);
        }
        /// <summary>
        /// Returns -1 when av has no recorded index, so callers can tell an unknown argument from
        /// index 0.
        /// </summary>
        internal override short GetArgIndex(PArgVariable av) {
            var result = default(short);
            if (this.argIndices.TryGetValue(av, out result)) {
                return result;
            }
            return -1;
        }
        /// <summary>
        /// Registers the new local under lv, replacing any earlier builder recorded for the same
        /// variable.
        /// </summary>
        internal override LocalBuilder DeclareLocal(ILGenerator p1, Type type, PLocalVariable lv) {
            var local = p1.DeclareLocal(type);
            localBuilders[lv] = local;
            return local;
        }
        internal override void __n5feceb66ffc86f38d952786c(ScopedEmitter parent, StatementCollection block, Label first, Label exit) {
            if (section_blocks == null) {
                section_blocks = new Queue<PendingStatement>();
            }
            section_blocks.Enqueue(new PendingStatement(parent, block, first, exit));
        }
        public override Landero.Model.Procedure Procedure {
            get { return this.procedure; }
        }

        public override PType DeclaringType {
            get { return selfType; }
        }

        /// <summary>
        /// Null until __n5feceb66ffc86f38d952786c first queues a block.
        /// </summary>
        internal Queue<PendingStatement> PendingStatements {
            get {
                return section_blocks;
            }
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
        /// Declares one object local on the first call and reuses it afterwards.
        /// </summary>
        internal override LocalBuilder __n4e07408562bedb8b60ce05c1(ILGenerator g) {
            if (this._stringBuilder == null) {
                this._stringBuilder = g.DeclareLocal(WKTypes.Object);
            }
            return _stringBuilder;
        }
    }
}
