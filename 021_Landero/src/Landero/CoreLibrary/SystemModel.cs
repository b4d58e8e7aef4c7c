using System;
using System.Text;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
	public class WinFormMessageNotifier : IMessageNotifier, IIreHostService, IMessageLogger
	{
		public bool ShowError(string メッセージ)
		{
			// Returns true only when the user presses OK.
			return (System.Windows.Forms.MessageBox.Show(メッセージ, "問題が発生しました", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.OK);
		}

		public void ShowMessage(string メッセージ, string タイトル)
		{
			System.Windows.Forms.MessageBox.Show(メッセージ, タイトル, System.Windows.Forms.MessageBoxButtons.OK);
		}

		public void ShowWarning(string メッセージ, string タイトル)
		{
			System.Windows.Forms.MessageBox.Show(メッセージ, タイトル, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
		}

		public void Write(string メッセージ)
		{
			Console.Write(メッセージ);
		}

		public void WriteLine()
		{
			Console.WriteLine();
		}
	}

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

	[説明("「利用する」文で指定した素材を利用するための種類です。")]
	[種類(DocUrl = "/core/resource.htm")]
	public class 素材リスト : ILanderoStaticClass
	{
		[手順名("画像として", "取得"), 自分から]
		public System.Drawing.Image 画像として取得([を]string 名前, IScope scope)
		{
			// Resources are looked up in the set that belongs to the calling scope.
			var data = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetData(名前);
			var image = Landero.WinControl.ImagePConverter.GetImageFromByteArray(data);
			// A null image is reported as the name missing from the resource list.
			if (image == null)
			{
				throw new LanderoException("「" + 名前 + "」という画像は素材リストにありません。");
			}
			return image;
		}

		[自分から, 手順名("アイコンとして", "取得")]
		public System.Drawing.Icon アイコンとして取得([を]string 名前, IScope scope)
		{
			var data = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetData(名前);
			var icon = Landero.WinControl.IconPConverter.GetIconFromByteArray(data);
			if (icon == null)
			{
				throw new LanderoException("「" + 名前 + "」というアイコンは素材リストにありません。");
			}
			return icon;
		}

		[手順名("文字列として", "取得"), 自分から]
		public string 文字列として取得([を]string 名前, IScope scope)
		{
			string theText = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetText(名前);
			if (theText == null)
			{
				throw new LanderoException("「" + 名前 + "」は素材リストにありません。");
			}
			return theText;
		}

		[自分から, 手順名("バイナリ配列として", "取得")]
		public byte[] バイナリ配列として取得([を]string 名前, IScope scope)
		{
			byte[] bytes = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetBytes(名前);
			if (bytes == null)
			{
				throw new LanderoException("「" + 名前 + "」は素材リストにありません。");
			}
			return bytes;
		}

		[手順名("効果音として", "取得"), 自分から]
		public WaveSoundFile 効果音として取得([を]string 名前, IScope scope)
		{
			var bytes = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope).GetBytes(名前);
			if (bytes == null)
			{
				throw new LanderoException("「" + 名前 + "」という効果音は素材リストにありません。");
			}
			return new WaveSoundFile(bytes);
		}


		[自分から]
		public void 保存([を]string 名前, [へ]string 保存先, IScope scope)
		{
			var res = scope.Host.GetSerivce<IRdrResourceService>().GetResourceFor(scope);
			var scope0 = scope as ObjectScopeBase;
			if (scope0 != null)
			{
				// Write access to the destination is demanded only when the scope is an
				// ObjectScopeBase.
				scope0.Demand(保存先, System.IO.FileAccess.Write);
			}
			res.Save(名前, 保存先);
		}
	}
}
