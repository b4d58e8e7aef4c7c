// Stand-in for System.Speech.Synthesis.SpeechSynthesizer (not in Mono). Written from its
// callers, 015 話者 and 音声合成. Speech is made by Debian's espeak-ng. Where the sound goes: when
// the environment variable LANDERO_SPEECH_WAV names a file, it stands for the sound device (there
// is none on a build machine): the process's utterances go into it one after another as one WAV
// file; otherwise the espeak-ng program speaks them aloud. Events come as the real class's
// callers expect: SpeakStarted, SpeakProgress per word, SpeakCompleted; for SpeakAsync through the
// synchronization context the synthesizer was made on.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Speech.Synthesis
{
	public sealed class SpeechSynthesizer
	{
		const string WavSetting = "LANDERO_SPEECH_WAV";
		const int SignalStop = 19;
		const int SignalContinue = 18;

		[DllImport("libc", EntryPoint = "kill")]
		static extern int Kill(int pid, int signal);

		readonly SynchronizationContext context;
		readonly object gate = new object();
		readonly Queue<Prompt> queue = new Queue<Prompt>();
		readonly Stopwatch clock = new Stopwatch();
		Thread worker;
		Prompt current;
		Process player;
		bool paused;
		bool speaking;
		VoiceInfo voice;
		int volume = 100;
		int rate;

		public SpeechSynthesizer()
		{
			context = SynchronizationContext.Current;
			voice = DefaultVoice();
		}

		public event EventHandler<SpeakStartedEventArgs> SpeakStarted;

		public event EventHandler<SpeakProgressEventArgs> SpeakProgress;

		public event EventHandler<SpeakCompletedEventArgs> SpeakCompleted;

		public VoiceInfo Voice
		{
			get { return voice; }
		}

		/// <summary>0 to 100.</summary>
		public int Volume
		{
			get { return volume; }
			set
			{
				if (value < 0 || value > 100)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				volume = value;
			}
		}

		/// <summary>-10 (a third of normal speed) to 10 (three times); 0 is normal.</summary>
		public int Rate
		{
			get { return rate; }
			set
			{
				if (value < -10 || value > 10)
				{
					throw new ArgumentOutOfRangeException("value");
				}
				rate = value;
			}
		}

		public SynthesizerState State
		{
			get
			{
				lock (gate)
				{
					return paused ? SynthesizerState.Paused : speaking ? SynthesizerState.Speaking : SynthesizerState.Ready;
				}
			}
		}

		public ReadOnlyCollection<InstalledVoice> GetInstalledVoices()
		{
			var list = new List<InstalledVoice>();
			foreach (VoiceInfo info in ESpeak.Voices())
			{
				list.Add(new InstalledVoice(info));
			}
			return list.AsReadOnly();
		}

		public void SelectVoice(string name)
		{
			foreach (VoiceInfo info in ESpeak.Voices())
			{
				if (info.Name == name)
				{
					voice = info;
					return;
				}
			}
			throw new ArgumentException("No voice named " + name + " is installed.", "name");
		}

		public void SelectVoiceByHints(VoiceGender gender)
		{
			SelectVoiceByHints(gender, VoiceAge.NotSet);
		}

		/// <summary>
		/// Picks the first voice of the present voice's language that fits the hints, else the
		/// first of any language; with none the voice stays.
		/// </summary>
		public void SelectVoiceByHints(VoiceGender gender, VoiceAge age)
		{
			VoiceInfo other = null;
			foreach (VoiceInfo info in ESpeak.Voices())
			{
				if ((gender != VoiceGender.NotSet && info.Gender != gender) || (age != VoiceAge.NotSet && info.Age != age))
				{
					continue;
				}
				if (info.Language == voice.Language)
				{
					voice = info;
					return;
				}
				if (other == null)
				{
					other = info;
				}
			}
			if (other != null)
			{
				voice = other;
			}
		}

		/// <summary>Speaks a text and returns when it has been spoken (after what SpeakAsync queued before).</summary>
		public void Speak(string textToSpeak)
		{
			var prompt = new Prompt { Text = textToSpeak };
			lock (gate)
			{
				while (queue.Count > 0 || current != null)
				{
					Monitor.Wait(gate);
				}
				current = prompt;
			}
			Run(prompt, false);
		}

		/// <summary>Queues a text to be spoken and returns at once.</summary>
		public Prompt SpeakAsync(string textToSpeak)
		{
			var prompt = new Prompt { Text = textToSpeak, Async = true };
			lock (gate)
			{
				queue.Enqueue(prompt);
				if (worker == null)
				{
					worker = new Thread(Work) { IsBackground = true, Name = "SpeechSynthesizer" };
					worker.Start();
				}
				Monitor.PulseAll(gate);
			}
			return prompt;
		}

		/// <summary>Drops what SpeakAsync queued and stops the one being spoken; each ends with SpeakCompleted, Cancelled.</summary>
		public void SpeakAsyncCancelAll()
		{
			var dropped = new List<Prompt>();
			lock (gate)
			{
				dropped.AddRange(queue);
				queue.Clear();
				if (current != null && current.Async)
				{
					current.Cancelled = true;
					StopPlayer();
				}
				Monitor.PulseAll(gate);
			}
			foreach (Prompt p in dropped)
			{
				Raise(SpeakCompleted, new SpeakCompletedEventArgs(null, true), true);
			}
		}

		public void Pause()
		{
			lock (gate)
			{
				if (paused)
				{
					return;
				}
				paused = true;
				clock.Stop();
				if (player != null && !player.HasExited)
				{
					Kill(player.Id, SignalStop);
				}
			}
		}

		public void Resume()
		{
			lock (gate)
			{
				if (!paused)
				{
					return;
				}
				paused = false;
				if (player != null && !player.HasExited)
				{
					Kill(player.Id, SignalContinue);
				}
				if (speaking)
				{
					clock.Start();
				}
				Monitor.PulseAll(gate);
			}
		}

		void Work()
		{
			while (true)
			{
				Prompt prompt;
				lock (gate)
				{
					while (queue.Count == 0 || current != null)
					{
						Monitor.Wait(gate);
					}
					prompt = queue.Dequeue();
					current = prompt;
				}
				Run(prompt, true);
			}
		}

		/// <summary>Speaks one prompt on this thread; async prompts post their events.</summary>
		void Run(Prompt prompt, bool post)
		{
			Exception error = null;
			try
			{
				lock (gate)
				{
					while (paused && !prompt.Cancelled)
					{
						Monitor.Wait(gate);
					}
				}
				Utterance utterance = ESpeak.Synthesize(prompt.Text, voice, WordsPerMinute(), volume);
				lock (gate)
				{
					speaking = true;
					clock.Reset();
				}
				Raise(SpeakStarted, new SpeakStartedEventArgs(), post);
				string wav = Environment.GetEnvironmentVariable(WavSetting);
				if (!string.IsNullOrEmpty(wav))
				{
					ESpeak.AppendWav(wav, utterance);
				}
				else
				{
					StartPlayer(prompt.Text);
				}
				lock (gate)
				{
					if (!paused)
					{
						clock.Start();
					}
				}
				foreach (SpokenWord word in utterance.Words)
				{
					// Aloud, each word is told when the sound reaches it; into a file, at once.
					if (!WaitFor(prompt, string.IsNullOrEmpty(wav) ? word.Milliseconds : 0))
					{
						break;
					}
					Raise(SpeakProgress, new SpeakProgressEventArgs(prompt.Text.Substring(word.Position, word.Length),
						word.Position, word.Length, TimeSpan.FromMilliseconds(word.Milliseconds)), post);
				}
				WaitPlayer(prompt);
			}
			catch (Exception e)
			{
				error = e;
			}
			finally
			{
				lock (gate)
				{
					speaking = false;
					clock.Stop();
					player = null;
					current = null;
					Monitor.PulseAll(gate);
				}
			}
			Raise(SpeakCompleted, new SpeakCompletedEventArgs(error, prompt.Cancelled), post);
			if (error != null && !post)
			{
				throw error;
			}
		}

		/// <summary>Waits (not while paused) until the sound has run the given milliseconds; false when cancelled.</summary>
		bool WaitFor(Prompt prompt, int milliseconds)
		{
			lock (gate)
			{
				while (!prompt.Cancelled && (paused || clock.ElapsedMilliseconds < milliseconds))
				{
					Monitor.Wait(gate, 20);
				}
				return !prompt.Cancelled;
			}
		}

		void StartPlayer(string text)
		{
			var info = new ProcessStartInfo("espeak-ng",
				"-v " + voice.Id + " -s " + WordsPerMinute().ToString(CultureInfo.InvariantCulture)
				+ " -a " + volume.ToString(CultureInfo.InvariantCulture) + " --stdin")
			{
				UseShellExecute = false,
				RedirectStandardInput = true
			};
			Process process = Process.Start(info);
			byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
			process.StandardInput.BaseStream.Write(bytes, 0, bytes.Length);
			process.StandardInput.Close();
			lock (gate)
			{
				player = process;
				if (paused)
				{
					Kill(process.Id, SignalStop);
				}
			}
		}

		void WaitPlayer(Prompt prompt)
		{
			Process process;
			lock (gate)
			{
				process = player;
			}
			if (process == null)
			{
				return;
			}
			while (!process.WaitForExit(50))
			{
				if (prompt.Cancelled)
				{
					StopPlayer();
				}
			}
		}

		void StopPlayer()
		{
			Process process = player;
			if (process != null && !process.HasExited)
			{
				Kill(process.Id, SignalContinue);
				process.Kill();
			}
		}

		int WordsPerMinute()
		{
			// espeak-ng's normal 175 words a minute, three times faster or slower at the ends.
			return (int)Math.Round(175 * Math.Pow(3, rate / 10.0));
		}

		void Raise<T>(EventHandler<T> handler, T e, bool post) where T : EventArgs
		{
			if (handler == null)
			{
				return;
			}
			if (post && context != null)
			{
				context.Post(_ => handler(this, e), null);
			}
			else
			{
				handler(this, e);
			}
		}

		/// <summary>The voice of the user's language when espeak-ng has one, else Japanese, else the first.</summary>
		static VoiceInfo DefaultVoice()
		{
			List<VoiceInfo> voices = ESpeak.Voices();
			string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
			foreach (string wanted in new[] { language, "ja" })
			{
				foreach (VoiceInfo info in voices)
				{
					if (info.Language == wanted)
					{
						return info;
					}
				}
			}
			return voices[0];
		}
	}
}
