/*
 * Runs small scripts through the Launcher and checks the media and MIDI calls they make.
 * Environment variables point the winmm library at a log file and a reply file. Each test writes
 * its script into a folder of its own, then compares the console output and the logged calls with
 * what the script asked for. Some tests assert on order: which call comes first, or which comes
 * last when the run ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Landero.Tests.Multimedia
{
    /// <summary>
    /// メディア制御 and メロディ of Landero.Multimedia, run from scripts by the Launcher over the winmm stand-in,
    /// which records each call in LANDERO_WINMM_LOG and answers MCI commands from LANDERO_WINMM_MCI.
    /// </summary>
    public class MultimediaTests
    {
        /// <summary>
        /// Each xUnit instance gets its own folder, so the script, log and reply files of one test
        /// never mix with another's.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));

        public MultimediaTests()
        {
            Directory.CreateDirectory(folder);
        }

        string Run(string script, IDictionary<string, string> environment)
        {
            string path = Path.Combine(folder, "script.rdr");
            File.WriteAllText(path, script);
            // No timeout is given, so RunFile's default applies.
            return LauncherProcess.RunFile(path, environment);
        }

        [Fact]
        public void Mci_CommandReachesTheDeviceAndItsReplyComesBack()
        {
            string log = Path.Combine(folder, "winmm.log");
            string replies = Path.Combine(folder, "mci.txt");
            // Each reply line is the MCI command, a tab, then the answer the device gives for it.
            File.WriteAllText(replies, "status rec mode\tstopped\n");

            string output = Run("メディア制御へ「open new type waveaudio alias rec」を命令する\n" +
                "状態は、メディア制御から「status rec mode」を取得\nコンソールへ状態を表示して改行する\n",
                new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log, ["LANDERO_WINMM_MCI"] = replies });

            // StartsWith, because other lines may follow the script's own output.
            Assert.StartsWith("stopped", output);
            string[] calls = File.ReadAllLines(log);
            // The log keeps call order: the open is logged first and the status query second.
            // EndsWith ignores whatever each log line has before the function name.
            Assert.EndsWith("mciSendString open new type waveaudio alias rec", calls[0]);
            Assert.EndsWith("mciSendString status rec mode", calls[1]);
        }

        [Fact]
        public void Mci_CommandTheDeviceRefusesIsAnError()
        {
            string replies = Path.Combine(folder, "mci.txt");
            // "!263": the command fails with MCI error 263 (device not open).
            File.WriteAllText(replies, "open bad\t!263\n");

            // The refused command must raise an error into the 発生した場合 block, skipping the console
            // line that follows it inside the guarded part.
            string output = Run("例外監視\n  メディア制御へ「open bad」を命令する\n  コンソールへ「通った」を表示して改行する\n" +
                "発生した場合\n  コンソールへ「失敗」を表示して改行する\n監視終わり\n",
                new Dictionary<string, string> { ["LANDERO_WINMM_MCI"] = replies });

            Assert.Contains("失敗", output);
            Assert.DoesNotContain("通った", output);
        }

        // What a run leaves open is disposed when it ends: the global メロディ played without 停止 and a made MIDI入力ポート.
        [Theory]
        [InlineData("メロディという「」を演奏する\n", "midiOutClose")]
        [InlineData("MIDI入力ポートをMとして作る\nMを0で開く\n", "midiInClose")]
        public void Midi_LeftOpenIsClosedWhenTheRunEnds(string script, string close)
        {
            string log = Path.Combine(folder, "winmm.log");

            Run(script, new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log, ["LANDERO_WINMM_MIDIIN"] = Path.Combine(folder, "midiin.txt") });

            // The close must be the last logged call, so it happens after every call the script
            // itself made.
            Assert.EndsWith(close, File.ReadAllLines(log).Last());
        }

        [Fact]
        public void Player_PlaysTheFileItIsGivenWithNoneOpen()
        {
            string log = Path.Combine(folder, "winmm.log");
            string sound = Path.Combine(folder, "音.wav");
            // A 44-byte file of zeros with a Japanese name, so the path passes through script text
            // and the MCI command intact.
            File.WriteAllBytes(sound, new byte[44]);

            string output = Run("プレーヤを再生機として作る\n再生機：「" + sound + "」を再生する\nコンソールへ再生機のファイル名を表示して改行する\n",
                new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log });

            // ファイル名 gives back the full path passed to 再生する.
            Assert.StartsWith(sound, output);
            Assert.Contains(File.ReadAllLines(log), line => line.Contains("mciSendString play landero"));
        }

        // A player of a wav file sends the device the MCI command its property or procedure stands for (alias shown as P).
        [Theory]
        [InlineData("コンソールへ再生機の再生時間を表示して改行する\n", "status P length")]
        [InlineData("再生機の現在時刻は「01:30」\n", "play P from 90000")]
        [InlineData("再生機：リピート再生する\n再生機：停止する\n", "stop P")]
        public void Player_SendsTheCommandOfWhatTheScriptAsks(string lines, string command)
        {
            // 「01:30」 is 1 minute 30 seconds, which is 90 s or 90000 ms, giving the "play P from
            // 90000" case.
            string log = Path.Combine(folder, "winmm.log");
            string sound = Path.Combine(folder, "音.wav");
            File.WriteAllBytes(sound, new byte[44]);

            Run("プレーヤを再生機として作る\n再生機：「" + sound + "」を開く\n" + lines, new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log });

            // The alias is numbered per player, so it is normalised first. For example,
            // "mciSendString stop landero-3" and "mciSendString stop landero3" both become
            // "mciSendString stop P".
            Assert.Contains(File.ReadAllLines(log), line => Regex.Replace(line, @"landero-?\d+", "P").EndsWith("mciSendString " + command));
        }

        [Fact(Skip = "the MML note names and command letters are lost strings of Resources.Text.StringTable: no score can be written")]
        public void Melody_PlaysItsNotesInOrder()
        {
            string log = Path.Combine(folder, "winmm.log");

            Run("メロディという「CDE」を演奏する\n", new Dictionary<string, string> { ["LANDERO_WINMM_LOG"] = log });

            // The first note's MIDI message may appear anywhere in the log, so the whole file text
            // is searched.
            Assert.Contains("midiOutShortMsg 90 3C", File.ReadAllText(log));
        }
    }
}
