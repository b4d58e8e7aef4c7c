using App.Delegates;
using Landero;
using Landero.Model;

namespace Converters
{
    /// <summary>
    /// Scope of the body of a control statement (a loop, a case of もし or 分岐) that declares
    /// variables of its own, such as a loop counter. It is no call: it has the depth of its
    /// parent, and the control state set in it (return, loop exit or continue, a handled error),
    /// the returned value and the current value all belong to the parent as well.
    /// </summary>
    internal sealed class StatementBlockScope : VariableScope
    {
        internal StatementBlockScope(ScriptScope parent, VariableList variables)
            : base(parent.Engine, parent, variables)
        {
            StepCount = parent.CallDepth();
        }

        internal override void SetErrorHandler(MemberKind handler)
        {
            base.SetErrorHandler(handler);
            ParentScope.SetErrorHandler(handler);
        }

        internal override void HandleUnsupported(ILanderoValue value)
        {
            ParentScope.HandleUnsupported(value);
        }

        /// <summary>
        /// A variable that is not one of this block's own is written where it lives, or stored in
        /// the parent when it is new, so it outlives the block.
        /// </summary>
        protected override bool SetVariable(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Inner && ((PInnerVariable)variable).InnerVariables == variables)
            {
                return base.SetVariable(variable, value);
            }
            if (!ParentScope.AssignVariable(variable, value))
            {
                ParentScope.StoreVariable(variable, value);
            }
            return true;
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
