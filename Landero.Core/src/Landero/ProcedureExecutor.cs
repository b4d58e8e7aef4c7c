/*
 * Runs one user procedure inside a construct. OnCreateContext builds a fresh ProcedureScope tied
 * to the construct scope, RunStatements executes the procedure body in a frame, and
 * SetSpecialVariable stores values into the procedure's implicit variables.
 */
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero {
    partial class ProcedureExecutor : ExecutorBase {

        public ProcedureExecutor(ConstructScope constructScope, Procedure procedure)
            : base(constructScope.RuntimeEngine) {
            this.constructScope = constructScope;
            this.procedure = procedure;
        }

        protected override FrameBase OnCreateContext() {
            return new ProcedureScope(procedure, constructScope);
        }

        protected override void RunStatements(FrameBase frame) {
            // A frame whose ExecutionStatus is non-zero runs nothing.
            if (frame.ExecutionStatus != 0) {
                return;
            }
            frame.PushStatements(procedure.Statements);
            // A return ends only this procedure, so the signal is reset to Normal and does not
            // reach the caller's statements.
            if (frame.ExecControl == FlowSignal.Return) {
                frame.SetExecControl(FlowSignal.Normal);
            }
        }

        /// <summary>
        /// 指定した名前の暗黙変数の値の設定を試みます。
        /// </summary>
        protected override void SetSpecialVariable(FrameBase frame, string token, ILanderoValue value) {
            // When the procedure has no implicit variable by this name, the value is dropped
            // without error.
            PVariable specialVariable = procedure.GetSpecialVariable(token, false);
            if (specialVariable != null) {
                frame.SetContextValue(specialVariable, value);
            }
        }
    }
}
