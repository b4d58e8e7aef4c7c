/*
 * A scope for one case branch; its HandleCaseExit passes the branch's final flow state on to gu
 * unless the state ends here.
 */
namespace Landero.RuntimeModel
{
    using Landero.Model;

    internal sealed class CaseBody : ReturnableScope
    {
        internal CaseBody(ScriptEngine script, ExecutionScope caller, Model.VariableList variables)
            : base(script, caller, variables)
        {
        }
        internal void HandleCaseExit()
        {
            // ExitFlow and ExitCase stop here, ReturnFlow hands bdl to gu through ReturnFrom, and
            // break, continue and any other state go to gu.
            if (this.gy == FlowState.ExitFlow)
            {
                return;
            }
            if (this.gy == FlowState.ReturnFlow)
            {
                this.ReturnFrom(this.gu);
            }
            else if (this.gy != FlowState.ExitCase)
            {
                this.gu.HandleFlowState(this.gy);
            }
        }
    }
}
