/*
 * A Windows Forms form exposed to scripts. Its Japanese-named methods and properties carry the
 * script attributes, and most of them forward to Form members. Framework events are relayed to
 * script handlers through private delegate fields before the base method raises the normal event.
 * Drawing goes through an off-screen image, fImage: GetCanvas grows it on demand, OnPaint copies
 * it to the screen and 印刷 prints it. Once SetHost has set a ScriptEngine, the form honours its
 * design mode and leaves the engine's fForms list when it is closed or disposed, and closing the
 * last form stops the engine.
 */
using System;
using System.Collections.Generic;
using Landero.RuntimeModel;
using System.Windows.Forms;
using System.Drawing;
using Landero.CoreLibrary.Drawing;
using System.ComponentModel;
using Landero.Properties;
using System.Runtime.InteropServices;

namespace Landero.CoreLibrary
{
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(Form))]
	[種類(DocUrl = "html/core/window.htm")]
	[コード出力("", false)]
	[メインスレッド]
	[DefaultEvent("開いた")]
	public class ウィンドウ : Form, ISetHost, IObjectContainer, IObjectCollection
		, ILanderoClass
        , ILanderoCanvas
	{
		/// <summary>
		/// Used by 移動 to send the window a system command, through SendMessage, that starts a move.
		/// </summary>
		const int WM_SYSCOMMAND = 0x112;
		const int SC_MOVE = 0xF010;

		#region 内部変数
		[DllImport("User32.dll")]
		public static extern bool SetCapture(IntPtr hWnd);
		[DllImport("User32.dll")]
		public static extern bool ReleaseCapture();
		[DllImport("User32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
		[DllImport("user32.dll")]
		private static extern int FlashWindowEx(ref FLASHWINFO p0);
		private System.Drawing.Printing.PrintDocument fDocument;
		private Landero.RuntimeModel.プロデルアイコン fProdIcon;
		/// <summary>
		/// Read only by WndProc, which alters one message result while this is true.
		/// </summary>
		private bool fドラッグ可能 = false;
		/// <summary>
		/// Set by SetHost; while it is null, 表示 shows the window without the design-mode checks.
		/// </summary>
		private ScriptEngine fHost;
		private System.Windows.Forms.ErrorProvider fErrorProvider;
		#endregion

		/// <summary>
		/// ウインドウ部品を生成する
		/// </summary>
		public ウィンドウ()
		{
			this.Text = "ウィンドウ";
			this.Icon = Resources.landeroicon;
			// All painting is done by OnPaint into a back buffer.
			SetStyle(
				ControlStyles.UserPaint
				| ControlStyles.AllPaintingInWmPaint
				| ControlStyles.DoubleBuffer
				, true);
		}
		#region ■メソッド

		#region 表示/非表示にする/可視
		/// <summary>
		/// ウィンドウを表示する
		/// </summary>
		[動詞("表示"), 自分("を")]
		public void 表示([へ][省略] string フラグ)
		{
			if (fHost == null)
			{
				Show();
				return;
			}
			// In design mode the window is never shown; a disposed window is left alone, because
			// Show would throw.
			if (fHost.IsDesign) return;
			if (this.IsDisposed) return;
			if (フラグ=="常に手前")
			{
				TopMost = true;
			}
			Show();
			// Lets pending messages run so the window paints before the script goes on.
			Application.DoEvents();
		}
        /// <summary>
        /// Layout passed to FlashWindowEx; the field order, and cbSize set from Marshal.SizeOf,
        /// must match what the native call expects.
        /// </summary>
        public struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}
        public const uint FLASHW_STOP = 0;
        public const uint FLASHW_CAPTION = 0x00000001;
        public const uint FLASHW_TRAY = 0x00000002;
        public const uint FLASHW_ALL = FLASHW_CAPTION | FLASHW_TRAY;
        public const uint FLASHW_TIMER = 0x00000004;
        public const uint FLASHW_TIMERNOFG = 0x0000000C;

		/// <summary>
		/// ウィンドウを点滅させる
		/// </summary>
		[自分("を")]
		public void 点滅させる()
		{
			FlashWindow(FLASHW_ALL,0);
		}
		/// <summary>
		/// ウィンドウを点滅させる
		/// </summary>
		[自分("を")]
		public void 点滅させる([助数詞("回")] int 点滅回数)
		{
			FlashWindow(FLASHW_ALL, (uint)点滅回数);
		}
		private void FlashWindow(uint point,uint times)
		{
			FLASHWINFO p = new FLASHWINFO();
			p.cbSize = (uint)Marshal.SizeOf(p);
			p.hwnd = this.Handle;
			p.dwFlags = point;
			p.uCount = times;
			p.dwTimeout = 0;
			FlashWindowEx(ref p);
		}
		/// <summary>
		/// ウィンドウを表示する
		/// </summary>
		[手順名("ダイアログで", "表示"),自分("を")]
		public void ダイアログで表示()
		{
			if (fHost != null && fHost.IsDesign) return;
			// ShowDialog throws on a window that is already visible, so the window is hidden
			// first; the call then blocks until the dialog closes.
			if (Visible) Visible = false;
			ShowDialog();
			Application.DoEvents();
		}
		/// <summary>
		/// ウィンドウを前面に表示する
		/// </summary>
		[動詞("選択"), 自分("を")]
		public void 選択()
		{
			this.Activate();
		}
		/// <summary>
		/// ウィンドウを非表示にする
		/// </summary>
		[動詞("隠す"), 自分("を")]
		public void 隠す()
		{
			this.Hide();
		}
		#endregion
		#region 開閉

		/// <summary>
		/// ウィンドウを閉じる
		/// </summary>
		[手順("閉じる"), 自分("を")]
		public void 閉じろ()
		{
			Close();
		}
		#endregion
		#region 表示を更新する
        /// <summary>
		/// ウィンドウの表示を更新する
		/// </summary>
		[自分("を"), 手順("再描画")]
		public void 再描画()
		{
			Refresh();
		}
		#endregion

		#region サイズと表示状況
		/// <summary>
		/// ウィンドウを標準のサイズにする
		/// </summary>
		[自分("を")]
        [手順名("元のサイズに","戻す")]
		public void 元のサイズに戻す()
		{
			WindowState = FormWindowState.Normal;
		}
		/// <summary>
		/// ウィンドウを標準のサイズにする
		/// </summary>
		[手順("標準化"), 自分("を")]
		public void 標準化()
		{
			WindowState = FormWindowState.Normal;
		}
		/// <summary>
		/// ウィンドウを最大化する
		/// </summary>
		[手順("最大化"), 自分("を")]
		public void 最大化()
		{
			WindowState = FormWindowState.Maximized;
		}
		/// <summary>
		/// ウィンドウを最小化する
		/// </summary>
		[手順("最小化"), 自分("を")]
		public void 最小化()
		{
			WindowState = FormWindowState.Minimized;
		}
		#endregion

		#region 部品を作る
		/// <summary>
		/// 部品を定義して、名前をつけて貼る
		/// </summary>
		[手順("作る"), 自分("へ")]
		public object 作る([という][省略] PVariableName 名前, [を] PTypeName 部品名)
		{
			// A name already used by a child control is an error, raised before anything is
			// created.
			if (Controls.ContainsKey(名前))
			{
				throw new ResourceRuntimeException(309, 名前);
			}
			object result = 部品名.CreateObject(名前);
            if (result == null) return null;

			Control control;
            // A script-defined object keeps its framework object in ManagedObject; the value
            // returned below is still the wrapper.
            if (result is PObjectConstruct)
            {
                control = ((PObject)result).ManagedObject as Control;
            }
            else
            {
				control = result as Control;
			}

			// Menus are added as children and made the main menu. Context menus are only
			// registered with the site container, not added to Controls. Another ウィンドウ, or an
			// object that is not a control, is returned without being attached.
			if (control is メニュー)
			{
				Controls.Add(control);
				// Registration with Site.Container happens only when the form has a site.
				if (Site != null)
				{
					Site.Container.Add(control, 名前);
				}
				MainMenuStrip = (MenuStrip)(control as メニュー);
			}
			else if (control is コンテキストメニュー)
			{
				if (Site != null)
				{
					Site.Container.Add(control, 名前);
				}
			}
			else if (!(control is ウィンドウ) && control != null)
			{
				try
				{
					if (Site != null && control != null)
					{
						Site.Container.Add(control, 名前);
					}
					Controls.Add(control);
				}
				catch (Exception e)
				{
					// Failures while attaching are rethrown as LanderoException, wrapping the
					// original.
					throw new LanderoException(e);
				}
				control.Show();
			}
			return result;
		}
		/// <summary>
		/// 部品を定義して、名前をつけて貼る
		/// </summary>
		[自分("へ"), 手順("作る")]
		public object として作る([として] PVariableName 名前, [を] PTypeName 部品名)
		{
			// Same as 作る; it only offers the として wording to the script.
			return 作る(名前, 部品名);
		}
		/// <summary>
		/// 部品を定義して、名前をつけて貼る
		/// </summary>
		[手順("貼る"), 自分("へ")]
		public object 貼る([という] PVariableName 名前, [を] PTypeName 部品名)
		{
			return 作る(名前, 部品名);
		}
		#endregion

		#region 部品を貼る

		/// <summary>
		/// 部品を貼る
		/// </summary>
		[自分("へ"), 手順("貼る")]
		public void 貼る([を] Control 部品)
		{
			Controls.Add(部品);
		}
		#endregion

		#region 部品を剥がす

		/// <summary>
		/// 部品を剥がす
		/// </summary>
		[動詞("剥がす", 固定 = true, よみ = "はがす"), 自分("から")]
		public void 剥がす([を] Control 部品)
		{
			Controls.Remove(部品);
		}
		#endregion

		#region 部品を消す

		/// <summary>
		/// 指定した名前の部品を消す
		/// </summary>
		[自分("から")]
		public void 消す([を]string 名前)
		{
			if (Controls.ContainsKey(名前))
			{
				Controls.RemoveByKey(名前);
				return;
			}
			// Unlike 剥がす, both 消す overloads throw when nothing matches.
			throw new LanderoException("指定した名前のウィンドウ部品は見つかりません。");
		}
		/// <summary>
		/// 部品を消す
		/// </summary>
		[自分("から")]
		public void 消す([を]Control 部品)
		{
			if (Controls.Contains(部品))
			{
				Controls.Remove(部品);
				return;
			}
			throw new LanderoException("ウィンドウ部品はありません。");
		}

		/// <summary>
		/// ウィンドウに貼っているすべての部品を消す
		/// </summary>
		[動詞("すべて消す", "クリア"), 自分("を")]
		public void すべて消す()
		{
			Controls.Clear();
			if (fImage != null)
			{
				// The canvas image is also wiped to the background colour, so drawn shapes go
				// along with the controls.
				System.Drawing.Graphics.FromImage(fImage).Clear(BackColor);
			}
		}
		#endregion

		#region 印刷する

		/// <summary>
		/// プリントダイアログを表示して
		/// ウィンドウイメージを印刷する
		/// </summary>
		[自分("を"), 手順名("確認して","印刷")]
		public void 確認して印刷()
		{
			System.Windows.Forms.PrintDialog dialog = new PrintDialog();
			// The document is shared with 印刷, so 印刷 prints to the printer picked in the dialog.
			if (fDocument == null)
			{
				fDocument = new System.Drawing.Printing.PrintDocument();
			}
			dialog.Document = fDocument;
			if (dialog.ShowDialog() == DialogResult.Cancel) return;
			印刷();
		}
		/// <summary>
		/// ウィンドウイメージを印刷する
		/// </summary>
		[手順("印刷"), 自分("を")]
		public void 印刷()
		{
			if (fDocument == null)
			{
				fDocument = new System.Drawing.Printing.PrintDocument();
			}
			fDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(f印刷);
			fDocument.Print();
		}
		void f印刷(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			if (fImage != null)
			{
				// Prints the canvas stretched to the page margins, on one page; without a canvas
				// the page stays blank.
				e.Graphics.DrawImage(fImage, e.MarginBounds);
			}
			e.HasMorePages = false;
		}
		#endregion

		#region 指摘を消す
		[自分("から")]
		[手順名("指摘を", "すべて消す")]
		public void 指摘をすべて消す()
		{
			if (fErrorProvider != null)
			{
				fErrorProvider.Clear();
			}
		}
		#endregion

		#region 移動
		/// <summary>
		/// ウィンドウを移動する
		/// </summary>
		[動詞("移動"), 自分("を")]
		public void 移動()
		{
			// The move request goes to the window itself as a WM_SYSCOMMAND message.
			SetCapture(Handle);
			ReleaseCapture();
			SendMessage(Handle, WM_SYSCOMMAND, SC_MOVE + 2, 0);
		}
		#endregion
		#endregion

		#region ■プロパティ

		#region ウィンドウの属性
		/// <summary>
		/// ウィンドウのタイトル(無名でもok)
		/// </summary>
		[非生成]
		public string タイトル
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}
		/// <summary>
		/// 面で示さないときはfalse、示すときはtrueを指定する
		/// </summary>
		public bool タスクバー表示
		{
			get
			{
				return ShowInTaskbar;
			}
			set
			{
				ShowInTaskbar = value;
			}
		}

		/// <summary>
		/// ウィンドウの背景色
		/// </summary>
		public System.Drawing.Color 背景色
		{
			get
			{
				return BackColor;
			}
			set
			{
				BackColor = value;
				// An MDI container shows its MdiClient over the background, so the client gets the
				// colour too; GetMdiClient finds it in Controls.
				if (IsMdiContainer)
				{
					MdiClient client = GetMdiClient();
					client.BackColor = value;
				}
			}
		}
		
		/// <summary>
		/// ウィンドウの背景画像
		/// </summary>
		public System.Drawing.Image 背景画像
		{
			get
			{
				return BackgroundImage;
			}
			set
			{
				BackgroundImage = value;
			}
		}

		/// <summary>
		/// ウィンドウのアイコン
		/// </summary>
		public プロデルアイコン アイコン
		{
			set
			{
				fProdIcon = value;
				Icon = value.IconImage;
			}
			get
			{
				// When the script has set no icon, each read makes a new wrapper around the
				// current Icon.
				if (fProdIcon == null) return new プロデルアイコン(Icon);
				return fProdIcon;
			}
		}

		/// <summary>
		/// ウィンドウの左上の隅の位置
		/// </summary>
		[非生成]
		public System.Drawing.Point 位置
		{
			get
			{
				return Location;
			}
			set
			{
				// With WindowsDefaultLocation the system picks the position when the form is
				// shown, so the start position is switched to Manual for the new Location to hold.
				if (StartPosition == FormStartPosition.WindowsDefaultLocation)
				{
					StartPosition = FormStartPosition.Manual;
				}
				Location = value;
			}
		}
		/// <summary>
		/// ウィンドウの大きさ
		/// </summary>
		[非生成]
		public System.Drawing.Size 大きさ
		{
			get
			{
				return Size;
			}
			set
			{
				Size = value;
			}
		}
		public System.Drawing.Rectangle 位置と大きさ
		{
			get
			{
				return new System.Drawing.Rectangle(Location, Size);
			}
			set
			{
				// Goes through 位置, so the start-position rule above applies here too.
				位置 = value.Location;
				大きさ = value.Size;
			}
		}
		public System.Drawing.Size 内部領域大きさ
		{
			get
			{
				return ClientSize;
			}
			set
			{
				ClientSize = value;
			}
		}

		public int 透明度
		{
			get
			{
				// A percentage: setting 50 gives an Opacity of 0.5, and on reading the product is
				// truncated to an int.
				return (int)(Opacity * 100);
			}
			set
			{
				Opacity = (double)value / 100;
			}
		}
		public Color 透明色
		{
			get
			{
				return TransparencyKey;
			}
			set
			{
				TransparencyKey = value;
			}
		}
		public Cursor マウスカーソル
		{
			get
			{
				return Cursor;
			}
			set
			{
				Cursor = value;
			}
		}

		/// <summary>
		/// マウスカーソルを待ち状態スタイルにするかどうか
		/// </summary>
		[非生成]
		public bool 待ち状態
		{
			get
			{
				return UseWaitCursor;
			}
			set
			{
				UseWaitCursor = value;
			}
		}
		/// <summary>
		/// ウィンドウがいつも表示番目にあるかどうか
		/// </summary>
		public bool 最前面
		{
			get
			{
				return TopMost;
			}
			set
			{
				TopMost = value;
			}
		}

		/// <summary>
		/// 枠付の種類
		/// </summary>
		public System.Windows.Forms.FormBorderStyle 種類
		{
			get
			{
				return FormBorderStyle;
			}
			set
			{
				FormBorderStyle = value;
				// A fixed dialog frame also removes the minimize and maximize boxes; switching to
				// another style later does not restore them.
				if (FormBorderStyle == System.Windows.Forms.FormBorderStyle.FixedDialog)
				{
					MinimizeBox = false;
					MaximizeBox = false;
				}
			}
		}

		/// <summary>
		/// 最大化ボタンがついているかどうか
		/// </summary>
		public bool 最大化ボタン
		{
			get
			{
				return MaximizeBox;
			}
			set
			{
				MaximizeBox = value;
			}
		}
		/// <summary>
		/// 最小化ボタンがついているかどうか
		/// </summary>
		public bool 最小化ボタン
		{
			get
			{
				return MinimizeBox;
			}
			set
			{
				MinimizeBox = value;
			}
		}
		/// <summary>
		/// コントロールボックスがついているかどうか
		/// </summary>
		public bool コントロールボックス
		{
			get
			{
				return ControlBox;
			}
			set
			{
				ControlBox = value;
			}
		}
		/// <summary>
		/// ウィンドウが表示される位置の属性
		/// </summary>
		public FormStartPosition 初期位置
		{
			get
			{
				return StartPosition;
			}
			set
			{
				StartPosition = value;
			}
		}
		/// <summary>
		/// [Enter]で決定期間を代行する決定ボタンを設定する
		/// </summary>
		public Button 決定ボタン
		{
			get
			{
				// An accept button that is not a Button reads as null.
				return AcceptButton as Button;
			}
			set
			{
				AcceptButton = value;
			}
		}
		/// <summary>
		/// [ESC]で取消ボタンを代行する取消ボタンを設定する
		/// </summary>
		public Button 取消ボタン
		{
			get
			{
				return CancelButton as Button;
			}
			set
			{
				CancelButton = value;
			}
		}
		/// <summary>
		/// キーイベントを部品より先に発生させるかどうか
		/// </summary>
		public bool 部品キーイベント
		{
			get
			{
				return KeyPreview;
			}
			set
			{
				KeyPreview = value;
			}
		}

		#endregion

		#region プロデル以外で使われている属性
		#region MDI

		[Category("MDI")]
		public bool MDIコンテナ
		{
			get
			{
				return IsMdiContainer;
			}
			set
			{
				IsMdiContainer = value;
			}
		}

		[Category("MDI")]
		public Form MDI親ウィンドウ
		{
			get
			{
				return MdiParent;
			}
			set
			{
				MdiParent = value;
			}
		}

		[非生成]
		[Category("MDI")]
		public Form[] MDI子ウィンドウ一覧
		{
			get
			{
				return MdiChildren;
			}
		}

		[非生成]
		[Category("MDI")]
		public Form MDI選択ウィンドウ
		{
			get
			{
				return ActiveMdiChild;
			}
		}

		[非生成]
		[Category("MDI")]
		public bool MDI子ウィンドウ
		{
			get
			{
				return IsMdiChild;
			}
		}
		#endregion

		public bool ドラッグ可能
		{
			get
			{
				return fドラッグ可能;
			}
			set
			{
				fドラッグ可能 = value;
			}
		}

		public object[] 子部品一覧
		{
			get
			{
				// A copy: later changes to Controls do not alter the returned array, unlike
				// Children.
				object[] result = new object[Controls.Count];
				Controls.CopyTo(result, 0);
				return result;
			}
		}
		#endregion

		#endregion

		#region ■リソース
		[列挙体(typeof(FormStartPosition))]
		public enum 初期状態enum
		{
			/// <summary>
			/// The values mirror FormStartPosition: 手動 is Manual, 中央 CenterScreen and 自動
			/// WindowsDefaultLocation.
			/// </summary>
			手動 = 0,
			中央,
			自動,
		}
		[列挙体(typeof(FormBorderStyle))]
		public enum 種類enum
		{
			/// <summary>
			/// The values equal FormBorderStyle members: 固定 is FixedSingle (1), ダイアログ FixedDialog
			/// (3), 標準 Sizable (4), 固定ツール FixedToolWindow (5) and ツール SizableToolWindow (6);
			/// Fixed3D (2) has no name here.
			/// </summary>
			縁無し = 0,
			固定 = 1,
			ダイアログ = 3,
			固定ツール = 5,
			ツール = 6,
			標準 = 4,
		}
		#endregion

		#region ISetHost メンバ

		public void SetHost(IreHost host)
		{
			// The host must be a ScriptEngine; any other IreHost makes the cast throw.
			fHost = (ScriptEngine)host;
		}
		#endregion

		#region イベント

		#region 閉じる
		LanderoEventHandler f閉じる;
		/// <summary>
		/// ウィンドウを閉じるとき
		/// </summary>
		public event LanderoEventHandler 閉じる
		{
			add
			{
				f閉じる += value;
			}
			remove
			{
				f閉じる -= value;
			}
		}
		protected override void OnClosing(CancelEventArgs e)
		{
			if (f閉じる != null)
			{
				// Script handlers see a wrapper around e; if e.Cancel is set once they return,
				// base.OnClosing is skipped and the Closing event is not raised.
				LanderoCancelEventArgs me = new LanderoCancelEventArgs(e);
				f閉じる(this, me);
				if (e.Cancel) return;
			}
			base.OnClosing(e);
		}
		#endregion

		#region 閉じた
		EventHandler f閉じた;
		/// <summary>
		/// ウィンドウを閉じたとき
		/// </summary>
		public event EventHandler 閉じた
		{
			add
			{
				f閉じた += value;
			}
			remove
			{
				f閉じた -= value;
			}
		}
		protected override void OnClosed(EventArgs e)
		{
			// An MDI child is hidden and detached from its parent before the handlers run.
			if (MdiParent != null)
			{
				Hide();
				MdiParent = null;
			}
			if (f閉じた != null)
			{
				f閉じた(this, e);
			}
			// After the handlers run, the window leaves the engine's list; when that list empties
			// the engine is stopped, before base raises the Closed event.
			if (fHost != null)
			{
				((ScriptEngine)fHost).fForms.Remove(this);
				if (((ScriptEngine)fHost).fForms.Count == 0)
				{
					((ScriptEngine)fHost).Stop();
				}
			}
			base.OnClosed(e);
		}
		#endregion

		#region 描画する
        EventHandler f描画する;
        /// <summary>
		/// ウィンドウを描画するとき
		/// </summary>
		public event EventHandler 描画する
		{
			add
			{
				f描画する += value;
			}
			remove
			{
				f描画する -= value;
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// Script handlers run first, then the canvas is drawn, then base.OnPaint raises Paint,
			// so Paint handlers draw over the canvas.
			if (f描画する != null)
			{
				f描画する(this, e);
			}
			if (fImage != null)
			{
				// BeforePaint and AfterPaint fire only when a canvas image exists, one on each
				// side of the copy.
				if (fBeforePaint != null)
				{
					fBeforePaint(this, e);
				}
				Graphics g = e.Graphics;
				// Source and target are the same clip rectangle in pixels, so the canvas is copied
				// 1:1 from the window's top-left and only the damaged part is redrawn.
				g.DrawImage(fImage, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
                if (fAfterPaint != null)
                {
                    fAfterPaint(this, e);
                }
			}
			base.OnPaint(e);
		}
		#endregion

		#region 開いた
		EventHandler f開いた;
		/// <summary>
		/// ウィンドウをディスプレイに表示するとき
		/// </summary>
		public event EventHandler 開いた
		{
			add
			{
				f開いた += value;
			}
			remove
			{
				f開いた -= value;
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			// Script handlers run before the Load event that base.OnLoad raises.
			if (f開いた != null)
			{
				f開いた(this, e);
			}
			base.OnLoad(e);
		}
		#endregion

		#region 大きさが変化した
		EventHandler f大きさが変化した;
		/// <summary>
		/// ウィンドウの大きさが変わったとき
		/// </summary>
		public event EventHandler 大きさが変化した
		{
			add
			{
				f大きさが変化した += value;
			}
			remove
			{
				f大きさが変化した -= value;
			}
		}
		protected override void OnResize(EventArgs e)
		{
			if (f大きさが変化した != null)
			{
				f大きさが変化した(this, e);
			}
			base.OnResize(e);
		}
		#endregion

		#region アクティブ
		EventHandler fアクティブ;
		/// <summary>
		/// ウィンドウがアクティブになったとき
		/// </summary>
		public event EventHandler アクティブ
		{
			add
			{
				fアクティブ += value;
			}
			remove
			{
				fアクティブ -= value;
			}
		}
		protected override void OnActivated(EventArgs e)
		{
			if (fアクティブ != null)
			{
				fアクティブ(this, e);
			}
			base.OnActivated(e);
		}
		#endregion

		#region 非アクティブ
		EventHandler f非アクティブ;
		/// <summary>
		/// ウィンドウがアクティブでなくなったとき
		/// </summary>
		public event EventHandler 非アクティブ
		{
			add
			{
				f非アクティブ += value;
			}
			remove
			{
				f非アクティブ -= value;
			}
		}
		protected override void OnDeactivate(EventArgs e)
		{
			if (f非アクティブ != null)
			{
				f非アクティブ(this, e);
			}
			base.OnDeactivate(e);
		}
		#endregion

		#region スクロールされた
		EventHandler fスクロールされた;
		/// <summary>
		/// ウィンドウがスクロールされたとき
		/// </summary>
		public event EventHandler スクロールされた
		{
			add
			{
				fスクロールされた += value;
			}
			remove
			{
				fスクロールされた -= value;
			}
		}
		EventHandler f縦スクロールされた;
		/// <summary>
		/// ウィンドウが縦スクロールされたとき
		/// </summary>
		public event EventHandler 縦スクロールされた
		{
			add
			{
				f縦スクロールされた += value;
			}
			remove
			{
				f縦スクロールされた -= value;
			}
		}
		EventHandler f横スクロールされた;
		/// <summary>
		/// ウィンドウが横スクロールされたとき
		/// </summary>
		public event EventHandler 横スクロールされた
		{
			add
			{
				f横スクロールされた += value;
			}
			remove
			{
				f横スクロールされた -= value;
			}
		}

		protected override void OnScroll(ScrollEventArgs se)
		{
			// The general scroll event fires first, then one of the two directional ones; any
			// orientation that is not horizontal counts as vertical.
			if (fスクロールされた != null)
			{
				fスクロールされた(this, se);
			}
			if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				if (f横スクロールされた != null)
				{
					f横スクロールされた(this, se);
				}
			}
			else
			{
				if (f縦スクロールされた != null)
				{
					f縦スクロールされた(this, se);
				}
			}
			base.OnScroll(se); 
		}
		#endregion
		#endregion

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Base handling runs first so its result can be read and changed; while ドラッグ可能 is
			// true, a result of 1 for this message is replaced by 2.
			base.WndProc(ref m);
			if (fドラッグ可能)
			{
				if (m.Msg == 0x0084)
				{
					if (m.Result.ToInt32() == 1)
					{
						m.Result = new IntPtr(2);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposal also drops the window from the engine's list, but unlike OnClosed it never
			// stops the engine.
			if (!IsDisposed && fHost != null)
			{
				((ScriptEngine)fHost).fForms.Remove(this);
			}
			base.Dispose(disposing);
		}

        #region ▽フィールド

        PaintEventHandler fAfterPaint;
        /// <summary>
        /// ウィンドウを描画し終わったとき
        /// </summary>
        [除外]
        public event PaintEventHandler AfterPaint
        {
            add
            {
                fAfterPaint += value;
            }
            remove
            {
                fAfterPaint -= value;
            }
        }

        PaintEventHandler fBeforePaint;
        /// <summary>
        /// ウィンドウを描画したとき
        /// </summary>
        [除外]
        public event PaintEventHandler BeforePaint
        {
            add
            {
                fBeforePaint += value;
            }
            remove
            {
                fBeforePaint -= value;
            }
        }

        /// <summary>
        /// 図形、画像などを追加するキャンパスを参照する
        /// </summary>
        [除外]
        public System.Drawing.Graphics GetCanvas()
        {
            Graphics g;
            // The existing canvas is reused while it covers the whole window Size, border
            // included; otherwise a new bitmap of that Size replaces it.
            if (fImage != null && fImage.Width >= Width && fImage.Height >= Height)
            {
                g = Graphics.FromImage(fImage);
            }
            else
            {
                // Old content is kept at the top-left: a 300×200 canvas under a window grown to
                // 400×200 becomes a 400×200 bitmap with the old pixels copied unscaled. A first
                // canvas starts transparent.
                Image oldImage = fImage;
                fImage = new Bitmap(Size.Width, Size.Height);
                g = Graphics.FromImage(fImage);
                if (oldImage == null)
                {
                    g.Clear(Color.Transparent);
                }
                else
                {
                    g.DrawImageUnscaled(oldImage, Point.Empty);
                }
            }
            // Each call returns a new Graphics on the image, owned by the caller; a window that
            // shrinks keeps the larger image.
            return g;
        }
        Image fImage;
        /// <summary>
        /// キャンバスにセットされているイメージ
        /// </summary>
        [除外]
        public Image CanvasImage
        {
            get
            {
                return fImage;
            }
            set
            {
                // Replaced without a size check; GetCanvas swaps it for a new bitmap when it is
                // smaller than the window.
                fImage = value;
            }
        }

        void ILanderoCanvas.Invalidate(System.Drawing.Rectangle rect)
        {
            base.Invalidate(rect);
        }
        void ILanderoCanvas.Invalidate()
        {
            base.Invalidate();
        }
        bool ILanderoCanvas.Visible
        {
            get
            {
                return Visible;
            }
            set
            {
                Visible = value;
            }
        }

        /// <summary>
        /// Searched before the child controls in TryGeyValue.
        /// </summary>
        Dictionary<string, ILanderoClass> dictionary = new Dictionary<string, ILanderoClass>();
        [除外]
        public bool TryGeyValue(string key, out ILanderoClass value)
        {
            if (dictionary.TryGetValue(key, out value)) return true;
            // A child found by name reports success even when it is not an ILanderoClass, leaving
            // value null.
            if (Controls.ContainsKey(key))
            {
                value = Controls[key] as ILanderoClass;
                return true;
            }
            return false;
        }

        [除外]
        public System.Collections.IList Children
        {
            // The live collection, not a copy like 子部品一覧.
            get { return Controls; }
        }
        string IObjectContainer.Name
        {
            get { return Name; }
        }

        /// <summary>
        /// ウィンドウイメージに表示されているエラー表示
        /// ErrorProviderコンポーネント
        /// </summary>
        [除外]
        public System.Windows.Forms.ErrorProvider GetErrorProvider()
        {
            // Created on first use and then kept; 指摘をすべて消す does nothing until then.
            if (fErrorProvider == null)
            {
                fErrorProvider = new ErrorProvider(this);
                fErrorProvider.BlinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
                fErrorProvider.Icon = Resources.eventlogWarn;
            }
            return fErrorProvider;
        }
        /// <summary>
        /// MDIのクライアント領域を返す
        /// </summary>
        [除外]
        public System.Windows.Forms.MdiClient GetMdiClient()
        {
            // Returns the first MdiClient among the children, or null on a form that is not an MDI
            // container.
            foreach (Control item in Controls)
            {
                if (item is MdiClient)
                {
                    return item as MdiClient;
                }
            }
            return null;
        }
        #endregion
	}
}
