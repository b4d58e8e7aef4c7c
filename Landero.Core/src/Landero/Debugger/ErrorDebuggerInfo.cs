using System;

namespace Landero.Debugger
{
    /// <summary>
    /// A runtime error as handed to the debugger: message, number, file (sy), line (sz) and an
    /// optional hint URL.
    /// </summary>
    [Serializable]
    public class ErrorDebuggerInfo
    {
        public readonly string Message;
        public readonly int Number;
        /// <summary>File name of the procedure where the error happened.</summary>
        public string sy;
        /// <summary>Line number of the statement where the error happened.</summary>
        public int sz;
        public string HintUrl;

        public ErrorDebuggerInfo(string message, int number)
        {
            Message = message;
            Number = number;
        }
    }
}
