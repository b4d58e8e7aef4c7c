using System;

namespace Landero.CoreLibrary
{
	[種類("効果音ファイル", DocUrl = "/core/wavefile.htm")]
	public class WaveSoundFile : ILanderoClass, IDisposable
	{
		private System.Media.SoundPlayer player;

		public WaveSoundFile()
		{

		}
		public WaveSoundFile(System.Media.SoundPlayer player)
		{
			this.player = player;
		}
		public WaveSoundFile(string ファイル名)
		{
			// The file name is only stored here; a missing file is reported when playback starts.
			this.player = new System.Media.SoundPlayer(ファイル名);

		}
		public WaveSoundFile(byte[] バイナリデータ)
		{
			// The stream wraps the byte array that was passed in. It is never disposed explicitly.
			System.IO.MemoryStream stream = new System.IO.MemoryStream(バイナリデータ);
			this.player = new System.Media.SoundPlayer(stream);
		}

		[自分を]
		[動詞("再生")]
		public void 再生()
		{
			// Play returns at once. The instance made by the parameterless constructor has no
			// player, so this call throws.
			this.player.Play();
		}

		[自分を]
		[手順名("同期して", "再生")]
		public void 同期して再生()
		{
			this.player.PlaySync();
		}

		[自分を]
		[手順名("繰り返して", "再生")]
		public void 繰り返して再生()
		{
			this.player.PlayLooping();
		}

		[動詞("停止"), 自分を]
		public void 停止()
		{
			if (this.player != null)
			{
				this.player.Stop();
			}
		}

		public void Dispose()
		{
			// Playback is stopped before the player is disposed.
			this.停止();
			if (this.player != null)
			{
				this.player.Dispose();
			}
		}
	}
}
