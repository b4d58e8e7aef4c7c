// Stand-in for the event data of System.Speech.Synthesis.SpeechSynthesizer (not in Mono).
// Written from the caller, 015 話者 / 発声しているEventArgs.
using System.ComponentModel;

namespace System.Speech.Synthesis
{
	/// <summary>An utterance has begun.</summary>
	public class SpeakStartedEventArgs : EventArgs
	{
		internal SpeakStartedEventArgs()
		{
		}
	}

	/// <summary>A word is being spoken.</summary>
	public class SpeakProgressEventArgs : EventArgs
	{
		internal SpeakProgressEventArgs(string text, int characterPosition, int characterCount, TimeSpan audioPosition)
		{
			Text = text;
			CharacterPosition = characterPosition;
			CharacterCount = characterCount;
			AudioPosition = audioPosition;
		}

		/// <summary>The word.</summary>
		public string Text { get; private set; }

		/// <summary>Where the word starts in the text spoken, from 0.</summary>
		public int CharacterPosition { get; private set; }

		public int CharacterCount { get; private set; }

		/// <summary>Where the word starts in the sound.</summary>
		public TimeSpan AudioPosition { get; private set; }
	}

	/// <summary>An utterance has ended; Cancelled when it was stopped.</summary>
	public class SpeakCompletedEventArgs : AsyncCompletedEventArgs
	{
		internal SpeakCompletedEventArgs(Exception error, bool cancelled) : base(error, cancelled, null)
		{
		}
	}
}
