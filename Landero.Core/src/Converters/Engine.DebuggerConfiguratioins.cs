/*
 * Gives other classes read access to the protected handler state that returns, loop jumps and 例外監視
 * set.
 */
using App.Delegates;

namespace Converters
{
    partial class ScriptScope
    {
        [System.Runtime.CompilerServices.SpecialName]
        internal MemberKind GetErrorHandler()
        {
            return ErrorHandler;
        }
    }
}
