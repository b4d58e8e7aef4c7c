/*
 * Nested scope that hands its last handled value to another scope: ReturnTo passes lastValue to
 * that scope's HandleUnsupported and then sets its error handler to End. Its step count equals the
 * parent's call depth instead of one more. The current value, active state and callee collection
 * all go to the parent, so the scope keeps no state of its own beyond its variables.
 */
using Landero;
using Landero.Debugger;
using Landero.TypeModel;
using Landero.Model;
using Landero.Model.Phrase;
using System.Collections.Generic;

namespace KeywordRules
{
    internal sealed class ReturnScope : Converters.VariableScope
    {
        internal ReturnScope(ScriptEngine engine, Converters.ScriptScope parent, VariableList variables) : base(engine, parent, variables)
        {
            StepCount = parent.CallDepth();
        }

        internal void ReturnTo(Converters.ScriptScope scope)
        {
            scope.HandleUnsupported(lastValue);
            scope.SetErrorHandler(App.Delegates.MemberKind.End);
        }

        internal override void CollectCallees(List<InspectorCalleeInfo> list)
        {
            ParentScope.CollectCallees(list);
        }

        internal override ILanderoValue CurrentValue()
        {
            return ParentScope.CurrentValue();
        }

        internal override void SetCurrentValue(ILanderoValue value)
        {
            ParentScope.SetCurrentValue(value);
        }

        public override bool IsActive()
        {
            return ParentScope.IsActive();
        }

        public override void SetActive(bool active)
        {
            ParentScope.SetActive(active);
        }
    }
}
