/*
 * Runs scripts through the Launcher that use the clipboard, the beep, a sound file, the 素材リスト and
 * printing. Each test checks the console output that the script writes. A script expected to fail
 * runs its failing line inside 例外監視, so the handler's text appears in the output in place of the
 * text after the failing line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Xunit;

namespace Landero.Tests.Lib
{
    /// <summary>
    /// Clipboard, beep, sound files, 素材リスト and printing from scripts run by the Launcher (under xvfb; no sound card or
    /// printer: sound goes to an ALSA null device, printing takes the code's own no-printer error).
    /// </summary>
    public class DeviceScriptTests
    {
        /// <summary>
        /// Lines are joined with \n and a newline is added after the last one, so the final
        /// statement is ended like the others.
        /// </summary>
        static string Script(params string[] lines) => string.Join("\n", lines) + "\n";

        [Fact]
        public void Clipboard_GivesBackWhatWasCopied()
        {
            Assert.StartsWith("こぴー\n", LauncherProcess.Run(Script(
                "クリップボードへ「こぴー」をコピーする",
                "コンソールへクリップボードの内容を表示して改行する"), timeoutSeconds: 30));
        }

        [Fact]
        public void Beep_RingsAndRejectsAFrequencyOutOfRange()
        {
            // 440 Hz is accepted and 10 Hz is rejected, so 届かない must never be printed.
            Assert.StartsWith("鳴った\n範囲外\n", LauncherProcess.Run(Script(
                "ビープ音として440を100だけ鳴らす",
                "コンソールへ「鳴った」を表示して改行する",
                "例外監視",
                "  ビープ音として10を100だけ鳴らす",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「範囲外」を表示して改行する",
                "監視終わり"), timeoutSeconds: 30));
        }

        [Fact]
        public void SoundFile_PlaysToItsEnd()
        {
            var folder = Path.Combine(Path.GetTempPath(), "landero-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // 0.1 s of silence, 8 kHz 16-bit mono.
            var wave = new MemoryStream();
            var w = new BinaryWriter(wave);
            // The RIFF size of 36 + 1600 counts everything after its own 8-byte header: 4 for
            // WAVE, 24 for the fmt chunk and 8 + 1600 for the data chunk.
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 1600); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            // The fmt fields are PCM, one channel, 8000 Hz, a byte rate of 16000 (8000 × 2 bytes)
            // and a block align of 2 for 16-bit samples.
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            // 1600 zero bytes are 8000 samples/s × 2 bytes × 0.1 s.
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(1600); w.Write(new byte[1600]);
            File.WriteAllBytes(Path.Combine(folder, "beep.wav"), wave.ToArray());
            var alsa = Path.Combine(folder, "asound.conf");
            // The default PCM and control devices go to ALSA's null device, so playback can finish
            // without a sound card.
            File.WriteAllText(alsa, "pcm.!default { type null }\nctl.!default { type null }\n");
            var script = Path.Combine(folder, "sound.rdr");
            // The script names beep.wav without a folder, and the wave file is written beside it.
            File.WriteAllText(script, Script(
                "音は、「beep.wav」を効果音として開いたもの",
                "音を同期して再生する",
                "コンソールへ「再生済み」を表示して改行する"), new UTF8Encoding(false));
            // ALSA_CONFIG_PATH is set only for this Launcher run and points it at the null-device
            // configuration.
            Assert.StartsWith("再生済み\n", LauncherProcess.RunFile(script, new Dictionary<string, string> { { "ALSA_CONFIG_PATH", alsa } }, timeoutSeconds: 30));
        }

        [Fact]
        public void ResourceList_NameNotAddedIsAnError()
        {
            // Nothing has been added to the 素材リスト, so asking it for a.txt throws.
            Assert.StartsWith("素材なし\n", LauncherProcess.Run(Script(
                "例外監視",
                "  Xは、素材リストから「a.txt」を文字列として取得したもの",
                "  コンソールへ「届かない」を表示して改行する",
                "発生した場合",
                "  コンソールへ「素材なし」を表示して改行する",
                "監視終わり"), timeoutSeconds: 30));
        }

        [Fact]
        public void Printing_WithoutAPrinterIsAnError()
        {
            // abc is printed before the print attempt, which shows that the text was set before
            // printing failed.
            Assert.StartsWith("abc\nプリンタなし\n", LauncherProcess.Run(Script(
                "書式付きテキストをT1として作る",
                "T1の内容を「abc」とする",
                "コンソールへT1の内容を表示して改行する",
                "例外監視",
                "  T1を印刷する",
                "  コンソールへ「印刷済み」を表示して改行する",
                "発生した場合",
                "  コンソールへ「プリンタなし」を表示して改行する",
                "監視終わり"), timeoutSeconds: 30));
        }
    }
}
