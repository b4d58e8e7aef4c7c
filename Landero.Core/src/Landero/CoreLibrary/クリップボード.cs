using System.Windows.Forms;
using System.Drawing;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 文字列を中心とした、クリップボードの利用を行います。
	/// </summary>
	[メインスレッド]
	[種類(DocUrl="html/core/clipboard.htm")]
	public class クリップボード :
		ILanderoStaticClass
	{
		/// <summary>
		/// 設定された文字列を、クリップボードにコピーします。
		/// </summary>
		/// <param name="内容">対象となる文字列を設定します。</param>
		[自分("へ")]
		public void コピー([を]string 内容)
		{
			Clipboard.SetText(内容);
		}

		/// <summary>
		/// 設定された画像を、クリップボードにコピーします。
		/// </summary>
		/// <param name="画像">対象となる画像を設定します。</param>
		[自分("へ")]
		public void コピー([を]Image 画像)
		{
			// A null image is rejected here with the runtime's own exception, so scripts get a
			// language-level error instead of a framework argument exception.
			if (画像 == null)
				throw new LanderoException("無を指定することはできません");
			Clipboard.SetImage(画像);
		}

		/// <summary>
		/// クリップボードを消去します。
		/// </summary>
		[自分("を")]
		[動詞("すべて消す","クリア")]
		public void クリア()
		{
			Clipboard.Clear();
		}

		/// <summary>
		/// クリップボードに記憶されている文字列を取得します。
		/// </summary>
		public string 内容
		{
			get
			{
				// Returns whatever Windows Forms gives back when the clipboard holds no text; this
				// getter adds no fallback of its own.
				return Clipboard.GetText();
			}
		}

		/// <summary>
		/// クリップボードに記憶されている画像を取得します。
		/// </summary>
		public Image 画像
		{
			get
			{
				return Clipboard.GetImage();
			}
		}
	}
}
