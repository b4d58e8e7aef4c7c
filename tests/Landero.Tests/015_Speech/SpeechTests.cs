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

        [Fact(Skip = "waits on Core: 「声は話者」 makes no object (requests-core-parse)")]
        public void Speaker_SpeaksASentenceIntoTheWaveFileWithItsEvents()
        {
            string wav = Path.Combine(folder, "声.wav");

            string output = Run("声は話者\n声が「こんにちは、今日はいい天気ですね。」を話す\nコンソールへ「済」を表示して改行する\n\n" +
                "声が話し始めた時の手順\n  コンソールへ「始」を表示して改行する\n終わり\n" +
                "声が話し終わった時の手順\n  コンソールへ「終」を表示して改行する\n終わり\n",
                new Dictionary<string, string> { ["LANDERO_SPEECH_WAV"] = wav });

            Assert.Contains("始\n終\n済", output);
            byte[] sound = File.ReadAllBytes(wav);
            Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(sound, 0, 4));
            Assert.True(sound.Length > 10000);
        }
    }
}
