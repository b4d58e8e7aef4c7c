/*
 * Lets the caller pick a file to open, a file to save, a folder, a colour or a font in one call:
 * each method asks the host's static-object service for the matching screen, shows it and returns
 * its result. SetHost must be called first, because every method reaches the service through the
 * stored host. On cancel the methods return null, except the colour method, which returns
 * Color.Empty because Color is a value type.
 */
using Landero.CoreLibrary;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	[種類, メインスレッド]
	public class 基本ダイアログ : ILanderoGlobalClass, ISetHost
	{
		public 基本ダイアログ() { }

		[手順名("開くファイルを", "選択")]
		public ファイル情報 開くファイルを選択()
		{
			開く画面 screen = this.host.GetSerivce<IStaticPObjectService>().GetStaticObject<開く画面>();
			if (screen.表示())
				return screen.結果;
			else
				return null;
		}

		[手順名("保存するファイルを", "選択")]
		public ファイル情報 保存するファイルを選択()
		{
			保存画面 screen = this.host.GetSerivce<IStaticPObjectService>().GetStaticObject<保存画面>();
			if (screen.表示())
				return screen.結果;
			else
				return null;
		}

		[手順名("フォルダを", "選択")]
		public フォルダ情報 フォルダを選択()
		{
			フォルダ選択画面 screen = this.host.GetSerivce<IStaticPObjectService>().GetStaticObject<フォルダ選択画面>();
			if (screen.表示())
				return screen.結果;
			else
				return null;
		}

		[手順名("色を", "選択")]
		public Color 色を選択()
		{
			色選択画面 screen = this.host.GetSerivce<IStaticPObjectService>().GetStaticObject<色選択画面>();
			if (screen.表示())
				return screen.結果;
			else
				return Color.Empty;
		}

		[手順名("フォントを", "選択")]
		public Font フォントを選択()
		{
			フォント選択画面 screen = this.host.GetSerivce<IStaticPObjectService>().GetStaticObject<フォント選択画面>();
			if (screen.表示())
				return screen.結果;
			else
				return null;
		}

		private IreHost host;
		public void SetHost(IreHost host)
		{
			this.host = host;
		}
	}
}
