using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Landero.Tests.Speech
{
    /// <summary>
    /// 話者, 音声合成 and 音声認識 of Landero.Speech, run from scripts by the Launcher over the System.Speech
    /// stand-in (espeak-ng; LANDERO_SPEECH_WAV names the WAV file the speech goes to).
    /// </summary>
    public class SpeechTests
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public SpeechTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script, IDictionary<string, string> environment = null)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            return LauncherProcess.RunFile(path, environment);
        }

        [Fact]
        public void Voices_AreTheInstalledOnes()
        {
            string output = Run("コンソールへ音声合成の話者一覧を表示して改行する\n");

            Assert.Contains("Japanese", output);
            Assert.Contains("English", output);
        }

        [Fact]
        public void Speaker_SpeaksEachSentenceIntoTheWaveFileAfterTheOneBefore()
        {
            string wav = Path.Combine(folder, "声.wav");
            var environment = new Dictionary<string, string> { ["LANDERO_SPEECH_WAV"] = wav };
            const string sentence = "声が「こんにちは」を話す\n";

            Run("話者を声として作る\n" + sentence, environment);
            byte[] once = File.ReadAllBytes(wav);
            // A later run begins the file anew; its two sentences follow each other in it.
            string output = Run("話者を声として作る\n" + sentence + sentence + "コンソールへ「済」を表示して改行する\n", environment);

            Assert.Contains("済", output);
            byte[] twice = File.ReadAllBytes(wav);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(twice, 0, 4));
            Assert.Equal("WAVE", System.Text.Encoding.ASCII.GetString(twice, 8, 4));
            // About a second of 22 kHz 16-bit sound, not only a header; the header covers both sentences.
            Assert.True(once.Length > 22050);
            Assert.InRange(twice.Length - 44, 1.9 * (once.Length - 44), 2.1 * (once.Length - 44));
            Assert.Equal(twice.Length - 8, BitConverter.ToInt32(twice, 4));
            Assert.Equal(twice.Length - 44, BitConverter.ToInt32(twice, 40));
        }

        [Fact]
        public void Recognition_StartsAndStopsWithNothingHeard()
        {
            // No microphone here: the stand-in hears nothing, so 認識した never comes; 初期化する must
            // still return (it waits for the engine's thread).
            string output = Run("音声認識を耳として作る\n耳を初期化する\n耳を開始する\n耳を終了する\nコンソールへ「済」を表示して改行する\n\n" +
                "耳が認識した時の手順\n  コンソールへ「聞いた」を表示して改行する\n終わり\n");

            Assert.Contains("済", output);
            Assert.DoesNotContain("聞いた", output);
        }

        [Fact]
        public void Recognition_ASecondRecogniserStartsAfterTheFirstWasInitialised()
        {
            string output = Run("音声認識を耳1として作る\n耳1を初期化する\n音声認識を耳2として作る\n耳2を開始する\n耳2を終了する\n" +
                "コンソールへ「済」を表示して改行する\n");

            Assert.StartsWith("済", output);
        }

        [Fact]
        public void Speaker_RaisesStartedAndFinished()
        {
            string output = Run("話者を声として作る\n声が「こんにちは」を話す\nコンソールへ「済」を表示して改行する\n\n" +
                "声が話し始めた時の手順\n  コンソールへ「始」を表示して改行する\n終わり\n" +
                "声が話し終わった時の手順\n  コンソールへ「終」を表示して改行する\n終わり\n",
                new Dictionary<string, string> { ["LANDERO_SPEECH_WAV"] = Path.Combine(folder, "声.wav") });

            Assert.Contains("始\n終\n済", output);
        }
    }
}
