using App.Delegates;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Forwards up the parent chain; a root scope that does not override this returns null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal virtual TokenMatcher ExecutionFrame()
        {
            return ParentScope?.ExecutionFrame();
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal virtual void SetExecutionFrame(TokenMatcher frame)
        {
            if (ParentScope != null)
            {
                ParentScope.SetExecutionFrame(frame);
            }
        }
    }
}
