/*
 * Wraps a rich-text editing control with localized properties and verbs, a built-in context menu,
 * and file and print helpers. The nested menu class attaches itself as the control's context menu
 * when the control is constructed, refreshes which items are enabled each time the menu opens, and
 * routes edit commands to the control and the clipboard. Loading and saving choose RTF or plain
 * text by comparing the file extension with a resource string, and both save methods first ask the
 * host's security service for write permission. Printing reuses one lazily created PrintDocument
 * whose handlers are rewired before each job; the begin-print handler resets a character index,
 * and each page handler advances it until the whole text is printed. The font-style properties
 * combine one flag with the selection's current style, falling back to the control's font when the
 * selection has no single font.
 */
#pragma warning disable 618
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing;
using System;
using brirevo.Controls;
using System.IO;
using Landero;
using System.ComponentModel;

namespace Landero.WinControl
{
	/// <summary>
	/// 書式付きテキストのための部品です。
	/// </summary>
	[説明("書式付きテキストを作るための部品です。")]
	[種類( typeof(テキストベース), DocUrl="/wincontrol/richtextbox.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof (RichTextBox))]
	public class 書式付きテキスト : RichTextBoxEx, ILanderoClass
	{
		/// <summary>
		/// Builds the edit menu for one rich text box and holds the handlers that act on it; the
		/// box reference passed in is the only target of every command.
		/// </summary>
		private class RMenu
		{
			/// <summary>
			/// All items are created first, then added in display order, then given their text and
			/// handlers; the final step replaces whatever ContextMenuStrip the box had before.
			/// </summary>
			public RMenu(RichTextBox rtb)
			{
				_RichTextBox = rtb;
				cm = new ContextMenuStrip();
				mnUndo = new ToolStripMenuItem();
				mnRedo = new ToolStripMenuItem();
				mnSplitter = new ToolStripSeparator();
				mnCut = new ToolStripMenuItem();
				mnCopy = new ToolStripMenuItem();
				mnPaste = new ToolStripMenuItem();
				mnDelete = new ToolStripMenuItem();
				mnSplitter2 = new ToolStripSeparator();
				mnAll = new ToolStripMenuItem();
				// Separators split the menu into undo/redo, clipboard editing and select-all
				// groups.
				cm.Items.AddRange(new ToolStripItem[] { mnUndo, mnRedo, mnSplitter, mnCut, mnCopy, mnPaste, mnDelete, mnSplitter2, mnAll });
				cm.Name = LanderoResources.ContextMenu;
				// Opening is a CancelEventHandler, so this binds the CancelEventArgs overload of
				// mnu_Click that refreshes enabled states, not the EventArgs overload that
				// performs Undo.
				cm.Opening += new System.ComponentModel.CancelEventHandler(this.mnu_Click);
				mnUndo.Text = LanderoResources.Undo;
				mnUndo.Click += new EventHandler(this.mnu_Click);
				mnRedo.Text = LanderoResources.Redo;
				mnRedo.Click += new EventHandler(this.mnr_Click);
				mnCut.Text = LanderoResources.Cut;
				mnCut.Click += new EventHandler(this.mnu_Cut);
				mnCopy.Text = LanderoResources.Copy;
				mnCopy.Click += new EventHandler(this.mnu_Copy);
				mnPaste.Text = LanderoResources.Paste;
				mnPaste.Click += new EventHandler(this.mnu_Paste);
				mnDelete.Text = LanderoResources.Delete;
				mnDelete.Click += new EventHandler(this.mnu_Delete);
				mnAll.Text = LanderoResources.SelectAll;
				mnAll.Click += new EventHandler(this.mnu_All);
				// Assigning the strip here means the menu appears as soon as construction
				// finishes; setting ContextMenuStrip on the box later would drop it.
				rtb.ContextMenuStrip = cm;
			}

			#region メニューの説明。名前は変えないで。増やすのは良いです。
			private RichTextBox _RichTextBox;
			private ContextMenuStrip cm;
			private ToolStripMenuItem mnUndo;
			private ToolStripMenuItem mnRedo;
			private ToolStripSeparator mnSplitter;
			private ToolStripMenuItem mnCut;
			private ToolStripMenuItem mnCopy;
			private ToolStripMenuItem mnPaste;
			private ToolStripMenuItem mnDelete;
			private ToolStripSeparator mnSplitter2;
			private ToolStripMenuItem mnAll;
			#endregion
			/// <summary>
			/// The EventArgs overload, bound to the Undo item; its CancelEventArgs namesake handles
			/// the Opening event instead.
			/// </summary>
			private void mnu_Click(object sender, EventArgs e)
			{
				_RichTextBox.Undo();
			}

			private void mnr_Click(object sender, EventArgs e)
			{
				_RichTextBox.Redo();
			}

			/// <summary>
			/// Copy and Cut are enabled only when something is selected, so from the menu this runs
			/// with a non-empty selection.
			/// </summary>
			private void mnu_Cut(object sender, EventArgs e)
			{
				// Copy runs before the overwrite so the clipboard receives the original selection;
				// reversing the order would copy the replacement text instead.
				mnu_Copy(sender, EventArgs.Empty);
				// The selection is overwritten with LanderoResources.SpaceString rather than
				// removed through a dedicated delete call, so the result depends on that
				// resource's value.
				_RichTextBox.SelectedText = LanderoResources.SpaceString;
			}

			/// <summary>
			/// Places the selection on the clipboard in both plain-text and RTF formats within one
			/// DataObject, so the receiving application can pick whichever it supports.
			/// </summary>
			private void mnu_Copy(object sender, EventArgs e)
			{
				// Clears any earlier clipboard contents first, so formats from a previous copy are
				// not left alongside the new ones.
				Clipboard.Clear();
				DataObject data = new DataObject();
				data.SetText(_RichTextBox.SelectedText, TextDataFormat.Text);
				data.SetText(_RichTextBox.SelectedRtf, TextDataFormat.Rtf);
				// Passing true keeps the data on the clipboard after this application exits.
				Clipboard.SetDataObject((object)data, true);
			}

			private void mnu_Paste(object sender, EventArgs e)
			{
				// RTF is preferred when available so formatting survives the paste; otherwise
				// plain text is inserted at the selection.
				if ( Clipboard.ContainsText(TextDataFormat.Rtf) )
					_RichTextBox.SelectedRtf = Clipboard.GetText(TextDataFormat.Rtf);
				else
					_RichTextBox.SelectedText = Clipboard.GetText();
			}

			/// <summary>
			/// Same overwrite as Cut but without touching the clipboard.
			/// </summary>
			private void mnu_Delete(object sender, EventArgs e)
			{
				_RichTextBox.SelectedText = LanderoResources.SpaceString;
			}

			private void mnu_All(object sender, EventArgs e)
			{
				_RichTextBox.SelectAll();
			}

			/// <summary>
			/// Runs just before the menu shows: Undo and Redo follow the box's undo history, and
			/// Copy, Cut and Delete need a non-zero selection length, while Paste and Select All
			/// keep whatever state they already have.
			/// </summary>
			private void mnu_Click(object sender, System.ComponentModel.CancelEventArgs e)
			{
				mnUndo.Enabled = _RichTextBox.CanUndo;
				mnRedo.Enabled = _RichTextBox.CanRedo;
				bool selection = _RichTextBox.SelectionLength != 0;
				mnCopy.Enabled = selection;
				mnCut.Enabled = selection;
				mnDelete.Enabled = selection;
			}
		}

		[列挙体(typeof(RichTextBoxScrollBars))]
		public enum 書式付きテキストスクロールバー : int
		{
			/// <summary>水平方向のスクロールバー</summary>
			水平=0x11,
			/// <summary>垂直方向のスクロールバー</summary>
			垂直=0x12,
			/// <summary>水平方向と垂直方向の両方のスクロールバー</summary>
			両方=0x13
		}
		/// <summary>
		/// Held so the menu object and its handlers stay reachable for the control's lifetime.
		/// </summary>
		RMenu rmu;
		/// <summary>
		/// Created on first print and reused, so settings from an earlier job carry over when no
		/// printer is passed.
		/// </summary>
		PrintDocument PD;
		/// <summary>
		/// Shared by the print handlers: the position in the text where the next page starts
		/// printing.
		/// </summary>
		int characterIndex = 0;

		/// <summary>
		/// 書式付きテキストのための部品の既定のインスタンスを初期化します。
		/// </summary>
		public 書式付きテキスト()
		{
			// Multiline editing with tabs, both scroll bars and no wrapping; the menu is created
			// last, after these defaults are set.
			this.Multiline	= true;
			this.AcceptsTab = true;
			this.ScrollBars = RichTextBoxScrollBars.Both;
			this.WordWrap	= false;
			this.DualFont	= false;
			this.AutoWordSelection = false;
			rmu = new RMenu(this);
		}

		#region コード生成に対応したメソッド

		/// <summary>
		/// クリップボードの情報を指定したデータ形式で貼り付けできるかどうかを確認します。
		/// </summary>
		/// <returns>指定したデータ形式で貼り付けできる場合は true。それ以外の場合は false。</returns>
		/// <param name="format">テスト対象のデータ形式</param>
		[説明("クリップボードの情報を指定したデータ形式で貼り付けできるかどうかを確認します。")]
		[自分へ]
		public bool 貼り付け可能([で] DataFormats.Format format)
		{
			return this.CanPaste( format );
		}

		/// <summary>
		/// 書式付きテキストの内容の中でテキストを検索してその位置を返します。
		/// </summary>
		/// <returns>-1 または検索を開始した位置とは異なる最も近い文字位置。</returns>
		/// <param name="キーワード">書式付きテキスト内で検索するテキスト</param>
		[説明("書式付きテキストの内容の中でテキストを検索してその位置を返します。")]
		[自分から]
		public int 探索する([を] string キーワード)
		{
			// Searches the whole text and returns the index of the first match, or -1 when there
			// is none.
			return this.Find( キーワード );
		}

		/// <summary>
		/// ファイルを読み込みます。
		/// </summary>
		/// <param name="ファイル名">読み込むファイル。</param>
		[説明("ファイルの内容を書式付きテキストに読み込みます。")]
		[自分へ]
		public void 読み込む([から] string ファイル名)
		{
			// The extension comparison ignores case, so ".RTF" and ".rtf" both load as rich text;
			// any other extension is read as plain text.
			if(string.Equals(Path.GetExtension(ファイル名), LanderoResources.RTFext, StringComparison.CurrentCultureIgnoreCase))
				this.LoadFile(ファイル名);
			else
			{
				// Clears the existing contents before the plain text is assigned.
				this.Clear();
				Text = System.IO.File.ReadAllText(ファイル名);
			}
		}

		/// <summary>
		/// ﾌｧｲﾙを書式付きﾃｷｽﾄの中へ読み込みます。
		/// </summary>
		[説明("ファイルの内容を書式付きテキストに読み込みます。")]
		[自分へ]
		[手順名( "RTFとして", "読み込む" )]
		public void RTFとして読み込む([から] string ファイル名)
		{
			this.LoadFile(ファイル名);
		}

		/// <summary>
		/// 書式付きテキストの内容をファイルに保存します。
		/// </summary>
		[説明("書式付きテキストの内容をファイルに保存します。")]
		[自分を]
		public void 保存([へ] string ファイル名, IreHost host)
		{
			// Permission is requested before anything is written; if Demand throws, the file is
			// left untouched.
			host.GetSerivce<IPSecurityService>().Demand(ファイル名, FileAccess.Write);
			if( string.Equals(Path.GetExtension(ファイル名), LanderoResources.RTFext, StringComparison.CurrentCultureIgnoreCase) )
				this.SaveFile(ファイル名);
			else
				System.IO.File.WriteAllText(ファイル名, this.Text);
		}

		/// <summary>
		/// 書式付きテキストの内容をファイルに保存します。
		/// </summary>
		[説明("書式付きテキストの内容をファイルに保存します。")]
		[自分を]
		[手順名("RTFとして", "保存")]
		public void RTFとして保存([へ] string ファイル名, IreHost host)
		{
			host.GetSerivce<IPSecurityService>().Demand(ファイル名, FileAccess.Write);
			this.SaveFile(ファイル名);
		}

		/// <summary>
		/// 設定を確認して、印刷します。
		/// </summary>
		[自分を]
		[手順名("確認して", "印刷")]
		public void 確認して印刷([へ][省略] プリンタ 印刷先)
		{
			// A print document is created once and kept; later calls reuse it.
			if( PD == null )
				PD = new System.Drawing.Printing.PrintDocument();
			// With no printer given, the document keeps its earlier or default settings.
			if( 印刷先 != null )
				印刷先.ApplySetting(PD);
			PrintDialog pd = new PrintDialog();
			pd.UseEXDialog = true;
			pd.Document = PD;
			// Only Cancel aborts; any other dialog result goes on to print with the settings
			// chosen in the dialog.
			if(  pd.ShowDialog()  == DialogResult.Cancel )
				return;
			SetEvent();
			PD.Print();
		}

		/// <summary>
		/// 設定に基づいて、印刷します。
		/// </summary>
		[自分を]
		[動詞("印刷")]
		public void 印刷([へ][省略] プリンタ 印刷先)
		{
			if( PD == null )
				PD = new System.Drawing.Printing.PrintDocument();
			if( 印刷先 != null )
				印刷先.ApplySetting(PD);
			SetEvent();
			PD.Print();
		}

		/// <summary>
		/// Titles the job with the owning form's caption when the control is on a form, then wires
		/// the print handlers.
		/// </summary>
		private void SetEvent()
		{
			Form f = FindForm();
			if( f != null )
				PD.DocumentName = f.Text;
			// Removing each handler before adding it keeps exactly one subscription on the reused
			// document, so repeated print calls do not print every page several times.
			PD.PrintPage	-= new PrintPageEventHandler(this.RichTextEditBox_PrintPage);
			PD.PrintPage	+= new PrintPageEventHandler(this.RichTextEditBox_PrintPage);
			PD.BeginPrint -= new PrintEventHandler(this.RichTextEditBox_BeginPrint);
			PD.BeginPrint += new PrintEventHandler(this.RichTextEditBox_BeginPrint); 
		}

		private void RichTextEditBox_BeginPrint(Object sender, PrintEventArgs e)
		{
			// Resets to the start of the text so every job, including a reprint, begins at
			// character 0.
			characterIndex = 0;
		}

		private void RichTextEditBox_PrintPage(Object sender, PrintPageEventArgs e)
		{
			// Print's return value is taken as the index where the next page begins; for example,
			// with 5000 characters, pages ending at 2100, 4300 and 5000 give three pages.
			characterIndex = Print(characterIndex, TextLength, e);
			// Printing stops once the index reaches the text length; an empty text prints a single
			// page.
			e.HasMorePages = characterIndex < TextLength;
		}

		/// <summary>
		/// テキストの内容を一つ後にやり直します。
		/// </summary>
		[説明("テキストの内容を一つ後にやり直します")]
		[自分を]
		[動詞("やり直す")]
		public void やり直す()
		{
			this.Redo();
		}

		/// <summary>
		/// 単語の自動選択を使用可能にするかどうか
		/// </summary>
		[説明("単語の自動選択を有効にするかどうかを示す値")]
		[Category("Behavior")]
		public bool 自動単語選択
		{
			get{return AutoWordSelection;}
			set{AutoWordSelection = value;}
		}

		/// <summary>
		/// 箇条書きスタイルをテキストに適用する場合に、書式付きテキストのテキスト内で使用するインデント幅。
		/// </summary>
		[説明("箇条書きスタイルをテキストに適用する場合に、書式付きテキスト内で使用するインデント幅")]
		[Category("Appearance")]
		public int インデント幅
		{
			get{return BulletIndent;}
			set{BulletIndent = value;}
		}

		/// <summary>
		/// やり直し操作が利用できるかどうかを取得します。
		/// </summary>
		[説明("書式付きテキストで実行された操作のうち再適用できる操作があるかどうかを示す値")]
		public bool やり直し可能
		{
			get{return CanRedo;}
		}

		/// <summary>
		/// 自動的に入力する URL に URL の書式を設定するかどうかを示す値を取得または設定します。
		/// </summary>
		[説明("書式付きテキストに URLが入力される場合に、その URL の書式を自動的に設定するかどうかを示す値")]
		[Category("Behavior")]
		public bool URL認識
		{
			get{return DetectUrls;}
			set{DetectUrls = value;}
		}

		/// <summary>
		/// テキスト、画像、およびその他のデータのドラッグ＆ドロップ操作を有効にするかどうかを示す値を取得または設定します。
		/// </summary>
		[説明("テキスト、画像、およびその他のデータのドラッグ＆ドロップ操作を有効にする値")]
		[Category("Mouse")]
		public bool 文章移動
		{
			get{return EnableAutoDragDrop;}
			set{EnableAutoDragDrop = value;}
		}

		/// <summary>
		/// 書式付きテキスト内のテキストを折り返しにするかどうかを示す値を取得または設定します。
		/// </summary>
		[Category("Behavior")]
		public bool 折り返し
		{
			get{return this.WordWrap;}
			set{this.WordWrap = value;}
		}

		/// <summary>
		/// 書式付きテキスト内の単一行のテキストのサイズ。ピクセル単位で指定します。
		/// </summary>
		[説明("書式付きテキスト内の単一行のテキストのサイズ")]
		[Category("Behavior")]
		public int 行文字数
		{
			// Exposes RightMargin, which is measured in pixels.
			get{return RightMargin;}
			set{RightMargin = value;}
		}

		/// <summary>
		/// リッチテキストボックスのRTF 形式
		/// </summary>
		[説明("すべてのリッチテキスト形式コードを含む、書式付きテキストのテキスト")]
		[非生成]
		public string RTF
		{
			get{return Rtf;}
			set{Rtf = value;}
		}

		/// <summary>
		/// 書式付きテキストがサポートするスクロールバーの種類を取得または設定します。
		/// </summary>
		[説明("書式付きテキストに表示するスクロールバーの種類")]
		[Category("Appearance")]
		public RichTextBoxScrollBars スクロールバー
		{
			get{return ScrollBars;}
			set{ScrollBars = value;}
		}

		/// <summary>
		/// テキストボックスで選択されているリッチテキスト形式(RTF)のテキストを取得または設定します。
		/// </summary>
		[説明("部品で選択されているリッチテキスト形式(RTF)のテキスト")]
		[非生成]
		public string 選択RTF
		{
			get{return SelectedRtf;}
			set{SelectedRtf = value;}
		}

		/// <summary>
		/// 選択されている内容、またはカーソルがある位置に適用される配置を取得または設定します。
		/// </summary>
		[説明("選択されている内容またはカーソルがある位置に適用される配置")]
		[非生成]
		public HorizontalAlignment 選択文字配置
		{
			get{return SelectionAlignment;}
			set{SelectionAlignment = value;}
		}

		/// <summary>
		/// 書式付きテキスト内のテキストが選択されている場合、そのテキストの色を取得または設定します。
		/// </summary>
		[説明("書式付きテキスト内のテキストが選択されている場合、そのテキストの色")]
		[非生成]
		public Color 選択背景色
		{
			get{return SelectionBackColor;}
			set{SelectionBackColor = value;}
		}

		/// <summary>
		/// 選択されている内容、またはカーソルがある位置に箇条書きスタイルを適用するかどうかを示す値を取得または設定します。
		/// </summary>
		[説明("選択されている内容またはカーソルがある位置に箇条書きスタイルを適用するかどうかを示す値")]
		[非生成]
		public bool 選択箇条書き
		{
			get{return SelectionBullet;}
			set{SelectionBullet = value;}
		}

		/// <summary>
		/// テキストがベースラインより上に上付き文字として表示されるのか、ベースラインより下に下付き文字として表示されるのかを示す値を取得または設定します。
		/// </summary>
		[説明("テキストがベースラインより上に上付き文字として表示されるのか、ベースラインより下に下付き文字として表示されるのかを示す値")]
		[非生成]
		public int 選択修飾文字
		{
			get{return SelectionCharOffset;}
			set{SelectionCharOffset = value;}
		}

		/// <summary>
		/// 選択されている文章またはカーソルがある位置の文字色
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置の文字色")]
		[非生成]
		public Color 選択文字色
		{
			get{return SelectionColor;}
			set{SelectionColor = value;}
		}

		/// <summary>
		/// 選択した内容またはカーソルがある位置に適用されるフォント
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置のフォント")]
		[非生成]
		public Font 選択フォント
		{
			get{return SelectionFont;}
			set{SelectionFont = value;}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置のフォント名
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置のフォント名")]
		[非生成]
		public string 選択フォント名
		{
			// With a mixed-font selection, where SelectionFont is null, the control's own Font
			// stands in; size and style are carried over from the current font.
			get{return (SelectionFont ?? this.Font).Name;}
			set
			{
				SelectionFont = new Font(value,
					(SelectionFont ?? this.Font).Size,
					(SelectionFont ?? this.Font).Style);
			}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置のフォント・サイズ
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置の文字サイズ")]
		[非生成]
		public float 選択文字サイズ
		{
			// Same null SelectionFont handling as the font name; family and style are carried
			// over.
			get{return (SelectionFont ?? this.Font).Size;}
			set
			{
				SelectionFont = new Font((SelectionFont ?? this.Font).FontFamily,
					value,
					(SelectionFont ?? this.Font).Style);
			}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置を太字にするかどうか
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置を太字にするかどうか")]
		[非生成]
		public bool 選択文字太字
		{
			get
			{
				// A mixed-font selection has no single SelectionFont, so the style reads as off.
				if( SelectionFont == null )
					return false;
				else
					return SelectionFont.Bold;
			}
			set
			{
				// Computes the new style from the current one, then applies it as a new font.
				呼出判定(還元判定(value, FontStyle.Bold));
			}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置を斜体にするかどうか
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置を斜体にするかどうか")]
		[非生成]
		public bool 選択文字斜体
		{
			get
			{
				if( SelectionFont == null )
					return false;
				else
					return SelectionFont.Italic;
			}
			set
			{
				呼出判定(還元判定(value, FontStyle.Italic));
			}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置を下線にするかどうか
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置を下線にするかどうか")]
		[非生成]
		public bool 選択文字下線
		{
			get
			{
				if( SelectionFont == null )
					return false;
				else
					return SelectionFont.Underline;
			}
			set
			{
				呼出判定(還元判定(value, FontStyle.Underline));
			}
		}

		/// <summary>
		/// 選択している文章またはカーソルがある位置を取り消し線にするかどうか
		/// </summary>
		[説明("選択されている文章またはカーソルがある位置に取り消し線を引くかどうか")]
		[非生成]
		public bool 選択文字取消線
		{
			get
			{
				if( SelectionFont == null )
					return false;
				else
					return SelectionFont.Strikeout;
			}
			set
			{
				呼出判定(還元判定(value, FontStyle.Strikeout));
			}
		}
		/// <summary>
		/// Applies the given style by building a new Font; with a mixed-font selection the
		/// control's own font supplies family and size, replacing the selection's differing fonts.
		/// </summary>
		private void 呼出判定(FontStyle fs)
		{
			if( SelectionFont == null )
				SelectionFont = new Font(this.Font, fs);
			else
				SelectionFont = new Font(SelectionFont, fs);
		}

		/// <summary>
		/// Works out the style to apply: with a single selection font the flag is added or removed
		/// and other flags are kept, otherwise the result is just the flag or Regular.
		/// </summary>
		private FontStyle 還元判定(bool value, FontStyle fs)
		{
			if( SelectionFont == null )
			{
				if( value)
					return fs;
				else
					return FontStyle.Regular;
			}
			else
			{
				// For example, a Bold|Italic selection with Italic set to false gives Bold; set to
				// true with Underline gives Bold|Italic|Underline.
				if( value)
					return SelectionFont.Style | fs;
				else
					return SelectionFont.Style & ~fs;
			}
		}

		/// <summary>
		/// 選択している段落の最初のテキスト行の左端から、同じ段落の後続行の左端までの距離
		/// </summary>
		[説明("選択されている段落の最初のテキスト行の左端から、同じ段落の後続行の左端までの距離")]
		[非生成]
		public int 選択段落下げ幅
		{
			get{return SelectionHangingIndent;}
			set{SelectionHangingIndent = value;}
		}

		/// <summary>
		/// 選択している文章が保護されているかどうかを示す値
		/// </summary>
		[説明("選択されている文章が保護されているかどうかを示す値")]
		[非生成]
		public bool 選択保護状態
		{
			get{return SelectionProtected;}
			set{SelectionProtected = value;}
		}

		/// <summary>
		/// 選択している段落の左右の余白（ピクセル単位）
		/// </summary>
		[説明("選択している段落の左右の余白（ピクセル単位）")]
		[非生成]
		public int 選択余白
		{
			get{
				// Reports the smaller of the left and right indents; for example, left 10 and
				// right 20 read as 10.
				if( SelectionIndent >= SelectionRightIndent )
					return SelectionRightIndent;
				else
					return SelectionIndent;}
			set{
				// The setter makes both indents equal, so reading it back returns the value just
				// set.
				SelectionIndent = value;
				SelectionRightIndent = value;}
		}
		
		/// <summary>
		/// 選択している段落の左の余白（ピクセル単位）
		/// </summary>
		[説明("選択している段落の左の余白（ピクセル単位）")]
		[非生成]
		public int 選択左余白
		{
			get{return SelectionIndent;}
			set{SelectionIndent = value;}
		}
		
		/// <summary>
		/// 選択している段落の右の余白（ピクセル単位）
		/// </summary>
		[説明("選択している段落の右の余白（ピクセル単位）")]
		[非生成]
		public int 選択右余白
		{
			get{return SelectionRightIndent;}
			set{SelectionRightIndent = value;}
		}

		/// <summary>
		/// 書式付きテキスト内のタブ位置
		/// </summary>
		[説明("書式付きテキスト内のタブ位置")]
		[Category("Appearance")]
		public int[] タブ位置
		{
			// SelectionTabs applies to the selected paragraphs rather than the whole text.
			get{return SelectionTabs;}
			set{SelectionTabs = value;}
		}

		/// <summary>
		/// リッチテキストボックスで選択されているデータの型を取得します。
		/// </summary>
		[説明("書式付きテキストで選択されているデータの型")]
		[非生成]
		public RichTextBoxSelectionTypes 選択データ型
		{
			get{return SelectionType;}
		}

		/// <summary>
		/// 書式付きテキストに余白を表示するかどうかを示す値
		/// </summary>
		[説明("書式付きテキストに余白を表示するかどうかを示す値")]
		[非生成]
		public bool 選択余白表示
		{
			get{return ShowSelectionMargin;}
			set{ShowSelectionMargin = value;}
		}

		/// <summary>
		/// 選択している段落の行間（ピクセル単位）
		/// </summary>
		[説明("選択している段落の行間")]
		[非生成]
		public int 選択行間
		{
			get{return SelectionLineHeight;}
			set{SelectionLineHeight = value;}
		}

		/// <summary>
		/// リッチテキストボックスの [やり直し] メニュー項目の説明を取得します。
		/// </summary>
		[説明("「やり直し」手順が呼び出された場合に書式付きテキストに再適用される操作の名前")]
		[非生成]
		public string やり直し操作名
		{
			get{return RedoActionName;}
		}

		/// <summary>
		/// リッチテキストボックスの [元に戻す] メニュー項目の説明を取得します。
		/// </summary>
		[説明("「元に戻す」手順が呼び出されたときに書式付きテキストで元に戻される操作の名前")]
		[非生成]
		public string 元に戻す操作名
		{
			get{return UndoActionName;}
		}
		
		/// <summary>
		/// 現在のリッチテキストボックスのズーム レベルを取得または設定します。 
		/// </summary>
		[説明("書式付きテキストの倍率")]
		public float 倍率
		{
			// The RichTextBox zoom factor must lie between 1/64 and 64; values outside that range
			// throw.
			get{return ZoomFactor;}
			set{ZoomFactor = value;}
		}

		/// <summary>
		/// テキストを処理したり、スクロールしたりするときに書式テキストボックスコントロールが優先的に使用する行番号を取得または設定します。
		/// </summary>
		[非生成]
		public int 行番号
		{
			get{return LineNumber;}
			set{LineNumber = value;}
		}

		/// <summary>
		/// 選択範囲の左端からこのコントロールの左端へのピクセル単位での距離を取得または設定します。
		/// </summary>
		[非生成]
		public int 桁
		{
			get{return RowPosition;}
			set{RowPosition = value;}
		}

		/// <summary>
		/// 現在行を読み出します。
		/// </summary>
		[非生成]
		public string 行内容
		{
			// LineNumber is treated as one-based and GetLine's index as zero-based; for example,
			// LineNumber 3 reads GetLine(2).
			get{return GetLine(LineNumber - 1);}
		}
		
		/// <summary>
		/// 行数を読み出します。
		/// </summary>
		[非生成]
		public int 行数
		{
			get{return LineCount;}
		}
		#endregion
		#region override メソッド
		/// <summary>
		/// LinkClicked イベントを発生させます。
		/// </summary>
		/// <param name="e">オブジェクトに格納されているイベント データ。</param>
		protected override void OnLinkClicked(LinkClickedEventArgs e)
		{
			// The event is raised after the base handler; when nothing is subscribed the click
			// does nothing further here.
			base.OnLinkClicked (e);
			if( リンクがクリックされた != null )
				リンクがクリックされた(this, e);
		}
		#endregion

		/// <summary>
		/// 書式付きテキスト内でリンクがクリックされるときに発生します。
		/// </summary>
		[説明("テキストに含まれるリンクがクリックされた時")]
		public event EventHandler リンクがクリックされた;
	}
}
