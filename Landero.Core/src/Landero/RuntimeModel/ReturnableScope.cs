/*
 * The base for nested body scopes; it forwards CurrentValue, IsSuspended and stack collection to
 * gu, and ReturnFrom hands a return upward.
 */
namespace Landero.RuntimeModel
{
    using Landero.Model;

    internal class ReturnableScope : LocalScope
    {
        protected ReturnableScope(ScriptEngine scriptEngine, ExecutionScope inheritance, Model.VariableList variables)
            : base(scriptEngine, inheritance, variables)
        {
            // gz is copied from inheritance.cuo unchanged, whereas CallScope adds one.
            this.gz = inheritance.cuo;
        }

        internal void ReturnFrom(ExecutionScope cc)
        {
            // The value is set before ReturnFlow is raised, so cc holds the result when the flow
            // state arrives; in a CallScope this conversion can throw PRX-02.
            cc.SetReturnValue(this.bdl);
            cc.HandleFlowState(FlowState.ReturnFlow);
        }

        internal override void CollectCallees(System.Collections.Generic.List<Debugger.InspectorCalleeInfo> stackTraceList)
        {
            // Adds no entry of its own.
            this.gu.CollectCallees(stackTraceList);
        }

        internal override ILanderoValue CurrentValue
        {
            get
            {
                return this.gu.CurrentValue;
            }
            set
            {
                this.gu.CurrentValue = value;
            }
        }
        public override bool IsSuspended
        {
            get
            {
                return this.gu.IsSuspended;
            }
            set
            {
                this.gu.IsSuspended = value;
            }
        }
    }
}
