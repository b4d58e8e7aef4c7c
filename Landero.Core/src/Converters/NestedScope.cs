/*
 * Base for scopes nested in a parent: the constructor links the parent, AssignLocal stores a value
 * in the variable's localValues slot or, without a slot, in Locals, and HandleUnsupported keeps
 * the value as lastValue and, while the engine is in Snoop state, also sets the error handler to
 * End.
 */
using Landero;

namespace Converters
{
    internal abstract class NestedScope: ScriptScope
    {
        protected ILanderoValue lastValue = null;
        protected ILanderoValue[] localValues = null;

        protected NestedScope(ScriptEngine engine, ScriptScope parent) : base(engine)
        {
            ParentScope = parent;
        }

        protected void AssignLocal(global::Landero.Model.PVariable variable, global::Landero.ILanderoValue value, global::Landero.Model.PInnerVariable local)
        {
            // A slot index (aok) of -1 means the variable has no slot and is kept in Locals.
            if (local.aok == -1)
            {
                Locals[variable] = value;
            }
            else
            {
                localValues[local.aok] = value;
            }
        }

        internal override void HandleUnsupported(ILanderoValue value)
        {
            lastValue = value;
            if (Engine.EngineStatus == global::Landero.EngineState.Snoop)
            {
                ErrorHandler = App.Delegates.MemberKind.End;
            }
        }
    }
}
