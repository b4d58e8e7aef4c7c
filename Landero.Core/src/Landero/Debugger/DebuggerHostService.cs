using Converters;
using Landero.Model;

namespace Landero.Debugger
{
    /// <summary>
    /// Joins the running scopes to the attached debugger: every statement is offered to it before
    /// it runs, and it decides whether to break there.
    /// </summary>
    public sealed class DebuggerHostService : IIreHostService
    {
        private readonly DebuggerHost host;

        internal DebuggerHostService(ScriptEngine engine, ILanderoDebugger debugger)
        {
            host = new DebuggerHost(engine, debugger);
        }

        /// <summary>The host an editor sets breakpoints and the step mode on (engine.GetSerivce&lt;DebuggerHostService&gt;()).</summary>
        public DebuggerHost DebuggerHost
        {
            get { return host; }
        }

        /// <summary>Returns true when the engine stopped at this statement.</summary>
        internal bool A(ScriptScope scope, IStatement statement)
        {
            return host.ProcessStatement(scope, statement);
        }
    }
}
