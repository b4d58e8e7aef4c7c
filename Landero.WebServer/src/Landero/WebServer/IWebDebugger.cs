using System.Collections.Generic;

namespace Landero.WebServer
{
    /// <summary>
    /// Web-page debugger contract extending the general Landero debugger.
    /// </summary>
    public interface IWebDebugger:Landero.Debugger.ILanderoDebugger
    {
        /// <summary>
        /// Collected error messages, one text line per entry.
        /// </summary>
        List<string> Errors { get; }
    }
}
