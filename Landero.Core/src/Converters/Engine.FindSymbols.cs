/*
 * Supplies a base variable registration that does nothing, and a declaration check that asks the
 * parent scopes and answers false at the root.
 */
using Landero.Model;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        public virtual void AddVariable(PVariable variable)
        {
        }

        public virtual bool IsDeclared(IPMemberInfo member)
        {
            return ParentScope == null ? false : ParentScope.IsDeclared(member);
        }
    }
}
