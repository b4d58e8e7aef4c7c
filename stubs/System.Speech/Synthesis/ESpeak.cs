// Part of the System.Speech stand-in (System.Speech is not in Mono): the link to Debian's
// espeak-ng library (libespeak-ng1), which makes the sound and tells where each word starts.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Speech.Synthesis
{
	/// <summary>One word of an utterance: its place in the text (UTF-16 index) and in the sound.</summary>
	internal struct SpokenWord
	{
		internal int Position;
		internal int Length;
		internal int Milliseconds;
	}

	/// <summary>The sound of a text (16-bit mono PCM) and its words.</summary>
	internal class Utterance
	{
		internal byte[] Samples;
		internal int SampleRate;
		internal List<SpokenWord> Words = new List<SpokenWord>();
	}

	/// <summary>
	/// espeak-ng in its synchronous mode: espeak_Synth returns once the whole text is made, having
	/// handed the sound and the word events to the callback. The library is one per process.
	/// </summary>
	internal static class ESpeak
	{
		const string Library = "libespeak-ng.so.1";
		const int AudioOutputSynchronous = 2;
		const int PositionCharacter = 1;
		const uint CharsUtf8 = 1;
		const int EventListTerminated = 0;
		const int EventWord = 1;
		const int ParameterRate = 1;
		const int ParameterVolume = 2;

		[StructLayout(LayoutKind.Sequential)]
		struct EspeakEvent
		{
			internal int Type;
			internal uint UniqueIdentifier;
			internal int TextPosition;
			internal int Length;
			internal int AudioPosition;
			internal int Sample;
			internal IntPtr UserData;
			internal int Id0;
			internal int Id1;
		}

		[StructLayout(LayoutKind.Sequential)]
		struct EspeakVoice
		{
			internal IntPtr Name;
			internal IntPtr Languages;
			internal IntPtr Identifier;
			internal byte Gender;
			internal byte Age;
			internal byte Variant;
			internal byte Xx1;
			internal int Score;
			internal IntPtr Spare;
		}

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate int SynthCallback(IntPtr wav, int sampleCount, IntPtr events);

		[DllImport(Library)]
		static extern int espeak_Initialize(int output, int bufferLength, IntPtr path, int options);

		[DllImport(Library)]
		static extern void espeak_SetSynthCallback(SynthCallback callback);

		[DllImport(Library)]
		static extern int espeak_SetVoiceByName(byte[] name);

		[DllImport(Library)]
		static extern int espeak_SetParameter(int parameter, int value, int relative);

		[DllImport(Library)]
		static extern int espeak_Synth(byte[] text, UIntPtr size, uint position, int positionType,
			uint endPosition, uint flags, IntPtr uniqueIdentifier, IntPtr userData);

		[DllImport(Library)]
		static extern IntPtr espeak_ListVoices(IntPtr voiceSpec);

		static readonly object sync = new object();
		static SynthCallback callback;
		static int sampleRate;
		static MemoryStream sound;
		static List<EspeakEvent> events;

		static void Initialize()
		{
			if (callback != null)
			{
				return;
			}
			sampleRate = espeak_Initialize(AudioOutputSynchronous, 0, IntPtr.Zero, 0);
			if (sampleRate <= 0)
			{
				throw new InvalidOperationException("espeak-ng could not start.");
			}
			callback = OnSynth;
			espeak_SetSynthCallback(callback);
		}

		static int OnSynth(IntPtr wav, int sampleCount, IntPtr list)
		{
			if (wav != IntPtr.Zero && sampleCount > 0)
			{
				var bytes = new byte[sampleCount * 2];
				Marshal.Copy(wav, bytes, 0, bytes.Length);
				sound.Write(bytes, 0, bytes.Length);
			}
			int size = Marshal.SizeOf(typeof(EspeakEvent));
			for (IntPtr p = list; p != IntPtr.Zero; p = IntPtr.Add(p, size))
			{
				var e = (EspeakEvent)Marshal.PtrToStructure(p, typeof(EspeakEvent));
				if (e.Type == EventListTerminated)
				{
					break;
				}
				events.Add(e);
			}
			return 0;
		}

		/// <summary>Makes the sound of a text with a voice, words per minute and volume (100 normal).</summary>
		internal static Utterance Synthesize(string text, VoiceInfo voice, int wordsPerMinute, int volume)
		{
			lock (sync)
			{
				Initialize();
				if (espeak_SetVoiceByName(Utf8(voice.Id)) != 0)
				{
					throw new InvalidOperationException("espeak-ng has no voice " + voice.Name + ".");
				}
				espeak_SetParameter(ParameterRate, wordsPerMinute, 0);
				espeak_SetParameter(ParameterVolume, volume, 0);
				sound = new MemoryStream();
				events = new List<EspeakEvent>();
				byte[] bytes = Utf8(text);
				espeak_Synth(bytes, (UIntPtr)bytes.Length, 0, PositionCharacter, 0, CharsUtf8, IntPtr.Zero, IntPtr.Zero);

				// espeak-ng counts characters (code points) from 1; the text is indexed in UTF-16.
				var index = new List<int>();
				for (int i = 0; i < text.Length; i++)
				{
					index.Add(i);
					if (char.IsHighSurrogate(text[i]) && i + 1 < text.Length)
					{
						i++;
					}
				}
				index.Add(text.Length);
				var utterance = new Utterance { Samples = sound.ToArray(), SampleRate = sampleRate };
				foreach (EspeakEvent e in events)
				{
					if (e.Type != EventWord)
					{
						continue;
					}
					int start = Math.Min(Math.Max(e.TextPosition - 1, 0), index.Count - 1);
					int end = Math.Min(start + Math.Max(e.Length, 0), index.Count - 1);
					// A word espeak-ng reads in parts (kanji) comes once per part: told once.
					int last = utterance.Words.Count - 1;
					if (last >= 0 && utterance.Words[last].Position == index[start])
					{
						continue;
					}
					utterance.Words.Add(new SpokenWord
					{
						Position = index[start],
						Length = index[end] - index[start],
						Milliseconds = e.AudioPosition
					});
				}
				sound = null;
				events = null;
				return utterance;
			}
		}

		/// <summary>The voices espeak-ng has, in its order.</summary>
		internal static List<VoiceInfo> Voices()
		{
			lock (sync)
			{
				Initialize();
				var voices = new List<VoiceInfo>();
				IntPtr list = espeak_ListVoices(IntPtr.Zero);
				for (int i = 0; list != IntPtr.Zero; i++)
				{
					IntPtr p = Marshal.ReadIntPtr(list, i * IntPtr.Size);
					if (p == IntPtr.Zero)
					{
						break;
					}
					var v = (EspeakVoice)Marshal.PtrToStructure(p, typeof(EspeakVoice));
					// languages: a priority byte, then the first language name ending in a zero byte.
					string language = ReadUtf8(IntPtr.Add(v.Languages, 1));
					VoiceGender gender = v.Gender == 1 ? VoiceGender.Male : v.Gender == 2 ? VoiceGender.Female : VoiceGender.NotSet;
					VoiceAge age = v.Age == 0 ? VoiceAge.NotSet : v.Age < 13 ? VoiceAge.Child
						: v.Age < 20 ? VoiceAge.Teen : v.Age < 60 ? VoiceAge.Adult : VoiceAge.Senior;
					voices.Add(new VoiceInfo(ReadUtf8(v.Name), ReadUtf8(v.Identifier), language, gender, age));
				}
				return voices;
			}
		}

		/// <summary>The sound as a WAV file's bytes.</summary>
		internal static byte[] Wav(Utterance utterance)
		{
			var stream = new MemoryStream();
			var w = new BinaryWriter(stream);
			w.Write(Encoding.ASCII.GetBytes("RIFF"));
			w.Write(36 + utterance.Samples.Length);
			w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
			w.Write(16);
			w.Write((short)1);
			w.Write((short)1);
			w.Write(utterance.SampleRate);
			w.Write(utterance.SampleRate * 2);
			w.Write((short)2);
			w.Write((short)16);
			w.Write(Encoding.ASCII.GetBytes("data"));
			w.Write(utterance.Samples.Length);
			w.Write(utterance.Samples);
			w.Flush();
			return stream.ToArray();
		}

		/// <summary>The WAV file this process has begun; a file of another run is begun anew.</summary>
		static string wavFile;

		/// <summary>
		/// Adds the sound to the end of the WAV file, as a sound device plays utterances one after
		/// another; the header's sizes are set to cover all of it.
		/// </summary>
		internal static void AppendWav(string path, Utterance utterance)
		{
			lock (sync)
			{
				if (wavFile != path)
				{
					File.WriteAllBytes(path, Wav(utterance));
					wavFile = path;
					return;
				}
				using (var file = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
				{
					var w = new BinaryWriter(file);
					file.Seek(0, SeekOrigin.End);
					w.Write(utterance.Samples);
					int data = (int)file.Length - 44;
					file.Seek(4, SeekOrigin.Begin);
					w.Write(36 + data);
					file.Seek(40, SeekOrigin.Begin);
					w.Write(data);
					w.Flush();
				}
			}
		}

		static byte[] Utf8(string s)
		{
			return Encoding.UTF8.GetBytes(s + "\0");
		}

		static string ReadUtf8(IntPtr p)
		{
			if (p == IntPtr.Zero)
			{
				return string.Empty;
			}
			var bytes = new List<byte>();
			for (int i = 0; ; i++)
			{
				byte b = Marshal.ReadByte(p, i);
				if (b == 0)
				{
					break;
				}
				bytes.Add(b);
			}
			return Encoding.UTF8.GetString(bytes.ToArray());
		}
	}
}
