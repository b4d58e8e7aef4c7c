/*
 * A scope for one pass of a loop body; its HandleLoopExit maps the body's final flow state to a
 * bool and passes the states it does not absorb to gu.
 */
namespace Landero.RuntimeModel
{
    using Landero.Model;

    internal sealed class LoopBody : ReturnableScope
    {
        internal LoopBody(ScriptEngine script, ExecutionScope caller, Model.VariableList variables)
            : base(script, caller, variables)
        {
        }
        /// <summary>
        /// Returns false for ExitFlow, and for ContinueFlow after resetting it to ExitFlow, and
        /// true otherwise. BreakFlow ends here, ReturnFlow goes to gu through ReturnFrom, and other
        /// states are forwarded to gu.
        /// </summary>
        internal bool HandleLoopExit()
        {
            if (this.gy == FlowState.ExitFlow)
            {
                return false;
            }
            else if (this.gy == FlowState.ContinueFlow)
            {
                this.HandleFlowState(FlowState.ExitFlow);
                return false;
            }
            else if (this.gy == FlowState.ReturnFlow)
            {
                this.ReturnFrom(this.gu);
            }
            else if (this.gy != FlowState.BreakFlow)
            {
                this.gu.HandleFlowState(this.gy);
            }
            return true;
        }
    }
}
