using System;
using System.IO;
using System.Media;
using System.IO.Ports;
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// This class is one of GLOBAL-CLASSs of Landero's Core-Library , providing the feature of playing sound.
	/// </summary>
	[種類("効果音", DocUrl = "/core/wave.htm")]
	public class WaveSoundPlayer : ILanderoGlobalClass, IDisposable
	{
		/// <summary>
		/// Each play call replaces this field, so only the most recent player is held; Stop and
		/// Dispose reach that one and no earlier one.
		/// </summary>
		private System.Media.SoundPlayer player;

		/// <summary>
		/// Opens the WaveSoundFile object from the specified file.
		/// </summary>
		/// <param name="ファイル名">The file name of the wave sound file.</param>
		/// <returns>A WaveSoundFile object that you want to open.</returns>
		[手順名("効果音として", "開く")]
		public WaveSoundFile 効果音として開く([を] string ファイル名)
		{
			// Only the opening path checks for the file here; the play methods leave a missing
			// file to SoundPlayer.
			if (!File.Exists(ファイル名))
			{
				throw new LanderoException(ファイル名 + "というファイルが見つかりません。");
			}
			return new WaveSoundFile(ファイル名);
		}

		/// <summary>
		/// Plays the specified Wave source sound asynchronously.
		/// </summary>
		/// <param name="ファイル名">The wave sound file name.</param>
		[動詞("再生")]
		public void 再生([を] string ファイル名)
		{
			// Play returns at once and sound continues in the background, so the player must stay
			// referenced for Stop to reach it.
			player = new System.Media.SoundPlayer(ファイル名);
			player.Play();
		}

		/// <summary>
		/// Loads and plays the specified Wave source sound synchronously.
		/// </summary>
		/// <param name="ファイル名">The wave file name.</param>
		[手順名("同期して", "再生")]
		public void 同期して再生([を] string ファイル名)
		{
			player = new System.Media.SoundPlayer(ファイル名);
			// PlaySync blocks the calling script thread until the whole file has played.
			player.PlaySync();
		}

		/// <summary>
		/// Plays the wave sound in the specified file repeatedly.
		/// </summary>
		/// <param name="ファイル名">The wave file name.</param>
		[手順名("繰り返して", "再生")]
		public void 繰り返して再生([を] string ファイル名)
		{
			player = new System.Media.SoundPlayer(ファイル名);
			// Looping runs until Stop or Dispose is called on this same player.
			player.PlayLooping();
		}

		/// <summary>
		/// Stops the audio stream that is playing.
		/// </summary>
		[動詞("停止"), 自分を]
		public void 停止()
		{
			if (player != null)
			{
				player.Stop();
			}
		}

		/// <summary>
		/// Plays the specified Windows system beep sound.
		/// </summary>
		[手順名("ビープ音を", "鳴らす"), 自分で]
		public void ビープ音を鳴らす()
		{
			System.Media.SystemSounds.Beep.Play();
		}

		/// <summary>
		/// Plays the specified Windows system warning beep sound.
		/// </summary>
		[自分で, 手順名("警告音を", "鳴らす")]
		public void 警告音を鳴らす()
		{
			System.Media.SystemSounds.Exclamation.Play();
		}

		/// <summary>
		/// Plays the specified Windows system information beep sound.
		/// </summary>
		[自分で, 手順名("情報音を", "鳴らす")]
		public void 情報音を鳴らす()
		{
			System.Media.SystemSounds.Asterisk.Play();
		}

		/// <summary>
		/// Plays the specified Windows system question beep sound.
		/// </summary>
		[手順名("問い合わせ音を", "鳴らす"), 自分で]
		public void 問い合わせ音を鳴らす()
		{
			System.Media.SystemSounds.Question.Play();
		}

		/// <summary>
		/// Plays the specified Windows system error beep sound.
		/// </summary>
		[自分で, 手順名("エラー音を", "鳴らす")]
		public void エラー音を鳴らす()
		{
			System.Media.SystemSounds.Hand.Play();
		}

		/// <summary>
		/// Frees the resources used by this object.
		/// </summary>
		public void Dispose()
		{
			if (player != null)
			{
				// Stop comes before Dispose so a looping sound does not keep playing.
				player.Stop();
				player.Dispose();
			}
		}
	}
}
