// Stand-in for System.Speech.Synthesis.Prompt (not in Mono): what SpeakAsync returns to its
// caller, 015 話者 (which does not keep it); here it carries the text through the queue.
namespace System.Speech.Synthesis
{
	public class Prompt
	{
		internal Prompt()
		{
		}

		internal string Text;
		internal bool Async;
		internal bool Cancelled;
	}
}
