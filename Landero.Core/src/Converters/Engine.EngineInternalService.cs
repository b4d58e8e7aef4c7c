using App.Delegates;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>The tokenizer of run-time parses, kept by the root scope.</summary>
        private TokenMatcher executionFrame;

        /// <summary>
        /// Forwards up the parent chain; the root scope gives the frame it was set, else null.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        internal virtual TokenMatcher ExecutionFrame()
        {
            return ParentScope != null ? ParentScope.ExecutionFrame() : executionFrame;
        }

        [System.Runtime.CompilerServices.SpecialName]
        internal virtual void SetExecutionFrame(TokenMatcher frame)
        {
            if (ParentScope != null)
            {
                ParentScope.SetExecutionFrame(frame);
            }
            else
            {
                executionFrame = frame;
            }
        }
    }
}
