// Stand-in for System.Speech.Recognition.RecognitionResult, RecognizedPhrase, RecognizedWordUnit,
// SpeechRecognizedEventArgs, RecognitionEventArgs and RecognizeMode (not in Mono). The bases hold
// the members where the real classes declare them, so code built against either assembly runs. Written from the caller, 015
// 音声認識 / 認識したEventArgs.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace System.Speech.Recognition
{
	public enum RecognizeMode
	{
		Single,
		Multiple
	}

	/// <summary>Text and words of what was heard (the base of RecognitionResult, where the real class declares them).</summary>
	public class RecognizedPhrase
	{
		internal RecognizedPhrase(string text)
		{
			Text = text;
			var words = new List<RecognizedWordUnit>();
			foreach (string word in text.Split(new[] { ' ', '\u3000', '\t' }, StringSplitOptions.RemoveEmptyEntries))
			{
				words.Add(new RecognizedWordUnit(word));
			}
			Words = words.AsReadOnly();
		}

		public string Text { get; private set; }

		/// <summary>The words, split at spaces.</summary>
		public ReadOnlyCollection<RecognizedWordUnit> Words { get; private set; }
	}

	public class RecognitionResult : RecognizedPhrase
	{
		internal RecognitionResult(string text) : base(text)
		{
		}
	}

	public class RecognizedWordUnit
	{
		internal RecognizedWordUnit(string text)
		{
			Text = text;
		}

		public string Text { get; private set; }
	}

	/// <summary>The base of SpeechRecognizedEventArgs, where the real class declares Result.</summary>
	public class RecognitionEventArgs : EventArgs
	{
		internal RecognitionEventArgs(RecognitionResult result)
		{
			Result = result;
		}

		public RecognitionResult Result { get; private set; }
	}

	public class SpeechRecognizedEventArgs : RecognitionEventArgs
	{
		internal SpeechRecognizedEventArgs(RecognitionResult result) : base(result)
		{
		}
	}
}
