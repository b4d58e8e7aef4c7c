// Stand-in for System.Speech.Recognition.SpeechRecognitionEngine (not in Mono). Written from its
// caller, 015 音声認識. There is no recognizer and no microphone here: the engine takes its
// grammars and input and never hears anything; EmulateRecognize hands it a phrase as if heard,
// as on the real class, so the SpeechRecognized path can still be driven.
using System.Collections.Generic;

namespace System.Speech.Recognition
{
	public class SpeechRecognitionEngine
	{
		readonly List<Grammar> grammars = new List<Grammar>();

		public event EventHandler<SpeechRecognizedEventArgs> SpeechRecognized;

		public void LoadGrammar(Grammar grammar)
		{
			if (grammar == null)
			{
				throw new ArgumentNullException("grammar");
			}
			grammars.Add(grammar);
		}

		/// <summary>Takes the default microphone as input; with none on this machine nothing comes in.</summary>
		public void SetInputToDefaultAudioDevice()
		{
		}

		public void RecognizeAsync(RecognizeMode mode)
		{
			if (grammars.Count == 0)
			{
				throw new InvalidOperationException("No grammar is loaded.");
			}
		}

		public void RecognizeAsyncStop()
		{
		}

		/// <summary>Recognizes a phrase given as text, raising SpeechRecognized; null when no grammar takes it.</summary>
		public RecognitionResult EmulateRecognize(string inputText)
		{
			if (grammars.Count == 0)
			{
				throw new InvalidOperationException("No grammar is loaded.");
			}
			// Dictation takes any words.
			var result = new RecognitionResult(inputText);
			if (SpeechRecognized != null)
			{
				SpeechRecognized(this, new SpeechRecognizedEventArgs(result));
			}
			return result;
		}
	}
}
