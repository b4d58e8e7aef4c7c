// Stand-in for System.Speech.Recognition.Grammar and DictationGrammar (not in Mono). Written from
// the caller, 015 音声認識, which loads free dictation.
namespace System.Speech.Recognition
{
	public class Grammar
	{
		internal Grammar()
		{
		}
	}

	/// <summary>Free speech: any words.</summary>
	public class DictationGrammar : Grammar
	{
		public DictationGrammar()
		{
		}
	}
}
