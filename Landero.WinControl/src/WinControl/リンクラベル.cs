#pragma warning disable 618
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System;
using Landero;
using System.Diagnostics;

namespace Landero.WinControl
{
	/// <summary>
	/// リンクラベルのための部品です。
	/// </summary>
	[説明("ウェブページのリンクのようなラベルを作るための部品です。")]
	[種類(DocUrl="/wincontrol/linkedlabel.htm")]
	[DefaultEvent("リンクがクリックされた")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof (LinkLabel))]
	public class リンクラベル : LinkLabel, ILanderoClass
	{
		private string _アドレス;

		/// <summary>
		/// リンクラベルの既定のインスタンスを初期化する。
		/// </summary>
		public リンクラベル()
		{
		}

		/// <summary>
		/// クリックしたときに、
		/// イベントが処理されなければ開くアドレスです。
		/// </summary>
		[説明("リンクをクリックしたときに表示するインターネットアドレス")]
		[Category("Data")]
		public string アドレス
		{ 
			get{return this._アドレス;}
			set{this._アドレス= value;}
		}

		/// <summary>
		/// リンクを移動済みとして表示するかどうかを示す値を取得または設定します。
		/// </summary>
		[説明("移動済みのリンクの場合に表す色")]
		[Category("Appearance")]
		public bool 移動済みリンク色
		{ 
			get{return LinkVisited;}
			set{LinkVisited = value;}
		}

		/// <summary>
		/// リンク内の現在リンク・テキスト色を取得または設定します。
		/// </summary>
		[説明("リンクを表す色")]
		[Category("Appearance")]
		public Color リンク色
		{
			get{return LinkColor;}
			set{LinkColor = value;}
		}

		/// <summary>
		/// すでに表示したリンクのテキスト色を取得または設定します。
		/// </summary>
		[説明("すでに表示したリンクを表す色")]
		[Category("Appearance")]
		public Color 表示済みリンク色
		{
			get{return VisitedLinkColor;}
			set{VisitedLinkColor = value;}
		}

		/// <summary>
		/// リンクの無効な状態の色を取得または設定します。
		/// </summary>
		[説明("無効なリンクを表す色")]
		[Category("Appearance")]
		public Color 無効リンク色
		{
			get{return DisabledLinkColor;}
			set{DisabledLinkColor = value;}
		}

		/// <summary>
		/// アクセラレータ キーの解釈を許可するかどうかを取得または設定する値を入手する。
		/// </summary>
		[説明("アクセスキーを解釈するかどうか")]
		[Category("Action")]
		public bool アクセスキー
		{
			get{return UseMnemonic;}
			set{UseMnemonic = value;}
		}

		/// <summary>
		/// 文字の表示位置を獲得します。
		/// 下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上
		/// </summary>
		[説明("文字の表示位置\r\n\t\t下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上")]
		[Category("Layout")]
		public ContentAlignment 文字配置
		{
			get{return TextAlign;}
			set{TextAlign = value;}
		}

		/// <summary>
		/// リンクがクリックされたときに発生します。
		/// </summary>
		[説明("リンクがクリックされた時された時")]
		public event EventHandler リンクがクリックされた;

		/// <summary>
		/// With a subscriber the click is only forwarded; with none, the link is marked visited and
		/// opened through the shell.
		/// </summary>
		protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
		{
			base.OnLinkClicked (e);
			if( リンクがクリックされた != null)
				リンクがクリックされた(this, e);
			else
			{
				LinkVisited = true;
				// The address is opened when set; a null or empty address falls back to opening the label's
				// own text.
				if( !string.IsNullOrEmpty(_アドレス))
					Process.Start(_アドレス);
				else
					Process.Start(Text);
			}
		}
	}
}
#pragma warning restore 618
