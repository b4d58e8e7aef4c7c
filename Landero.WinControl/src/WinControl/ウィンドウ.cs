/*
 * Implements the script-facing window, a Form whose verbs show, hide, close, print, flash and move
 * it, and whose Japanese properties wrap Form properties. Script event handlers run before the
 * base handlers. 作る builds parts from a type name; it hands a resulting Control to 貼る and puts a
 * シンプルメニュー into Menu. SetHost adds the window to the host's FormManageService list, and
 * OnFormClosed stops the engine when the last non-modal window closes; without a host, the static
 * madeWindows list decides when the process exits. Painting and printing draw through a
 * CanvasDrawer that is made on first use.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Landero;
namespace Landero.WinControl
{
	///<summary>
	///ウィンドウです。
	///ウィンドウの中には、部品を配置することができます。
	///用途に応じて、ウィンドウの種類を変えることができます。
	///</summary>
	[DefaultEvent(nameof(開いた))]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(Form))]
	[種類(DocUrl="/wincontrol/window.htm")]
	[Landero.説明("ウィンドウです。ウィンドウの中には、部品を配置することができます。\r\n\t\t用途に応じて、ウィンドウの種類を変えることができます。")]
	[コード出力("",false)]
	[メインスレッド]
	public class ウィンドウ : Form,ILanderoClass, ISetHost, IObjectContainer, IObjectCollection, IDrawPanel
	{

		/// <summary>
		/// The icon every new window starts with: the entry assembly's 「プロデル」 resource when that
		/// resource is icon bytes, otherwise the shared application icon from ResourceIcons.
		/// </summary>
		static readonly Icon defaultIcon;
		static ウィンドウ(){
			var asm=Assembly.GetEntryAssembly();
			// Only one manifest resource is looked for; for an entry assembly named App it is
			// App.Resources.resources.
			var assemblyName=asm.GetName().Name +"."+ "Resources";

			var names = asm.GetManifestResourceNames();
			foreach(var name in names){
				if(name == assemblyName+".resources")
				{
					// Any failure while reading or decoding the resource is swallowed, which
					// leaves defaultIcon null so that the fallback below applies.
					try{
						var manager = new ResourceManager(assemblyName,asm);
						var resource = manager.GetObject("プロデル");
						// Only a byte[] resource is used; a value of any other type leaves
						// defaultIcon null.
						byte[] bytes = resource as byte[];
						if(bytes != null){
							defaultIcon =new Icon(new MemoryStream(bytes));
						}
				 	}catch(Exception)
				 	{	
				 	}
					break;
				}
			}
			// The fallback is the same instance that SetHost compares Icon against, which is how
			// SetHost tells that no icon has been chosen yet.
			if(defaultIcon==null)
				defaultIcon =ResourceIcons.GetAppIcon();
		}

		/// <summary>
		/// Mirrors the Win32 FLASHWINFO structure passed to FlashWindowEx; its fields are
		/// marshalled in the order declared.
		/// </summary>
		public  struct FLASHWINFO
		{
		    public uint cbSize;
		    public IntPtr hwnd;
		    public uint dwFlags;
		    public uint uCount;
		    public uint dwTimeout;
		}
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		internal extern static bool SetCapture(IntPtr p0);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		internal extern static bool ReleaseCapture();
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		internal extern static int SendMessage( IntPtr p0, int p1, int p2, int p3 );
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern int FlashWindowEx(ref FLASHWINFO pwfi);
		/// <summary>
		/// Values for FLASHWINFO.dwFlags; 点滅させる uses FLASHW_ALL, which flashes both the caption and
		/// the taskbar button.
		/// </summary>
		public const uint FLASHW_STOP=0;
		public const uint FLASHW_CAPTION=0x00000001;
		public const uint FLASHW_TRAY=0x00000002;
		public const uint FLASHW_ALL=(FLASHW_CAPTION | FLASHW_TRAY);
		public const uint FLASHW_TIMER=0x00000004;
		public const uint FLASHW_TIMERNOFG=0x0000000C;
		/// <summary>
		/// Counts 初期化開始 calls that no 初期化終了 has matched yet; layout stays suspended and OnResize
		/// raises no 大きさが変化した while the count is above zero.
		/// </summary>
		byte suspendResumeLayoutCount;
		/// <summary>
		/// Set by SetHost. It is null when the window runs without a host, and then 表示 shows the
		/// window directly and closing is handled through madeWindows.
		/// </summary>
		IreHost Host;
		//作られてまだ閉じていないウィンドウ (エンジンのないコンパイルされたプログラムは、これが無くなると終わる)
		static readonly System.Collections.Generic.List<Form> madeWindows = new System.Collections.Generic.List<Form>();
		public ウィンドウ()
		{
			// Every window constructed joins madeWindows. Dispose removes it, and so does
			// OnFormClosed when there is no host.
			madeWindows.Add(this);
			Text = "ウィンドウ";
			this.AutoScaleMode = AutoScaleMode.Dpi;
			// All painting is done in WM_PAINT into a back buffer, so OnPaint's handler, the
			// canvas drawing and the base painting come out in one pass.
			this.SetStyle(ControlStyles.UserPaint|ControlStyles.AllPaintingInWmPaint|ControlStyles.DoubleBuffer,true);
			// SetHost may still replace this icon, but only while it is the shared application
			// icon.
			this.Icon = defaultIcon;
		}
		#region プロデル手順
		///<summary>
		///ウィンドウを画面に表示します
		///</summary>
		[Landero.説明("ウィンドウを画面に表示します")]
		[自分を()]
		[動詞("表示")]
		public void 表示([へ][省略]string フラグ)
		{
			if(Host==null) {
				base.Show();
			}else{
				// When the host offers an IPDesignerSite, the window is not shown.
				if(Host.GetSerivce<IPDesignerSite>()!=null) {
					return;
				}
				if(IsDisposed) {
					return;
				}
				// 最前面 is the only flag read here; it sets TopMost before the window is shown, and
				// nothing here clears it again.
				if(フラグ=="最前面") {
					TopMost = true;
				}
				base.Show();
				//メッセージループの中 (イベントの手順) では、ループに任せる (ここで処理すると待機を終わらせる知らせが消える)
				if(!Application.MessageLoop)
					Application.DoEvents();
			}
		}
		///<summary>
		///ウィンドウを画面に表示します
		///</summary>
		[Landero.説明("ウィンドウを画面に表示します")]
		[自分を()]
		[手順名(new[]{"ダイアログで","表示"})]
		public void ダイアログで表示()
		{
			// Skipped under a designer site, as 表示 is. A window that is already visible is hidden
			// first, because ShowDialog refuses a form that is already visible.
			if(Host!=null && Host.GetSerivce<IPDesignerSite>()!=null) {
				return;
			}
			if(Visible) {
				Visible = false;
			}
			if(!IsDisposed) {
				base.ShowDialog();
			}
			// Processes pending messages once the modal loop has ended.
			Application.DoEvents();
		}
		///<summary>
		///ウィンドウを選択します
		///</summary>
		[Landero.説明("ウィンドウを非表示にします")]
		[自分を()]
		[動詞("選択")]
		public void 選択()
		{
			Activate();
		}
		///<summary>
		///ウィンドウを非表示にします
		///</summary>
		[Landero.説明("ウィンドウを非表示にします")]
		[自分を()]
		[動詞("隠す")]
		public void 隠す()
		{
			base.Hide();
		}
		///<summary>
		///ウィンドウを閉じます
		///</summary>
		[Landero.説明("ウィンドウを閉じます")]
		[自分を()]
		[動詞("閉じる")]
		public void 閉じろ()
		{
			Close();
		}
		///<summary>
		///ウィンドウの絵を再表示します
		///</summary>
		[Landero.説明("ウィンドウの絵を再表示します")]
		[自分を()]
		[動詞("再描画")] 
		public void 再描画()
		{
			base.Refresh();
		}
		///<summary>
		///ウィンドウを元のサイズに戻します
		///</summary>
		[Landero.説明("ウィンドウを元のサイズに戻します")]
		[自分を()]
		[手順名(new[]{"元のサイズに","戻す"})]
		public void 元のサイズに戻す()
		{
			this.WindowState = FormWindowState.Normal;
		}
		///<summary>
		///ウィンドウを元のサイズに戻します
		///</summary>
		[Landero.説明("ウィンドウを元のサイズに戻します")]
		[自分を()]
		[動詞("標準化")]
		public void 標準化()
		{
			this.WindowState = FormWindowState.Normal;
		}
		///<summary>
		///ウィンドウを最大化します
		///</summary>
		[Landero.説明("ウィンドウを最大化します")]
		[自分を()]
		[動詞("最大化")]
		public void 最大化()
		{
			this.WindowState = FormWindowState.Maximized;
		}
		///<summary>
		///ウィンドウを最小化します
		///</summary>
		[Landero.説明("ウィンドウを最小化します")]
		[自分を()]
		[動詞("最小化")]
		public void 最小化()
		{
			this.WindowState = FormWindowState.Minimized;
		}
		///<summary>
		///ウィンドウ上にオブジェクトを作成します
		///</summary>
		[Landero.説明("ウィンドウ上にオブジェクトを作成します")]
		[自分へ()]
		[動詞("作る")]
		[部品生成]
		public object 作る([というAttribute][省略]PVariableName 名前,[を] PTypeName 部品名)
		{
			// A name that a child control already uses raises error 309 with that name, before
			// anything is created.
			if(this.Controls.ContainsKey(名前)){
				throw new LanderoException(309,new object[]{名前});
			}
			var obj= 部品名.CreateObject<ILanderoValue>(名前);
			if((obj is IPManagedValue))
			{
				var managed = (obj as IPManagedValue);
				Control control;
				// A Control is pasted onto the window. A シンプルメニュー is not a Control, so it becomes
				// this window's Menu instead. Any other managed object is only returned.
				if(managed.ManagedObject is System.Windows.Forms.Control){
					control = managed.ManagedObject as System.Windows.Forms.Control;
				}else if(managed.ManagedObject is シンプルメニュー){
					var menu  = (managed.ManagedObject as シンプルメニュー);
					Menu = menu;
					control = null;
				}else{
					control = null;
				}
				// A newly created ウィンドウ is never pasted into this window; it stays a separate
				// window.
				if((control is ウィンドウ)==false && control != null){
					貼る(名前,control);
				}
				// When the value wraps a managed object, the IPManagedValue itself is returned.
				return managed;
			}
			return obj;
		}
		///<summary>
		///ウィンドウ上にオブジェクトを作成します
		///</summary>
		[自分へ()]
		[動詞("作る")]
		[部品生成]
		public object として作る([としてAttribute ]PVariableName 名前,[を] PTypeName 部品名)
		{
			// Behaves exactly as 作る; only the particle of the name differs.
			return 作る(名前,部品名);
		}
		///<summary>
		///ウィンドウ上から指定した部品を作成し貼り付けます
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を作成し貼り付けます")]
		[自分へ()]
		[動詞("貼る")]
		[部品生成]
		public object 貼る([というAttribute]PVariableName 名前,[を] PTypeName 部品名)
		{
			// 貼る given a type name creates the part through 作る.
			return 作る(名前,部品名);
		}
		///<summary>
		///ウィンドウ上から指定した部品を貼り付けます
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を貼り付けます")]
		[自分へ()]
		[動詞("貼る")]
		public void 貼る([としてAttribute][省略]PVariableName 名前 ,[を]System.Windows.Forms.Control 部品)
		{

			// When the window is sited in a designer, the part is also added to the site's
			// container, and any failure there is rethrown as a LanderoException.
			if(Site != null) {
				try {
					if(名前 == null) {
						Site.Container.Add(部品);
					} else {
						Site.Container.Add(部品, 名前);
					}
				}catch(Exception e) {
					throw new LanderoException(e);
				}
			}
			// Setting Name is what lets ContainsKey, RemoveByKey, TryGeyValue and 作る's duplicate
			// check find the part later.
			if(名前 != null) {
				部品.Name = 名前;

			}
			// A コンテキストメニュー is named and registered but not added to Controls. A メニュー is added and
			// also becomes MainMenuStrip.
			if(部品 is コンテキストメニュー==false) {
				Controls.Add(部品);
				部品.Show();
				if(部品 is メニュー) {
					MainMenuStrip = 部品 as メニュー;
				}
			}
		}
		///<summary>
		///ウィンドウ上から指定した部品を消します
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を消します")]
		[自分から()]
		[動詞("剥がす",よみ="はがす")]
		public void 剥がす([を]System.Windows.Forms.Control 部品)
		{
			// Unlike 消す, this makes no membership check first.
			Controls.Remove(部品);
		}
		///<summary>
		///ウィンドウ上から指定した部品を消します
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を消します")]
		[自分から()]
		public void 消す([を] string 名前)
		{
			// Looks up the part by its Name, which ControlCollection matches without regard to
			// case; a missing name throws.
			if(Controls.ContainsKey(名前)){
				Controls.RemoveByKey(名前);
			}else{
				throw new LanderoException("その名前の部品は見つかりませんでした");
			}
		}
		///<summary>
		///ウィンドウ上から指定した部品を消します
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を消します")]
		[自分から()]
		public void 消す([を] System.Windows.Forms.Control 部品)
		{
			if(Controls.Contains(部品)){
				Controls.Remove(部品);
			}else{
				throw new LanderoException("その部品は見つかりませんでした");
			}
		}
		///<summary>
		///ウィンドウに貼り付けた画像や部品をすべて削除します
		///</summary>
		[Landero.説明("ウィンドウに貼り付けた画像や部品をすべて削除します")]
		[自分を()]
		[動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			// When a canvas drawer exists, its drawing is also reset to the background colour.
			Controls.Clear();
			if(canvasDrawer != null)
				canvasDrawer.SetBackground(BackColor);
		}
		///<summary>
		///指定したプリンタを選択し、印刷設定を調整して印刷します
		///</summary>
		[自分を()]
		[手順名(new[]{"確認して","印刷"})]
		public void 確認して印刷([へ][省略]プリンタ 印刷先)
		{
			// ep is kept between print calls, so printer settings applied once remain for later
			// prints.
			if(ep==null) {
				ep = new PrintDocument();
			}
			if(印刷先!=null) {
				// The printer's settings and controller objects are assigned onto ep, so the
				// dialog below edits those same objects.
				印刷先.ApplySetting(ep);
			}
			var dlgPrinter = new PrintDialog();
			dlgPrinter.UseEXDialog = true;
			dlgPrinter.Document = ep;
			// Only Cancel stops the job; any other dialog result goes on to print.
			var dlgRes = dlgPrinter.ShowDialog();
			if(dlgRes == DialogResult.Cancel)
				return;
			印刷処理();
		}
		///<summary>
		///プリンターに印刷します
		///</summary>
		[自分を()]
		[動詞("印刷")]
		public void 印刷([へ][省略]プリンタ 印刷先)
		{
			if(ep==null) {
				ep = new PrintDocument();
			}
			if(印刷先!=null) {
				印刷先.ApplySetting(ep);
			}
			印刷処理();
		}
		PrintDocument ep;
		void 印刷処理(){
			if(ep==null) {
				ep= new PrintDocument();
			}
			// The print job takes the window title as its name.
			ep.DocumentName = Text;
			ep.PrintPage+=new PrintPageEventHandler(PrintPageEventHandler);
			ep.Print();
		}
		/// <summary>
		/// Prints one page: the background image scaled to the page bounds, then the canvas drawing
		/// at the page origin. Setting HasMorePages to false ends the job after that page.
		/// </summary>
		private void PrintPageEventHandler(object sender, PrintPageEventArgs e){
			if(BackgroundImage!=null){
				CanvasDrawer.DrawImage(BackgroundImage,e.Graphics,e.PageBounds);
			}
			if(canvasDrawer!=null) {
				GetDrawer();
				canvasDrawer.Draw(e.Graphics,System.Drawing.Rectangle.Empty,Point.Empty);
			}
			e.HasMorePages = false;
		}
		///<summary>
		///指摘状態をすべて解除します
		///</summary>
		[自分から()]
		[手順名(new[]{"指摘を","すべて消す"})]
		public void 指摘をすべて消す()
		{
			// The error provider exists only after GetErrorProvider has been called; before that,
			// there is nothing to clear.
			if(errorProvider!=null)
				errorProvider.Clear();
		}
		///<summary>
		///ウィンドウをドラッグして移動できるようにします
		///</summary>
		[Landero.説明("ウィンドウ上から指定した部品を消します")]
		[自分を()]
		[動詞("移動")]
		public void 移動()
		{
			// After capture is released, WM_SYSCOMMAND with SC_MOVE+HTCAPTION (0xF010+2 = 0xF012)
			// starts a system move of the window, as if its title bar were being dragged.
			SetCapture(this.Handle);
			ReleaseCapture();
			SendMessage(this.Handle,WM_SYSCOMMAND,SC_MOVE+HTCAPTION ,0);
		}
		const int WM_SYSCOMMAND=0x112;
		const int SC_MOVE=0xF010;
		const int HTCAPTION=2;
		///<summary>
		///初期化を開始することを設定して、部品の再配置を抑制します
		///</summary>
		[Landero.説明("初期化を開始することを設定して、部品の再配置を抑制します")]
		[自分を()]
		public void 初期化開始()
		{
			// Only the first of nested calls suspends layout. For example, after two 初期化開始 calls,
			// it takes two 初期化終了 calls before ResumeLayout runs.
			suspendResumeLayoutCount++;
			if(suspendResumeLayoutCount==1)
				SuspendLayout();
		}
		///<summary>
		///初期化を終了することを設定して、部品の自動配置を適用します
		///</summary>
		[Landero.説明("初期化を終了することを設定して、部品の自動配置を適用します")]
		[自分を()]
		public void 初期化終了()
		{
			// When the count is back at zero, ResumeLayout(true) carries out the layout that was
			// held back.
			suspendResumeLayoutCount--;
			if(suspendResumeLayoutCount==0)
				ResumeLayout(true);
		}
		#endregion

		#region プロデル変数
		[Landero.非生成()]
		[Landero.説明("ウィンドウのタイトル","◎")]
		public string タイトル{
			get{return Text;}
			set{Text = value;}
		}
		[Landero.説明("タスクバーに表示するかどうか","◎")]
		[Category("Appearance")]
		public bool タスクバー表示{
			get{return ShowInTaskbar;}
			set{ShowInTaskbar = value;}
		}
		[Landero.説明("ウィンドウの背景色","◎")]
		[Category("Appearance")]
		public Color 背景色{
			get{return BackColor;}
			set{
				BackColor = value;
				// An MDI container's client area is a separate MdiClient control, so it is given
				// the same colour.
				if(IsMdiContainer){
					GetMdiClient().BackColor = value;
				}
			}
		}
		[Landero.説明("背景に表示する画像","◎")]
		[Category("Appearance")]
		public Image 背景画像{
			get{return BackgroundImage;}
			set{BackgroundImage = value;}
		}
		[Landero.説明("背景に表示する画像","◎")]
		[Category("Appearance")]
		public ImageLayout 背景画像配置{
			get{return BackgroundImageLayout;}
			set{BackgroundImageLayout = value;}
		}
		/// <summary>
		/// The icon wrapper the script last set; it is null until アイコン is assigned.
		/// </summary>
		プロデルアイコン icon;
		[Landero.説明("ウィンドウのアイコン","◎")]
		[Category("Appearance")]
		public プロデルアイコン アイコン{
			get{
				// While no icon has been set, each read returns a new wrapper around the current
				// Icon.
				if(icon==null){
					return new プロデルアイコン(Icon);
				}else{
					return icon;}
			}
			set{
				icon = value;
				Icon = value.IconImage;
			}
		}
		[Landero.非生成()]
		[Landero.説明("ウィンドウの位置","◎")]
		public Point 位置{
			get{return Location;}
			set{
				// Under WindowsDefaultLocation, Windows would pick the position when the window is
				// shown, so setting a position switches to Manual.
				if(StartPosition==FormStartPosition.WindowsDefaultLocation)
					StartPosition = FormStartPosition.Manual;
				Location = value;
			}
		}
		[Landero.非生成()]
		[Landero.説明("ウィンドウの大きさ","◎")]
		public Size 大きさ{
			get{return Size;}
			set{Size = value;}
		}
		[Landero.説明("部品の位置と大きさ\r\n\t\t【横】,【縦】,【幅】,【高さ】の形式で表します","◎")]
		[Category("Layout")]
		public Rectangle 位置と大きさ{
			get{
				return new Rectangle(Location,Size);
			}
			set{
				// Goes through 位置 so that the StartPosition switch applies here too.
				位置 = value.Location;
				大きさ = value.Size;
			}
		}
		[Landero.説明("部品の位置と大きさ\r\n\t\t【横】,【縦】,【幅】,【高さ】の形式で表します","◎")]
		[Category("Layout")]
		[System.ComponentModel.DefaultValue("{96,96}")]
		[Landero.生成設定(Last=true)]
		public System.Drawing.SizeF 設計スケール比率{
			get{
				return AutoScaleDimensions;
			}
			set{
				AutoScaleDimensions=value;
			}
		}
		[Landero.説明("ウィンドウの内部領域の大きさ","◎")]
		[Category("Layout")]
		public Size 実質大きさ{
			get{
				return ClientSize;
			}
			set{ClientSize = value;}
		}
		[Landero.説明("ウィンドウの内部領域の大きさ","◎")]
		[Landero.非表示()]
		public Size 内部領域大きさ{
			get{
				return ClientSize;
			}
			set{ClientSize = value;}
		}
		[Landero.説明("ウィンドウの内部領域の大きさ","◎")]
		[Category("Layout")]
		public Size 最大サイズ{
			get{return this.MaximumSize;}
			set{this.MaximumSize=value;}
		}
		[Landero.説明("ウィンドウの内部領域の大きさ","◎")]
		[Category("Layout")]
		public Size 最小サイズ{
			get{return this.MinimumSize;}
			set{this.MinimumSize=value;}
		}
		[Landero.説明("ウィンドウの透明度","◎")]
		[Category("Appearance")]
		public int 透明度{
			// A percentage maps onto Opacity's 0 to 1 range. Setting 50 gives 0.5, and reading
			// rounds, so an Opacity of 0.333 reads as 33.
			get{return (int)Math.Round(Opacity *100);}
			set{Opacity = value/100.0;}
		}
		[Landero.説明("ウィンドウの透明にする色","◎")]
		[Category("Appearance")]
		public Color 透明色{
			get{return TransparencyKey;}
			set{TransparencyKey = value;}
		}
		[Landero.説明("マウスのカーソルの形","◎")]
		[Category("Mouse")]
		public System.Windows.Forms.Cursor マウスカーソル{
			get{return base.Cursor;}
			set{base.Cursor = value;}
		}
		[Landero.説明("常に手前に表示するかどうか","◎")]
		[Category("Layout")]
		public bool 最前面{
			get{return TopMost;}
			set{
				TopMost = value;
			}
		}
		[Landero.説明("ウィンドウの形状\r\n\t\t標準・固定・ツール・固定ツール・ダイアログ・縁無し","◎")]
		[Category("Appearance")]
		public FormBorderStyle 種類{
			get{return FormBorderStyle;}
			set{
				FormBorderStyle = value;
				// A dialog border also drops the minimise and maximise buttons, and switching to
				// another border later does not bring them back.
				if(FormBorderStyle == FormBorderStyle.FixedDialog) {
					MinimizeBox=false;
					MaximizeBox=false;
				}
			}
		}
		[Landero.説明("ウィンドウの形状\r\n\t\t標準・固定・ツール・固定ツール・ダイアログ・縁無し","◎")]
		[Category("Appearance")]
		[Landero.非表示(Landero.VisibilityTarget.LanderoEnglish)]
		public FormWindowState 画面状態{
			get{return WindowState;}
			set{WindowState = value;}
		}
		[Landero.説明("最大化ボタンを表示するかどうか","◎")]
		[Category("Appearance")]
		public bool 最大化ボタン{
			get{return MaximizeBox;}
			set{MaximizeBox = value;}
		}
		[Landero.説明("最小化ボタンを表示するかどうか","◎")]
		[Category("Appearance")]
		public bool 最小化ボタン{
			get{return MinimizeBox;}
			set{MinimizeBox = value;}
		}
		[Landero.説明("左上のアイコンを表示するかどうか","◎")]
		[Category("Appearance")]
		public bool コントロールボックス{
			get{return ControlBox;}
			set{ControlBox = value;}
		}
		[Landero.説明("ウィンドウを表示した際のウィンドウの位置\r\n\t\t手動・中央・自動","◎")]
		[Category("Layout")]
		public FormStartPosition 初期位置{
			get{return StartPosition;}
			set{StartPosition = value;}
		}
		[Landero.説明("エンターキーを押したときに、クリックしたことになるボタン部品","◎")]
		public Button 決定ボタン{
			get{return AcceptButton as Button;}
			set{AcceptButton = value;}
		}
		[Landero.説明("Escボタンを押したときに、クリックしたことになるボタン部品","◎")]
		public Button 取消ボタン{
			get{return CancelButton as Button;}
			set{CancelButton = value;}
		}
		[Landero.説明("ウィンドウ上の部品上でキーが操作された場合、\r\n\t\tウィンドウのキーイベント手順を実行するかどうか","◎")]
		public bool 部品キーイベント{
			get{return KeyPreview;}
			set{KeyPreview=value;}
		}
		[Landero.説明("MDIの親ウィンドウにするかどうか","◎")]
		[Category("MDI")]
		public bool MDIコンテナ{
			get{return IsMdiContainer;}
			set{IsMdiContainer = value;}
		}
		[Landero.説明("表示際のMDIウィンドウ","◎")]
		[Category("MDI")]
		public Form MDI親ウィンドウ{
			get{return MdiParent;}
			set{MdiParent=value;}
		}
		[Landero.説明("MDIの親ウィンドウの場合、子ウィンドウの一覧を取得します","□")]
		[Category("MDI")]
		[Landero.非生成()]
		public Form[] MDI子ウィンドウ一覧{
			get{return this.MdiChildren;}
		}
		[Landero.説明("MDIの親ウィンドウの場合、選択されている子ウィンドウを取得します","□")]
		[Category("MDI")]
		[Landero.非生成()]
		public Form MDI選択ウィンドウ{
			get{return ActiveMdiChild;}
		}
		[Landero.説明("MDIの子ウィンドウであるかどうかを取得します","□")]
		[Category("MDI")]
		[Landero.非生成()]
		public bool MDI子ウィンドウ{
			get{return IsMdiChild;}
		}
		[Landero.説明("ウィンドウをドラッグして移動することができるかどうか","◎")]
		[Category("Mouse")]
		public bool ドラッグ可能{
			get{return movable;}
			set{movable = value;}
		}
		
		[Landero.説明("待ち状態を表すカーソルを表示するかどうか","◎")]
		[Landero.非生成()]
		public bool 待ち状態{
			get{return UseWaitCursor;}
			set{UseWaitCursor = value;}
		}
		public MainMenu シンプルメニュー {
			get{
				return this.Menu;
			}
			set{ this.Menu = value;}
		}
		#endregion
		/// <summary>
		/// Creates and registers the host's FormManageService the first time it is needed, then
		/// adds this window to its list, which OnFormClosed and Dispose keep up to date.
		/// </summary>
		public void SetHost(IreHost host){
			Host = host;
			var winService = host.GetSerivce<FormManageService>();
			if(winService == null){
				winService = new FormManageService();
				host.AddService(winService);
			}
			winService.fWindows.Add(this);
			// A reference comparison. Only a window still on the shared application icon, meaning
			// no entry-assembly icon and none set since, takes the host app's 「プロデル」 resource
			// icon.
			if(Icon == ResourceIcons.GetAppIcon()){
				var appResource = host.GetSerivce<IRdrResourceService>().GetAppResource();
				if(appResource != null){
					object data = appResource.GetData("プロデル");
					if(data != null){
						Icon = IconPConverter.GetCursorFromResource(data);
					}
				}
			}
		}
		#region ウィンドウ上描画のラッパ

		/// <summary>
		/// These IDrawPanel members map directly onto the Form's own Invalidate and CreateGraphics.
		/// </summary>
		void IDrawPanel.Invalidate(Rectangle r) {
			this.Invalidate(r);

		}

		Graphics IDrawPanel.CreateGraphics() {
			return this.CreateGraphics();
		}

		#endregion
		#region プロデルイベント
		public event LanderoEventHandler 閉じる;
		protected override void OnFormClosing (FormClosingEventArgs e)
		{
			// The script handler runs first; if it sets Cancel, base.OnFormClosing and its
			// FormClosing event are skipped.
			if(閉じる!=null){
				var ev =new 窓閉じる時イベント情報( e);
				閉じる(this,ev);
				if(e.Cancel)
					return;
			}
			base.OnFormClosing(e);
		}
		
		public event System.EventHandler 閉じた;

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			// An MDI child is hidden and detached from its parent when it closes.
			if(MdiParent!=null) {
				this.Hide();
				MdiParent = null;
			}
			if(閉じた!=null){
				閉じた(this,new 窓閉じた時イベント情報 (e));
			}
			//ウィンドウが１つも残っていない場合はプロデルの終了するメッセージを送る
			if(Host != null){
				var winService = Host.GetSerivce<FormManageService>();
				winService.fWindows.Remove(this);
				// With a host, closing the last listed window stops the engine, unless this window
				// was shown modally. Without a host, the process exits with code 0 once
				// madeWindows empties, with the same exception for a modal window.
				if(winService.fWindows.Count == 0 && !Modal){
					EngineService gs = Host.GetSerivce<EngineService>();
					if(gs != null){
						gs.Stop();
					}
				}
			}else if(madeWindows.Remove(this) && madeWindows.Count == 0 && !Modal){
				//エンジンのないコンパイルされたプログラムは作ったウィンドウがすべて閉じると終わる
				Environment.Exit(0);
			}
			base.OnFormClosed(e);
		}

		public event System.EventHandler 描画する;
		protected override void OnPaint(PaintEventArgs e)
		{
			if(描画する!=null)
				描画する(this,e);
			
			// The script's handler paints first, and the canvas drawing goes on top of it, limited
			// to the clip rectangle.
			if(canvasDrawer != null){
				canvasDrawer.Draw(e.Graphics,e.ClipRectangle,Point.Empty);
			}
			base.OnPaint(e);
		}

		public event System.EventHandler 開いた;
		protected override void OnLoad(EventArgs e)
		{
			if(開いた!=null)
				開いた(this, e);
			base.OnLoad(e);
		}
		
		public event System.EventHandler 大きさが変化した;
		protected override void OnResize(EventArgs e)
		{
			// Not raised while 初期化開始 is holding layout.
			if(suspendResumeLayoutCount==0 && 大きさが変化した !=null)
				大きさが変化した(this,e);
			base.OnResize(e);
		}

		public event System.EventHandler アクティブ;
		protected override void OnActivated(EventArgs e)
		{
			if(アクティブ!=null)
				アクティブ(this,e);
			base.OnActivated(e);
		}

		public event System.EventHandler 非アクティブ;
		protected override void OnDeactivate(EventArgs e)
		{
			if(非アクティブ!=null)
				非アクティブ(this,e);
			base.OnDeactivate(e);
		}
		
		public event System.EventHandler スクロールされた;
		public event System.EventHandler 縦スクロールされた;
		public event System.EventHandler 横スクロールされた;
		protected override void OnScroll(ScrollEventArgs se) {
			if(スクロールされた!=null)
				スクロールされた(this,se);
			if(se.ScrollOrientation==ScrollOrientation.HorizontalScroll) {
				if(横スクロールされた!=null)
					横スクロールされた(this,se);
			}else{
				if(縦スクロールされた!=null)
					縦スクロールされた(this,se);
			}
			base.OnScroll(se);
		}
		[System.Diagnostics.DebuggerStepThrough()]
		protected override void WndProc(ref Message m) {
			base.WndProc (ref m);
			// 0x84 is WM_NCHITTEST. When ドラッグ可能 is set, a hit on the client area (1) is reported
			// as the caption (2), so dragging anywhere on the window moves it.
			if(movable&& m.Msg==0x84){
				if(m.Result.ToInt32()==1){
						m.Result = (IntPtr)2;	
				}
			}
		}

		protected override void Dispose(bool disposing) {
			// The window leaves madeWindows and, when not already disposed, the host's list as
			// well, so a disposed window no longer counts as open.
			madeWindows.Remove(this);
			if(IsDisposed==false && Host!=null) {
				var winService = Host.GetSerivce<FormManageService>();
				winService.fWindows.Remove(this);
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Set through ドラッグ可能 and read by WndProc.
		/// </summary>
		bool movable;
		
		#endregion
		
		CanvasDrawer canvasDrawer;

		[Landero.除外()]
		public CanvasDrawer GetDrawer(){
			// Made on first use. OnPaint, すべて消す and printing draw the canvas only once it exists.
			if(canvasDrawer==null)
				canvasDrawer = new CanvasDrawer(this);
			return canvasDrawer;
		}
		[Landero.除外()]
		public Size CanvasSize{
			get{return ClientSize;}
		}
		[Landero.除外()]
		public bool TryGeyValue(string key,out ILanderoClass value){
			// A key match returns true even when that control is not an ILanderoClass; the value
			// is null in that case.
			if(Controls.ContainsKey(key)){
				value = Controls[key] as ILanderoClass;
				return true;
			}else{
				value = null;
				return false;
			}
		}
		string IObjectContainer.Name{get{return this.Name;}}
		[Landero.非生成()]
		[Landero.説明("この部品へ追加された部品の一覧を返します")]
		public object[]  子部品一覧{
			get{
				// A snapshot; later changes to Controls do not affect the returned array.
				object[] res = new object[Controls.Count];
				Controls.CopyTo(res,0);
				return res;
			}
		}
		ErrorProvider errorProvider;
		[Landero.除外()]
		public ErrorProvider GetErrorProvider(){
			if(errorProvider==null){
				// Created on demand with the shared error icon; it blinks only when a different
				// error text is set.
				errorProvider = new ErrorProvider(this);
				errorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
				errorProvider.Icon = ResourceIcons.GetErrorIcon();
			}
			return errorProvider;
		}
		[Landero.除外()]
		public MdiClient GetMdiClient(){
			// The MdiClient is present in Controls only for an MDI container; otherwise null is
			// returned.
			foreach(Control ctrl in Controls){
				if(ctrl is MdiClient)
					return ctrl as MdiClient;
			}
			return null;
		}
		/// <summary>
		/// Script names for FormStartPosition values; each member equals the matching Form value,
		/// so a cast converts between them.
		/// </summary>
		[Landero.列挙体(typeof(FormStartPosition))]
		public enum 初期状態enum{
			手動=(int)FormStartPosition.Manual,
			中央=(int)FormStartPosition.CenterScreen,
			自動=(int)FormStartPosition.WindowsDefaultLocation
		}
		[Landero.列挙体(typeof(FormWindowState))]
		public enum 画面状態enum{
			標準=(int)FormWindowState.Normal,
			最小化=(int)FormWindowState.Minimized,
			最大化=(int)FormWindowState.Maximized
		}
		[Landero.列挙体(typeof(FormBorderStyle))]
		public enum 種類enum{
			標準=(int)FormBorderStyle.Sizable,
			固定=(int)FormBorderStyle.FixedSingle,
			ツール=(int)FormBorderStyle.SizableToolWindow,
			固定ツール=(int)FormBorderStyle.FixedToolWindow,
			ダイアログ=(int)FormBorderStyle.FixedDialog,
			縁無し=(int)FormBorderStyle.None
		}
		void 点滅させる(uint flag ,uint count){
			FLASHWINFO fInfo = new FLASHWINFO();
			// cbSize must hold the marshalled size of the structure for FlashWindowEx to accept
			// it.
			fInfo.cbSize = Convert.ToUInt32(System.Runtime.InteropServices.Marshal.SizeOf(fInfo));
			fInfo.hwnd = Handle;
			fInfo.dwFlags = flag;
			fInfo.uCount = count;
			fInfo.dwTimeout = 0;
			FlashWindowEx(ref fInfo);
		}
		[Landero.自分を()]
		public void 点滅させる(){
			点滅させる(FLASHW_ALL,0);
		}
		[Landero.自分を()]
		public void 点滅させる([助数詞("回")]int 点滅回数){
			点滅させる(FLASHW_ALL,(uint)点滅回数);
		}
	}
}
