/*
 * Looks variables up by name through the scope chain: TryGetVariable3 asks this scope's
 * TryGetVariable2 first, then each parent in turn, and FindVariable gives null when no scope knows
 * the name.
 */
using Landero.Model;
using Landero.TypeModel;

namespace Converters
{
    internal abstract partial class ScriptScope
    {
        internal PVariable FindVariable(string name)
        {
            TryGetVariable3(name, out PVariable variable);
            return variable;
        }

        public bool TryGetVariable3(string name, out PVariable variable)
        {
            if (!TryGetVariable2(name, out variable))
            {
                if (ParentScope == null || !ParentScope.TryGetVariable3(name, out variable))
                {
                    return false;
                }
            }
            return true;
        }

        public void OnTypeResolved(PType type)
        {
        }
    }
}
