namespace Landero.Debugger
{
    /// <summary>
    /// Names of the debugger commands sent over the pipe (DebuggerCommand.Method) and the pipe's
    /// server name. Both ends of the pipe are PipeRemoteDebugger, so a command is named after the
    /// ILanderoDebugger member it calls.
    /// </summary>
    internal static class Consts
    {
        /// <summary>The local machine.</summary>
        internal const string ServerName = ".";

        internal const string Write = "Write";
        internal const string WriteLine = "WriteLine";
        internal const string Break = "Break";
        internal const string SetScope = "SetScope";
        internal const string UpdateStatus = "UpdateStatus";
        internal const string Finish = "Finish";
        internal const string Error = "Error";

        /// <summary>The reply to Break and Error; its first argument holds the answer.</summary>
        internal const string ReturnValue = "ReturnValue";
    }
}
