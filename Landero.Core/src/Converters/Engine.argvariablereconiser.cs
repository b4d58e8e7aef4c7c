/*
 * Finds a procedure argument by name, only when the current procedure is an IProcedureContext;
 * otherwise null.
 */
using Landero.Model;

namespace Converters
{
    partial class ScriptScope
    {
        public PArgVariable FindArgument(string name)
        {
            if (CurrentProcedure() is IProcedureContext)
            {
                return ((IProcedureContext)CurrentProcedure()).GetArgument(name);
            }
            return null;
        }
    }
}
