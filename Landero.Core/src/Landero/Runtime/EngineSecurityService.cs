using System.IO;
using System.Security;

namespace Landero
{
    /// <summary>
    /// The security service an engine gives its plug-ins (host.GetSerivce&lt;IPSecurityService&gt;().Demand ...): an action
    /// passes when the engine granted it (SetDreamer), else it is refused. Reading or writing a file is the action
    /// SystemFileAccess.
    /// </summary>
    internal sealed class EngineSecurityService : IPSecurityService
    {
        private readonly ScriptEngine engine;

        internal EngineSecurityService(ScriptEngine engine)
        {
            this.engine = engine;
        }

        public void Demand(RequireActions requireAction)
        {
            if (!engine.IsGranted(requireAction))
            {
                throw new SecurityException(requireAction.ToString());
            }
        }

        public void Demand(string path, FileAccess access)
        {
            if (!engine.IsGranted(RequireActions.SystemFileAccess))
            {
                throw new SecurityException(access + ": " + path);
            }
        }
    }
}
