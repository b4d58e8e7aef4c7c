
/*
 * Lists the installed synthesizer voices by name, using a private synthesizer that is also exposed
 * for direct use. The names suit the speaker's voice-name setter.
 */
namespace Landero.Speech
{
    public class 音声合成 : ILanderoStaticClass, ILanderoClass
    {
        public string[] 話者一覧
        {
            get
            {
                // The array is sized from the count and filled in enumeration order.
                var voices = speech.GetInstalledVoices();
                var result = new string[voices.Count];
                var i = 0;
                foreach (var voice in voices)
                {
                    result[i] = voice.VoiceInfo.Name;
                    i++;
                }
                return result;
            }
        }
        public System.Speech.Synthesis.SpeechSynthesizer 元実体
        {
            get
            {
                return speech;
            }
        }
        System.Speech.Synthesis.SpeechSynthesizer speech = new System.Speech.Synthesis.SpeechSynthesizer();
        public 音声合成()
        {

        }
    }
}
