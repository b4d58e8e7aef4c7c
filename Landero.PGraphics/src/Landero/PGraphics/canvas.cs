/*
 * Keeps an ordered list of figure objects and paints them, after an optional CanvasDrawer, on
 * screen, into images, into metafiles and onto printed pages; it also hosts child controls. Each
 * figure factory builds a figure bound to this control and passes it to 加える, which appends it and
 * repaints through AutoRedraw unless automatic refresh is off or 更新開始 has suppressed it. OnPaint,
 * Render and the PrintPage handler all end in rendering and differ only in scroll offset and
 * scale. Mouse positions are converted into figure coordinates and routed to the last-drawn figure
 * under the pointer. Printing and the ページ property share 印刷分割位置 to choose which per-page figures
 * are drawn.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics {
	[種類(
		DocUrl = "/pgraphics/canvas/canvas.htm"
	)]
	[説明("図形を描画するための部品です")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(キャンバス), "Resources.Canvas.bmp")]
	[メインスレッド]
	public class キャンバス : TouchableUserControl, ILanderoClass, IObjectContainer, IObjectCollection, ICanvasContainer, ICanvasParent, IDrawPanel {
		/// <summary>
		/// List order is painting order: index 0 is drawn first and later entries cover it. 選択 and
		/// the mouse handlers scan from the end so that the figure seen on top is the one hit.
		/// SetMostTop and SetMostBottom reorder by moving an entry to the end or to the front.
		/// </summary>
		private List<キャンバス図形> 図形リスト = new List<キャンバス図形>();
		/// <summary>
		/// Set by 更新開始 and cleared by 更新終了; while it is set, AutoRedraw and クリア skip their repaint,
		/// so many figures can be added and shown with one repaint at the end.
		/// </summary>
		private bool アンビエントを抑制 = false;
		private bool アンチエイリアスを実行 = true;
		private bool 自動的に更新を行う = true;
		/// <summary>
		/// Zero means unset: 倍率 then reports 1, and OnCreateControl fills this field from the
		/// parent form's scale. 座標実 reads the field directly rather than through 倍率.
		/// </summary>
		private float ambient_倍率 = 0;
		/// <summary>
		/// When zero or less, a print job produces a single page and 印刷分割位置 is not touched by the
		/// print handlers.
		/// </summary>
		private int 総ページ数値 = 0;
		/// <summary>
		/// Created on the first MeasureText call and reused for every later measurement.
		/// </summary>
		private Graphics canvasgraphics = null;
		/// <summary>
		/// Built once by 印刷設定 with its three handlers attached; later print calls reuse it and only
		/// reapply the printer settings.
		/// </summary>
		private PrintDocument document = null;
		/// <summary>
		/// Page being drawn, -1 by default. rendering filters on it only when it is positive, so at
		/// -1 or 0 every visible figure is drawn. Example: with 2 here, figures whose ページ is 0, 1
		/// and 2 give 0 and 2 drawn, 1 skipped.
		/// </summary>
		private int 印刷分割位置 = -1;
		/// <summary>
		/// Holds 印刷分割位置 across a print job so EndPrint can put back the page shown on screen.
		/// </summary>
		private int 印刷前の位置 = -1;
		/// <summary>
		/// Created on demand by GetDrawer; rendering draws it before the figures, so figures cover
		/// its output.
		/// </summary>
		private CanvasDrawer 描画器 = null;

		public キャンバス() {
			// UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and
			// DoubleBuffer paints off screen first, so repainting many figures does not flicker.
			SetStyle(ControlStyles.UserPaint |
				ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			// 標準の値の設定
			this.BackColor = Color.White;
			// With AutoScroll on, the size set through 内部大きさ (AutoScrollMinSize) produces scroll
			// bars.
			this.AutoScroll = true;
		}

		protected override void OnPaint(PaintEventArgs e) {
			base.OnPaint(e);
			// Screen painting honours the scroll position and the current 倍率, unlike Render and
			// printing.
			rendering(e.Graphics, false, 倍率);
		}
		
		protected override bool IsInputKey(Keys keyData) {
			// Returning true for every key lets arrow keys, Tab and other navigation keys reach
			// the key events instead of moving focus.
			return true;
		}
		
		[除外]
		public void Render(Graphics g) {
			// Only a set, non-transparent BackColor clears the target; a transparent canvas leaves
			// the target's existing pixels beneath the figures.
			if (BackColor.IsEmpty == false && BackColor != Color.Transparent) {
				g.Clear(BackColor);
			}
			// Off-screen output ignores scrolling and uses scale 1, so images and metafiles get
			// the whole content at figure size.
			rendering(g, true, 1);
		}

		[除外]
		private void rendering(Graphics e, bool ignoreScroll, float ambient_scale) {
			// Raised before anything is drawn, so handlers can change figures and have the change
			// appear in this same pass.
			if (再描画された != null) {
				再描画された.Invoke(this, EventArgs.Empty);
			}

			// When antialiasing is off the mode is left as the Graphics already had it.
			if (アンチエイリアスを実行 == true) {
				e.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			}
			Point ap;
			if (ignoreScroll == true) {
				ap = Point.Empty;
			} else {
				// AutoScrollPosition is zero or negative, so passing it shifts drawing up and left
				// by the scrolled distance.
				ap = AutoScrollPosition;
			}

			if (描画器 != null) {
				描画器.Draw(e, Rectangle.Empty, ap);
			}

			for (int i = 0; i < 図形リスト.Count; i++) {
				キャンバス図形 s = 図形リスト[i];
				// A figure with ページ 0 or less belongs to every page and is drawn whatever page is
				// selected.
				if (印刷分割位置 > 0 && s.ページ > 0 && s.ページ != 印刷分割位置) {
					continue;
				}
				if (s.表示 == false) {
					continue;
				}

				// The scale is handed to each figure's Render; the canvas itself does not
				// transform the Graphics.
				s.Render(e, ap, ambient_scale);
			}
		}

		[説明("部品を作成して、パネル上に表示します")]
		[自分へ]
		public IPManagedValue 作る(
			[という][省略]PVariableName 名前,
			[を]PTypeName 種類) {

			// A null result from CreateObject is passed back as null; an object that is not a
			// Control is returned without being placed on the canvas.
			IPManagedValue pmo = 種類.CreateObject<IPManagedValue>(名前);
			if (pmo == null) {
				return null;
			}

			Control c = pmo.ManagedObject as Control;
			if (c != null) {
				this.貼る((string)名前, c);
			}

			return pmo;
		}

		[説明("部品を貼り付けます")]
		[自分へ]
		public void 貼る(
			[として][省略]string 名前,
			[を]Control 部品) {
			// In a designer site the control is also registered with the site's container, under
			// the name when one is given.
			if (Site != null) {
				if (名前 == null) {
					Site.Container.Add(部品);
				} else {
					Site.Container.Add(部品, 名前);
				}
			}
			// A null name leaves the control's existing Name unchanged.
			if (名前 != null) {
				部品.Name = 名前;
			}
			Controls.Add(部品);
			部品.Show();
		}

		[説明("パネル上から指定した部品を消します")]
		[自分から]
		public void 消す([を]string 名前) {
			// Only direct child controls are searched by key; an unknown name throws instead of
			// being ignored.
			if (Controls.ContainsKey(名前)) {
				Controls.RemoveByKey(名前);
			} else {
				throw new LanderoException(StringTable.GetString17());
			}
		}

		[説明("ウィンドウ上から指定した部品を消します")]
		[自分から]
		public void 消す([を]Control 部品) {
			if (Controls.Contains(部品)) {
				Controls.Remove(部品);
			} else {
				throw new LanderoException(StringTable.GetString18());
			}
		}

		[説明("パネル上から指定した部品を消します")]
		[自分を]
		[動詞("すべて消す", "クリア")]
		public void クリア() {
			// Removes child controls and every figure; the repaint follows the same two-flag rule
			// as AutoRedraw.
			Controls.Clear();
			図形リスト.Clear();
			if (自動的に更新を行う == true && アンビエントを抑制 == false) {
				更新();
			}
		}
		
		[説明("四角形を描きます")]
		[自分へ]
		[手順名("四角形を", "描く")]
		public 四角形図形 四角形を描く() {
			// Each factory below builds the figure with this canvas as its container, adds it
			// through 加える (which may repaint at once) and returns it for the caller to configure.
			四角形図形 s = new 四角形図形(this);
			this.加える(s);
			return s;
		}
		
		[説明("四角形を描きます")]
		[自分へ]
		[手順名("角丸矩形を", "描く")]
		public 角丸矩形 角丸矩形を描く() {
			角丸矩形 s = new 角丸矩形(this);
			this.加える(s);
			return s;
		}
		
		[説明("線を描きます")]
		[補語("線を")]
		[自分へ]
		[動詞("描く", "引く")]
		public 線図形 線を描く() {
			線図形 s = new 線図形(this);
			this.加える(s);
			return s;
		}
		
		[説明("曲線を描きます")]
		[自分へ]
		[手順名("曲線を", "描く")]
		public 曲線図形 曲線を描く() {
			曲線図形 c = new 曲線図形(this);
			this.加える(c);
			return c;
		}
		
		[説明("連続線を描きます")]
		[自分へ]
		[手順名("連続線を", "描く")]
		public 連続線図形 連続線を描く() {
			連続線図形 r = new 連続線図形(this);
			this.加える(r);
			return r;
		}
		
		[説明("円を描きます")]
		[自分へ]
		[手順名("円を", "描く")]
		public 円図形 円を描く() {
			円図形 c = new 円図形(this);
			this.加える(c);
			return c;
		}
		
		[説明("円を描きます")]
		[自分へ]
		[手順名("扇を", "描く")]
		public 扇形図形 扇を描く() {
			扇形図形 p = new 扇形図形(this);
			this.加える(p);
			return p;
		}
		
		[説明("円弧を描きます")]
		[自分へ]
		[手順名("円弧を", "描く")]
		public 円弧図形 円弧を描く() {
			円弧図形 a = new 円弧図形(this);
			this.加える(a);
			return a;
		}
		
		[説明("多角形を描きます")]
		[自分へ]
		[手順名("多角形を", "描く")]
		public 多角形図形 多角形を描く() {
			多角形図形 p = new 多角形図形(this);
			this.加える(p);
			return p;
		}

		[説明("文字を書きます")]
		[補語("文字を")]
		[自分へ]
		[動詞("書く", "描く")]
		public キャンバス文字 文字を書く([という][省略]string 内容) {
			キャンバス文字 t = new キャンバス文字(this, 内容);
			this.加える(t);
			return t;
		}

		[説明("画像を描きます")]
		[自分へ]
		[手順名("画像を", "描く")]
		public 画像図形 画像を描く() {
			画像図形 g = new 画像図形(this);
			this.加える(g);
			return g;
		}

		[説明("画像を描きます")]
		[自分へ]
		[手順名("画像を", "描く")]
		public 画像図形 画像を描く([から]Image 画像) {
			画像図形 g = new 画像図形(this);
			// The image is set before adding, so the repaint triggered by 加える already includes it.
			g.画像 = 画像;
			this.加える(g);
			return g;
		}

		[説明("画像を描きます")]
		[自分へ]
		[手順名("描く")]
		public 画像図形 描く([を]Image 画像) {
			画像図形 g = new 画像図形(this);
			g.画像 = 画像;
			this.加える(g);
			return g;
		}

		[説明("指定したキャンバスの中に子のキャンバスを作ります")]
		[自分へ]
		[手順名("子キャンバスを", "作る")]
		public 子キャンバス 子キャンバスを作る() {
			// A child canvas is added as an ordinary figure and is painted and hit-tested in list
			// order with the others.
			子キャンバス 子 = new 子キャンバス(this);
			this.加える(子);
			return 子;
		}



		[説明("図形を追加します")]
		[自分へ]
		[動詞("加える", "追加")]
		public void 加える([を]キャンバス図形 図形) {
			// Duplicates are not checked: the same figure added twice has two entries, and a later
			// removal drops only the first.
			図形リスト.Add(図形);
			((ICanvasContainer)this).AutoRedraw();
		}

		[説明("キャンバスの直下に含まれる指定した図形を消します")]
		[自分から]
		[動詞("消す", "削除")]
		public void 消す([を]キャンバス図形 図形) {
			// Only direct entries of 図形リスト are found; anything else throws.
			if (図形リスト.Contains(図形) == false) {
				throw new LanderoException(StringTable.GetString19());
			}
			図形リスト.Remove(図形);
			// This repaint checks only 自動的に更新を行う, not the suppression flag.
			if (自動的に更新を行う == true) {
				更新();
			}
		}
		
		[説明("キャンバスを再描画して、キャンバスに描いた図形に対する変更を反映します")]
		[自分を]
		[動詞("更新", "再描画")]
		public void 更新() {
			// Refresh invalidates the control and repaints it at once, before returning.
			this.Refresh();
		}

		[説明("描画を抑制します")]
		[自分を]
		public void 更新開始() {
			// No nesting count is kept: one 更新終了 ends suppression however many 更新開始 calls came
			// before.
			アンビエントを抑制 = true;
		}
		
		[説明("描画の抑制を解除します")]
		[自分を]
		public void 更新終了() {
			アンビエントを抑制 = false;
			更新();
		}
		
		[自分を]
		[手順名("印刷プレビュー")]
		public void 印刷プレビュー(
			[へ][省略]プリンタ 印刷先) {
			// Each print path calls 印刷設定 first so the document exists and the given printer's
			// settings are applied.
			印刷設定(印刷先);
			PrintPreviewDialog pre = new PrintPreviewDialog();
			pre.Document = this.document;
			if (this.ParentForm != null) {
				pre.Icon = this.ParentForm.Icon;
			}
			pre.ShowDialog();
		}
		
		[自分を]
		[手順名("確認して", "印刷")]
		public void 確認して印刷(
			[へ][省略]プリンタ 印刷先) {
			印刷設定(印刷先);
			PrintDialog dialog = new PrintDialog();
			dialog.UseEXDialog = true;
			dialog.Document = this.document;
			// On cancel nothing prints; otherwise 印刷 runs 印刷設定 again before Print.
			if (dialog.ShowDialog() == DialogResult.Cancel) {
				return;
			}
			印刷(印刷先);
		}
		
		[自分を]
		[動詞("印刷")]
		public void 印刷(
			[へ][省略]プリンタ 印刷先) {
			印刷設定(印刷先);
			this.document.Print();
		}

		private void 印刷設定(プリンタ 印刷先) {
			// DocumentName is taken from the parent form's caption only when the document is first
			// created.
			if (this.document == null) {
				this.document = new PrintDocument();
				this.document.BeginPrint += this.document_BeginPrint;
				this.document.PrintPage += this.document_PrintPage;
				this.document.EndPrint += this.document_EndPrint;
				if (ParentForm != null) { 
					this.document.DocumentName = this.ParentForm.Text;
				}
			}
			if (印刷先 != null) {
				印刷先.ApplySetting(this.document);
			}
		}

		private void document_BeginPrint(object sender, PrintEventArgs e) {
			// Without a total page count the page selection stays as it is, so one page is printed
			// with the current ページ filter.
			if (this.総ページ数値 <= 0) {
				return;
			}
			this.印刷前の位置 = this.印刷分割位置;
			PrinterSettings ps = this.document.PrinterSettings;
			// Starting page follows PrintRange: all pages (the default case) start at 1, while
			// SomePages, Selection and CurrentPage start at FromPage.
			switch (ps.PrintRange) {
			default:
				this.印刷分割位置 = 1;
				break;
			case PrintRange.SomePages:
				this.印刷分割位置 = ps.FromPage;
				break;
			case PrintRange.Selection:
			case PrintRange.CurrentPage:
				this.印刷分割位置 = ps.FromPage;
				break;
			}
		}

		private void document_EndPrint(object sender, PrintEventArgs e) {
			// BeginPrint set the page position only when a total page count is set; the page shown
			// before printing, -1 unless ページ was set, comes back.
			if (this.総ページ数値 > 0) {
				this.印刷分割位置 = this.印刷前の位置;
			}
		}

		private void document_PrintPage(object sender, PrintPageEventArgs e) {
			// Every printed page is drawn unscrolled with a fixed scale instead of 倍率, filtered by
			// the 印刷分割位置 that BeginPrint set.
			this.rendering(e.Graphics, true, 1.0416666f);
			if (this.総ページ数値 <= 0) {
				e.HasMorePages = false;
				return;
			}
			PrinterSettings ps = this.document.PrinterSettings;
			// Example: 総ページ数値 3 and all pages gives page 1 (more, position 2), page 2 (more, 3),
			// page 3 (stop, 4); EndPrint then restores the saved page. SomePages 2 to 4 prints 2,
			// 3 and 4. Selection and CurrentPage print one page.
			switch (ps.PrintRange) {
			default:
				e.HasMorePages = this.印刷分割位置 < 総ページ数値;
				印刷分割位置++;
				break;
			case PrintRange.SomePages:
				e.HasMorePages = this.印刷分割位置 < ps.ToPage;
				印刷分割位置++;
				break;
			case PrintRange.Selection:
			case PrintRange.CurrentPage:
				e.HasMorePages = false;
				break;
			}
		}

		[自分を]
		[動詞("保存")]
		public void 保存(
			[へ]string ファイル名,
			IreHost host) {
			
			// The output size is 紙大きさ, the control size divided by the form's scale ratio.
			WriteFile(this, ファイル名, 紙大きさ, host);
		}

		[自分を]
		[動詞("描画")]
		public void 描画(
			[へ]Image 画像) {
			// Render clears the image with BackColor when it is set, so existing content can be
			// replaced.
			Graphics g = Graphics.FromImage(画像);
			this.Render(g);
		}

		internal static void WriteFile(ICanvasParent pane, string ファイル名, Size size, IreHost host) {
			// Write permission is demanded from the host's security service before the file is
			// touched.
			host.GetSerivce<IPSecurityService>().Demand(ファイル名, System.IO.FileAccess.Write);
			string ext = System.IO.Path.GetExtension(ファイル名).ToLower();
			// For the two metafile extensions a 1x1 bitmap supplies the reference device context
			// the Metafile constructor needs; the metafile is written to the file while it is
			// drawn, and the recording ends when its Graphics is disposed.
			if (ext == StringTable.GetString20() || ext == StringTable.GetString21()) {
				Bitmap bitmap = new Bitmap(1, 1);
				Graphics graphics1 = Graphics.FromImage(bitmap);
				IntPtr hdc = graphics1.GetHdc();
				Metafile image = new Metafile(ファイル名, hdc, EmfType.EmfOnly);
				graphics1.ReleaseHdc(hdc);
				
				Graphics g = Graphics.FromImage(image);
				pane.Render(g);
				g.Dispose();
				image.Dispose();
				graphics1.Dispose();
				bitmap.Dispose();
				return;
			}

			// 1. ビットマップを作成する
			Bitmap bmpSrc = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
			// 2. ビットマップからGraphicsオブジェクトを作る
			Graphics g1 = Graphics.FromImage(bmpSrc);
			// Every other extension is rasterized at the given size into a 32-bit ARGB bitmap and
			// saved in the format chosen from the extension.
			pane.Render(g1);
			// 4. 画像として保存する
			bmpSrc.Save(ファイル名, 拡張子から判定(ext));
			return;
		}

		private static ImageFormat 拡張子から判定(string ext) {
			// A leading prefix is stripped before the lowered text is compared; an extension that
			// matches none of the entries saves as Bmp.
			if (ext.StartsWith(StringTable.GetString22())) {
				ext = ext.Substring(1);
			}
			string lower = ext.ToLower();
			if (lower == StringTable.GetString23()) {
				return ImageFormat.Gif;
			} else if (lower == StringTable.GetString29() || lower == StringTable.GetString24()) {
				return ImageFormat.Jpeg;
			} else if (lower == StringTable.GetString25()) {
				return ImageFormat.Png;
			} else if (lower == StringTable.GetString26()) {
				return ImageFormat.Wmf;
			} else if (lower == StringTable.GetString27()) {
				return ImageFormat.Emf;
			} else if (lower == StringTable.GetString30()) {
				return ImageFormat.Tiff;
			} else {
				return ImageFormat.Bmp;
			}
		}

		[自分から]
		public キャンバス図形 選択(
			[を]Point 座標) {

			// Searched from the end so the last-drawn figure wins; null when nothing is hit. The
			// point is used as given, without the scroll and scale conversion the mouse handlers
			// apply.
			for (int i = 図形リスト.Count - 1; i > -1; i--) {
				キャンバス図形 item = 図形リスト[i];
				if (item.IsOn(座標)) {
					return item;
				}
			}
			return null;
		}
		
		[自分から]
		public キャンバス図形 選択図形(
			[を]Point 座標) {

			return this.選択(座標);
		}
		
		[自分から]
		public キャンバス図形 取得([を]Point 座標) {
			return this.選択(座標);
		}

		[自分で]
		[補語("タッチ機能を")]
		[動詞("有効にする")]
		public void タッチ機能を有効にする() {
			this.RegisterTouchWindow(this);
		}
		
		///////////////////////////////////////////////////////////////////////
		// プロパティ
		///////////////////////////////////////////////////////////////////////
		
		[Category("Appearance")]
		public bool アンチエイリアス {
			get {
				return アンチエイリアスを実行;
			}
			set {
				アンチエイリアスを実行 = value;
			}
		}
		
		[Category("Behavior")]
		public bool 自動更新 {
			get {
				return 自動的に更新を行う;
			}
			set {
				自動的に更新を行う = value;
			}
		}

		[Category("Appearance")]
		public Size 内部大きさ {
			get {
				float s = 倍率;
				Size mini = this.AutoScrollMinSize;
				// AutoScrollMinSize holds pixels scaled by 倍率 and the getter divides back.
				// Example: at 1.5, setting 400x300 stores 600x450 and reads 400x300; setting 401
				// stores 601 and reads back 400 because of truncation. Changing 倍率 later changes
				// what this returns.
				return new Size((int)(mini.Width / s), (int)(mini.Height / s));
			}
			set {
				float s = 倍率;
				this.AutoScrollMinSize = new System.Drawing.Size(
					(int)(value.Width * s), 
					(int)(value.Height * s));
			}
		}
		
		[Category("Appearance")]
		public bool スクロールバー表示 {
			get {
				return this.AutoScroll;
			}
			set {
				this.AutoScroll = value;
			}
		}
		
		[Category("Appearance")]
		public Size 余白 {
			get {
				return this.AutoScrollMargin;
			}
			set {
				this.AutoScrollMargin = value;
			}
		}

		private float getPps() {
			// Needs a parent form. Example: a current auto-scale width of 144 gives 1.5.
			return this.ParentForm.CurrentAutoScaleDimensions.Width / 96f;
		}
		
		public List<キャンバス図形> 図形一覧 {
			get {
				// Returns the live list, not a copy; changes made through it alter painting order
				// without a repaint.
				return 図形リスト;
			}
		}

		[Category("Appearance")]
		[非生成]
		public float 倍率 {
			get {
				// Zero or negative values fall back to 1.
				if (ambient_倍率 <= 0) {
					return 1f;
				}
				return ambient_倍率;
			}
			set {
				ambient_倍率 = value;
			}
		}

		[非表示]
		public float 描画倍率 {
			get {
				return this.倍率;
			}
		}
		
		[Category("Appearance")]
		public Image 図形画像 {
			get {
				// Each read allocates a new bitmap the size of the control, which the caller then
				// owns.
				Bitmap b = new Bitmap(this.Width, this.Height);
				Graphics g = Graphics.FromImage(b);
				this.Render(g);
				return b;
			}
		}
		
		[Category("Action")]
		public bool プレスアンドホールド {
			get {
				return PressAndHold;
			}
			set {
				TogglePressAndHold(value);
			}
		}

		[Category("Appearance")]
		public Font フォント {
			get {
				return Font;
			}
			set {
				Font = value;
			}
		}

		public Size 紙大きさ {
			get {
				float pps = this.getPps();
				// Example: a 300x200 control with a ratio of 1.5 gives 200x133.
				return new Size((int)(this.Size.Width / pps), (int)(this.Size.Height / pps));
			}
		}

		public int 紙幅 {
			get {
				float pps = this.getPps();
				return (int)(this.Size.Width / pps);
			}
		}

		public int 紙高さ {
			get {
				float pps = this.getPps();
				return (int)(this.Size.Height / pps);
			}
		}

		public int ページ {
			get {
				return 印刷分割位置;
			}
			set {
				// The same field drives screen painting, so setting a page shows only that page's
				// figures plus page-0 ones; no repaint is triggered here.
				印刷分割位置 = value;
			}
		}
		public int 総ページ数 {
			get {
				return this.総ページ数値;
			}
			set {
				this.総ページ数値 = value;
			}
		}
		public int 描画ページ {
			get {
				return this.印刷分割位置;
			}
		}

		///////////////////////////////////////////////////////////////////////
		// イベント
		///////////////////////////////////////////////////////////////////////
		
		public event EventHandler スクロールされた;

		public event EventHandler 縦スクロールされた;

		public event EventHandler 横スクロールされた;

		public event LanderoEventHandler 指が触れた;

		public event LanderoEventHandler 指が動いた;

		public event LanderoEventHandler 指が離れた;

		public event LanderoEventHandler 伸縮操作した;

		public event LanderoEventHandler 移動操作した;

		public event LanderoEventHandler 回転操作した;

		public event EventHandler 二本指タップした;

		public event EventHandler プレスアンドタップした;

		public event EventHandler 表示された;

		public event EventHandler 再描画された;

		public event EventHandler 大きさが変化した;

		protected override void OnResize(EventArgs e) {
			// Raised before base.OnResize, so these handlers run before the control's Resize
			// event.
			if (this.大きさが変化した != null) {
				this.大きさが変化した(this, e);
			}
			base.OnResize(e);
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();
			if (this.ParentForm != null) {
				float pps = this.ParentForm.CurrentAutoScaleDimensions.Width / 96f;
				// Filled only while still 0, so a 倍率 set before the control is created is kept.
				// Example: an auto-scale width of 120 gives 1.25.
				if (ambient_倍率 == 0) {
					ambient_倍率 = pps;
				}
			} else if (ambient_倍率 == 0) {
				ambient_倍率 = 1f;
			}
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);
			if (this.表示された != null) {
				this.表示された(this, EventArgs.Empty);
			}
		}

		protected override void OnScroll(ScrollEventArgs se) {
			if (this.スクロールされた != null) {
				this.スクロールされた(this, se);
			}
			if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll) {
				if (this.横スクロールされた != null) {
					this.横スクロールされた(this, se);
				}
			} else {
				if (this.縦スクロールされた != null) {
					this.縦スクロールされた(this, se);
				}
			}
			base.OnScroll(se);
		}

		protected override void OnMouseHWheel(bool right) {
			if (right) {
				// AutoScrollPosition reads negative but is set with positive values, hence the
				// negation. Example: scrolled to 100 with a delta of 120, tilting right moves to
				// 220.
				base.AutoScrollPosition = new Point(
					(-base.AutoScrollPosition.X + SystemInformation.MouseWheelScrollDelta),
					-base.AutoScrollPosition.Y);
			} else {
				base.AutoScrollPosition = new Point(
					(-base.AutoScrollPosition.X - SystemInformation.MouseWheelScrollDelta),
					-base.AutoScrollPosition.Y);
			}
			base.OnMouseHWheel(right);
		}

		protected override void OnTouchDown(TouchEventArgs e) {
			base.OnTouchDown(e);
			if (this.指が触れた != null) {
				// Touch and gesture events are raised after base handling, wrapped in the argument
				// classes below.
				this.指が触れた(this, new RdrTouchEventArgs(e));
			}
		}

		protected override void OnTouchMove(TouchEventArgs e) {
			base.OnTouchMove(e);
			if (this.指が動いた != null) {
				this.指が動いた(this, new RdrTouchEventArgs(e));
			}
		}

		protected override void OnTouchUp(TouchEventArgs e) {
			base.OnTouchUp(e);
			if (this.指が離れた != null) {
				this.指が離れた(this, new RdrTouchEventArgs(e));
			}
		}

		protected override void OnGestureZoom(GestureZoomEventArgs e) {
			base.OnGestureZoom(e);
			if (this.伸縮操作した != null) {
				this.伸縮操作した(this, new RdrGestureZoomEventArgs(e));
			}
		}

		protected override void OnGesturePan(GesturePanEventArgs e) {
			base.OnGesturePan(e);
			if (this.移動操作した != null) {
				this.移動操作した(this, new RdrGesturePanEventArgs(e));
			}
		}

		protected override void OnGestureRotate(GestureRotateEventArgs e) {
			base.OnGestureRotate(e);
			if (this.回転操作した != null) {
				this.回転操作した(this, new RdrGestureRotateEventArgs(e));
			}
		}

		protected override void OnGestureTwoFingerTap(EventArgs e) {
			base.OnGestureTwoFingerTap(e);
			if (this.二本指タップした != null) {
				this.二本指タップした(this, EventArgs.Empty);
			}
		}

		protected override void OnGesturePressAndTap(EventArgs e) {
			base.OnGesturePressAndTap(e);
			if (this.プレスアンドタップした != null) {
				this.プレスアンドタップした(this, EventArgs.Empty);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			// The pointer is converted to figure coordinates, only the topmost hit figure receives
			// the event, and base handlers also get the converted position.
			Point p = 座標実(e.Location);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			for (int i = 図形リスト.Count - 1; i > -1; i--) {
				キャンバス図形 item = 図形リスト[i];
				if (item.IsOn(p)) {
					item.RouteMouseDown(me);
					break;
				}
			}
			base.OnMouseDown(me);
		}

		protected override void OnMouseMove(MouseEventArgs e) {
			Point p = 座標実(e.Location);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			for (int i = 図形リスト.Count - 1; i > -1; i--) {
				キャンバス図形 item = 図形リスト[i];
				if (item.IsOn(p)) {
					item.RouteMouseMove(me);
					break;
				}
			}
			base.OnMouseMove(me);
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			Point p = 座標実(e.Location);
			MouseEventArgs me = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);
			for (int i = 図形リスト.Count - 1; i > -1; i--) {
				キャンバス図形 t = 図形リスト[i];
				if (t.IsOn(p)) {
					t.RouteMouseUp(me);
					break;
				}
			}
			base.OnMouseUp(me);
		}

		///////////////////////////////////////////////////////////////////////
		// 便利関数
		///////////////////////////////////////////////////////////////////////

		[除外]
		public Point GetAbsolute(Point child) {
			return child;
		}

		private Point 座標実(Point p) {
			Point t = p;
			// Adding the negated scroll offset turns the client point into a content point before
			// scaling. Example: a click at 50,40 scrolled by (-100,0) at scale 1.5 becomes 150,40
			// and then 100,27.
			if (this.AutoScrollPosition != Point.Empty) {
				t.X += -this.AutoScrollPosition.X;
				t.Y += -this.AutoScrollPosition.Y;
			}
			float s = this.ambient_倍率;
			return new Point(ToScaledCoordinate(t.X, s), ToScaledCoordinate(t.Y, s));
		}

		internal static int ToScaledCoordinate(int value, float scale) {
			// Rounds up when the fraction exceeds 0.4. Examples: 10/1.5 = 6.67 gives 7; 13/3 =
			// 4.33 gives 4. Negative quotients truncate toward zero.
			if (scale == 1) {
				return value;
			}
			float s = value / scale;
			int i = (int)s;
			if (s - i > 0.4) {
				return i + 1;
			}
			return i;
		}
		
		///////////////////////////////////////////////////////////////////////
		// ICanvasContainer
		///////////////////////////////////////////////////////////////////////
		
		[除外]
		void ICanvasContainer.SetMostTop(キャンバス図形 o) {
			// A figure not yet in the list is appended anyway; neither reorder method repaints.
			図形リスト.Remove(o);
			図形リスト.Add(o);
		}
		
		[除外]
		void ICanvasContainer.SetMostBottom(キャンバス図形 o) {
			図形リスト.Remove(o);
			図形リスト.Insert(0, o);
		}
		
		[除外]
		キャンバス ICanvasContainer.GetRoot() {
			return this;
		}
		
		[除外]
		void ICanvasContainer.AutoRedraw() {
			if ((自動的に更新を行う == true) && (アンビエントを抑制 == false)) {
				更新();
			}
		}
		
		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value) {
			// Only named child controls that implement ILanderoClass are found.
			if (this.Controls.ContainsKey(key)) {
				value = this.Controls[key] as ILanderoClass;
			} else {
				value = null;
			}
			return value != null;
		}

		[非生成]
		public object[] 子部品一覧 {
			get {
				// Returns a snapshot array; later changes to Controls do not affect it.
				object[] o = new object[this.Controls.Count];
				this.Controls.CopyTo(o, 0);
				return o;
			}
		}

		public CanvasDrawer GetDrawer() {
			if (this.描画器 == null) {
				this.描画器 = new CanvasDrawer(this);
			}
			return this.描画器;
		}

		public Size CanvasSize {
			get {
				return this.Size;
			}
		}

		internal SizeF MeasureText(string value, Font font) {
			if (this.canvasgraphics == null) {
				this.canvasgraphics = this.CreateGraphics();
			}
			return this.canvasgraphics.MeasureString(value, font);
		}
		
		string IObjectContainer.Name {
			get {
				return this.Name;
			}
		}

		void IDrawPanel.Invalidate(Rectangle rect) {
			base.Invalidate(rect);
		}

		Graphics IDrawPanel.CreateGraphics() {
			return base.CreateGraphics();
		}

		/////////////////////////////////////////////////////////////////////////////
		// イベント引数
		/////////////////////////////////////////////////////////////////////////////
		[非表示]
		public class RdrTouchEventArgs : LanderoEventArgs<TouchEventArgs> {
			/// <summary>
			/// These wrappers keep the platform arguments and expose selected fields of them under
			/// these property names.
			/// </summary>
			public RdrTouchEventArgs(TouchEventArgs e) :
				base(e) {

				this.e = e;
			}

			public int 横 {
				get {
					return e.LocationX;
				}
			}

			public int 縦 {
				get {
					return e.LocationY;
				}
			}

			public int 番号 {
				get {
					return e.Id;
				}
			}
		}

		[非表示]
		public class RdrGestureZoomEventArgs : LanderoEventArgs<GestureZoomEventArgs> {
			public RdrGestureZoomEventArgs(GestureZoomEventArgs e) :
				base(e) {

				this.e = e;
			}

			public double 倍率 {
				get {
					return e.ZoomFactor;
				}
			}
		}

		[非表示]
		public class RdrGesturePanEventArgs : LanderoEventArgs<GesturePanEventArgs> {
			public RdrGesturePanEventArgs(GesturePanEventArgs e) :
				base(e) {

				this.e = e;
			}

			public int 増減幅 {
				get {
					return e.DeltaX;
				}
			}

			public int 増減高さ {
				get {
					return e.DeltaY;
				}
			}
		}

		[非表示]
		public class RdrGestureRotateEventArgs : LanderoEventArgs<GestureRotateEventArgs> {
			public RdrGestureRotateEventArgs(GestureRotateEventArgs e) :
				base(e) {

				this.e = e;
			}

			public double 角度 {
				get {
					return e.Angle;
				}
			}

			public Point 回転軸 {
				get {
					// Combines the gesture centre coordinates into a single point.
					return new Point(e.CenterX, e.CenterY);
				}
			}
		}
	}
}
