/*
 * Base procedure lookups that hold no procedures of their own: each call is forwarded to the
 * parent scope, and the root of the chain answers with no procedure and MatchState.Mismatch, so
 * only overriding scopes can match.
 */
using Landero.TypeModel;

namespace Converters
{
    internal abstract partial class ScriptScope
    {
        public virtual bool TryGetProcedure(string name, out Landero.Model.Procedure procedure)
        {
            if (ParentScope != null)
            {
                return ParentScope.TryGetProcedure(name, out procedure);
            }
            procedure = null;
            return false;
        }

        public virtual MatchState MatchProcedure(IProcedurePrototype prototype, out 手順定義 definition)
        {
            if (ParentScope != null)
            {
                return ParentScope.MatchProcedure(prototype, out definition);
            }
            definition = null;
            return MatchState.Mismatch;
        }
    }
}
