// Stand-in for System.Speech.Synthesis.VoiceInfo and InstalledVoice (not in Mono). Written from
// the callers, 015 話者 and 音声合成: a voice of espeak-ng.
using System.Globalization;

namespace System.Speech.Synthesis
{
	public class VoiceInfo
	{
		internal VoiceInfo(string name, string id, string language, VoiceGender gender, VoiceAge age)
		{
			Name = name;
			Id = id;
			Language = language;
			Gender = gender;
			Age = age;
		}

		public string Name { get; private set; }

		public VoiceGender Gender { get; private set; }

		public VoiceAge Age { get; private set; }

		/// <summary>The culture of the voice's language; the invariant culture for a language .NET does not know.</summary>
		public CultureInfo Culture
		{
			get
			{
				try
				{
					return CultureInfo.GetCultureInfo(Language);
				}
				catch (CultureNotFoundException)
				{
					return CultureInfo.InvariantCulture;
				}
			}
		}

		/// <summary>espeak-ng's identifier of the voice (its file).</summary>
		internal string Id { get; private set; }

		/// <summary>espeak-ng's language code, such as "ja" or "en-us".</summary>
		internal string Language { get; private set; }
	}

	public class InstalledVoice
	{
		internal InstalledVoice(VoiceInfo info)
		{
			VoiceInfo = info;
		}

		public VoiceInfo VoiceInfo { get; private set; }
	}
}
