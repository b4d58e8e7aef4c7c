/*
 * Exception for internal faults; its message is prefixed with 内部エラー:.
 */
using System;

namespace Landero
{
    /// <summary>
    /// プロデルのバグの例外
    /// </summary>
    public class BugException : System.ApplicationException
    {
        internal BugException(string message)
            : base("内部エラー:" + message){}
    }
}
