/*
 * Adds a nested block of locals on top of a parent procedure context: locals declared here go into
 * blockLocals and are found first, then lookup falls back to the base class. Procedure,
 * DeclaringType, the scope and the lazily declared object local all come from the parent, so
 * setting the scope here changes it for the parent.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;
using System.Reflection.Emit;

namespace Landero.Compiler {
    internal class ScopedEmitter : ProcedureContextBase {

        private ProcedureContextBase parentFrame;
        public Dictionary<PLocalVariable, LocalBuilder> blockLocals = new Dictionary<PLocalVariable, LocalBuilder>();

        public ScopedEmitter(ProcedureContextBase parent) : base(parent) 
        {
            this.parentFrame = parent;
         }

        public override Landero.Model.Procedure Procedure {
            get { return parentFrame.Procedure; }
        }

        public override PType DeclaringType {
            get { return parentFrame.DeclaringType; }
        }
        internal override bool TryGetLocal(PLocalVariable lv, out LocalBuilder result) {
            if (blockLocals.TryGetValue(lv, out result)) {
                return true;
            }
            return base.TryGetLocal(lv, out result);
        }
        internal override LocalBuilder DeclareLocal(ILGenerator p1, Type type, PLocalVariable lv) {
            var local = p1.DeclareLocal(type);
            blockLocals[lv] = local;
            return local;
        }

        internal override void SetScope(CodeEmitAction value) {
            parentFrame.SetScope(value);
        }
        public override CodeEmitAction Scope {
            get { return this.parentFrame.Scope; }
        }
        /// <summary>
        /// Forwards to the parent so nested blocks share the parent's local instead of declaring
        /// their own.
        /// </summary>
        internal override LocalBuilder __n4e07408562bedb8b60ce05c1(ILGenerator g) {
            return this.parentFrame.__n4e07408562bedb8b60ce05c1(g);
        }
    }
}
