/*
 * Wraps a Windows Forms control so that Landero code can drive it. SetBaseObject stores the
 * control in more and then calls filter, which subscribes private handlers to the control's
 * events. Methods and properties pass straight through to more. Each handler re-raises a Landero
 * event: plain EventArgs go through unchanged, while mouse, key, drag and validation arguments are
 * wrapped in Landero types. Every member reads more, so SetBaseObject must have been given a
 * Control before any of them is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Landero.CoreLibrary;
using Landero.WinControl;
namespace Landero.RuntimeModel
{
	/// <summary>
	/// Windows.Forms.Control を表すクラスです。
	/// </summary>
	/// <remarks>
	/// Windows.Forms.Control を派生して作られるコントロールを作成出来ます。
	/// ただし、Landero に用意されているコントロールと重複するコントロールの作成は避けてください。
	/// </remarks>
	[種類(LoadMode = ClassLoadMode.NonRealtime)]
	[非表示]
	[メインスレッド]
	[対応型(typeof(Control))]
	public class ウィンドウ部品 : PObjectPlugin, ILanderoClass, IExtraTypeInfo
	{
		/// <summary>
		/// The wrapped control. It is null until SetBaseObject runs, and every method, property and
		/// event handler below reads it.
		/// </summary>
		private Control more;
		#region IPObject メンバ

		[除外]
		public new void SetBaseObject(object baseObject)
		{
			// The as cast leaves more null for anything that is not a Control, and filter then
			// reads it, so callers must pass a Control. Each call subscribes a fresh set of
			// handlers, so calling this twice for one control raises each Landero event twice.
			more = baseObject as Control;
			filter();
		}

		#endregion

		public ウィンドウ部品()
		{
			// The wrapper registers itself as its own base object, and the Landero type for
			// ウィンドウ部品 is looked up once, when the wrapper is built.
			base.baseObject = this;
			landeroType = Landero.TypeModel.PluginManager.GetLanderoType(typeof(ウィンドウ部品));
		}
		[手順("表示")]
		[自分("を")]
		public void 表示する()
		{
			more.Show();
		}
		[手順("隠す")]
		[自分("を")]
		public void 隠す()
		{
			more.Hide();
		}
		[動詞("フォーカス", "焦点")]
		[自分("へ")]
		public void フォーカス() { more.Select(); }
		[動詞("選択")]
		[自分("を")]
		public void Select() { more.Select(); }
		[自分("を")]
		[動詞("更新", "再描画")]
		public void Update()
		{
			// Refresh invalidates and repaints the control and its children. Update then handles
			// any paint messages still queued, so the screen is current when this returns.
			more.Refresh();
			more.Update();
		}
		[手順("最前面")]
		[自分("を")]
		internal void 最前面へ()
		{
			more.BringToFront();
		}
		[手順("最背面")]
		[自分("を")]
		internal void 最背面へ()
		{
			more.SendToBack();
		}
		[手順("有効にする", 固定=true)]
		[自分("を")]
		public void 有効にする()
		{
			more.Enabled = true;
		}
		[自分("を")]
		[手順("無効にする", 固定 =true)]
		public void 無効にする()
		{
			more.Enabled = false;
		}
		[自分("へ")]
		[手順("指摘")]
		internal void エラー指摘([を]string 内容)
		{
			// getForm returns null when the control does not sit on a ウィンドウ form, so this call
			// needs such a form. Passing an empty string to SetError clears the error shown next
			// to the control.
			getForm().GetErrorProvider().SetError(more, 内容);
		}
		private ウィンドウ getForm()
		{
			return more.FindForm() as ウィンドウ;
		}
		[手順名("ドラッグを", "開始")]
		[自分("で")]
		public void ドラッグを開始([助詞("について")] object 項目, [として] DragDropEffects 効果)
		{
			// DoDragDrop blocks until the drag ends and returns the final effect, which is
			// discarded here.
			more.DoDragDrop(項目, 効果);
		}
		[設定項目()]
		public string 名前
		{
			get {
				// When the control is sited, the site's name comes first. Otherwise the control's
				// own Name is used, and a NullReferenceException while reading it yields an empty
				// string.
				if (more.Site != null)
					return more.Site.Name;

				try {
					return more.Name;
				} catch (System.NullReferenceException) {
					return "";
				}
			}
			set { 
				// Both names are written, so a later get returns value whether or not the control
				// is sited.
				more.Name = value;
				if (more.Site != null)
					more.Site.Name = value;
			}
		}

		[設定項目()]
		public string 内容
		{
			get { return more.Text; }
			set { more.Text = value; }
		}
		[設定項目()]
		public int 移動順
		{
			get { return more.TabIndex; }
			set { more.TabIndex = value; }
		}
		[設定項目()]
		public コンテキストメニュー コンテキストメニュー
		{
			// Yields null when the menu strip assigned to the control is not a コンテキストメニュー.
			get { return more.ContextMenuStrip as コンテキストメニュー; }
			set { more.ContextMenuStrip = (ContextMenuStrip)value; }
		}
		[非生成]
		[設定項目()]
		public IntPtr ハンドル
		{
			// Reading Handle creates the window handle if it does not exist yet.
			get { return more.Handle; }
		}
		[設定項目()]
		[System.ComponentModel.Localizable(true)]
		public bool ドラッグドロップ
		{
			get { return more.AllowDrop; }
			set { more.AllowDrop = value; }
		}
		[設定項目()]
		public bool 選択可能 { get { return more.CanSelect; } }
		[設定項目()]
		public bool フォーカス可能 { get { return more.CanFocus; } }
		[設定項目()]
		public bool フォーカス移動可能
		{
			get { return more.TabStop; }
			set { more.TabStop = value; }
		}
		[設定項目()]
		[System.ComponentModel.AmbientValue(false)]
		public Cursor マウスカーソル
		{
			get { return more.Cursor; }
			set { more.Cursor = value; }
		}
		[非生成]
		[設定項目()]
		public bool フォーカス中 { get { return more.Focused; } }
		/// <summary>
		/// The flag values equal the AnchorStyles values, so combinations map directly: 上 | 左
		/// equals AnchorStyles.Top | AnchorStyles.Left, the default declared on 位置固定方向.
		/// </summary>
		[Flags()]
		[列挙体(typeof(AnchorStyles))]
		public enum 位置固定方向enum : int
		{
			なし = AnchorStyles.None,
			上 = AnchorStyles.Top,
			左 = AnchorStyles.Left,
			右 = AnchorStyles.Right,
			下 = AnchorStyles.Bottom,
		}
		/// <summary>
		/// Each member carries the matching ImeMode value, so a cast converts in either direction;
		/// the IME状態 property itself uses ImeMode.
		/// </summary>
		[列挙体(typeof(ImeMode))]
		public enum IME状態enum : int
		{
			無効 = ImeMode.Disable,
			オフ = ImeMode.Off,
			オン = ImeMode.On,
			半角カタカナ = ImeMode.KatakanaHalf,
			ひらがな = ImeMode.Hiragana,
			カタカナ = ImeMode.Katakana,
			なし = ImeMode.NoControl,
			継承 = ImeMode.Inherit,
			全角英数字 = ImeMode.AlphaFull,
			半角英数字 = ImeMode.Alpha,
		}
		[設定項目()]
		public ImeMode IME状態
		{
			get { return more.ImeMode; }
			set { more.ImeMode = value; }
		}
		
		
		
		[設定項目()]
		public Rectangle 位置と大きさ
		{
			// Combines Location and Size. For Rectangle(10, 20, 100, 50), the setter moves the
			// control to (10, 20) and then resizes it to 100 by 50, as two separate changes.
			get { return new Rectangle(more.Location, more.Size); }
			set {
				more.Location = value.Location;
				more.Size = value.Size;
			}
		}
		[設定項目()]
		[非生成]
		public Point 位置
		{
			get { return more.Location; }
			set { more.Location = value; }
		}
		[設定項目()]
		[非生成]
		public Size 大きさ
		{
			get { return more.Size; }
			set { more.Size = value; }
		}

		[設定項目()]
		[非生成]
		public int 縦
		{
			get { return more.Top; }
			set { more.Top = value; }
		}	
		[設定項目()]
		[非生成]
		public int 横
		{
			get { return more.Left; }
			set { more.Left = value; }
		}
		[設定項目()]
		[非生成]
		public int 幅
		{
			get { return more.Width; }
			set { more.Width = value; }
		}
		[設定項目()]
		[非生成]
		public int 高さ
		{
			get { return more.Height; }
			set { more.Height = value; }
		}
		[設定項目()]
		[System.ComponentModel.Localizable(true)]
		public bool 表示
		{
			get { return more.Visible; }
			set { more.Visible = value; }
		}
		[設定項目("有効", "使用可能")]
		[System.ComponentModel.Localizable(true)]
		public bool 有効
		{
			get { return more.Enabled; }
			set { more.Enabled = value; }
		}
		[設定項目()]
		public Font フォント
		{
			get { return more.Font; }
			set { more.Font = value; }
		}
		[非生成]
		[設定項目()]
		public string フォント名
		{
			get { return more.Font.Name; }
			// The new Font is built from the name and the current size only, so the style falls
			// back to regular; a bold 12-point font given a new name stays at 12 points but loses
			// bold.
			set { more.Font = new Font(value, more.Font.Size); }
		}
		[非生成]
		[設定項目("フォントサイズ", "文字サイズ")]
		public float フォントサイズ
		{
			get { return more.Font.Size; }
			// The same rule holds for size: setting 14 on a bold 12-point font gives a regular
			// 14-point font of the same family.
			set { more.Font = new Font(more.Font.Name, value); }
		}
		[設定項目("文字色", "色")]
		public Color 文字色
		{
			get { return more.ForeColor; }
			set { more.ForeColor = value; }
		}
		[設定項目()]
		public Color 背景色
		{
			get { return more.BackColor; }
			set { more.BackColor = value; }
		}
		[設定項目()]
		public Image 背景画像
		{
			get { return more.BackgroundImage; }
			set { more.BackgroundImage = value; }
		}
		[設定項目()]
		[System.ComponentModel.Category("基本")]
		public DockStyle ドッキング方向
		{
			get { return more.Dock; }
			set { more.Dock = value; }
		}
		[設定項目()]
		[System.ComponentModel.DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
		[System.ComponentModel.Category("基本")]
		public AnchorStyles 位置固定方向
		{
			get { return more.Anchor; }
			set { more.Anchor = value; }
		}
		public Control 親
		{
			get { return more.Parent; }
			set { more.Parent = value; }
		}


		private void filter()
		{
			// Runs from SetBaseObject after more is assigned. Each line routes one control event
			// to the handler that re-raises it.
			more.Click += new EventHandler(more_Click);
			more.DoubleClick += new EventHandler(more_DoubleClick);
			more.TextChanged += new EventHandler(more_TextChanged);
			more.Paint += new PaintEventHandler(more_Paint);
			more.Resize += new EventHandler(more_Resize);
			more.MouseDown += new MouseEventHandler(more_MouseDown);
			more.MouseMove += new MouseEventHandler(more_MouseMove);
			more.MouseUp += new MouseEventHandler(more_MouseUp);

			more.MouseWheel += new MouseEventHandler(more_MouseWheel);
			more.MouseLeave += new EventHandler(more_MouseLeave);
			more.MouseEnter += new EventHandler(more_MouseEnter);
			more.Validating += new System.ComponentModel.CancelEventHandler(more_Validating);
			more.Validated += new EventHandler(more_Validated);

			more.DragDrop += new DragEventHandler(more_DragDrop);
			more.DragEnter += new DragEventHandler(more_DragEnter);
			more.DragLeave += new EventHandler(more_DragLeave);
			more.DragOver += new DragEventHandler(more_DragOver);
			
			more.KeyDown += new KeyEventHandler(more_KeyDown);
			more.KeyPress += new KeyPressEventHandler(more_KeyPress);
			more.KeyUp += new KeyEventHandler(more_KeyUp);

			more.Enter += new EventHandler(more_Enter);
			more.Leave += new EventHandler(more_Leave);
		}

		public event EventHandler クリックされた;
		private void more_Click(object sender, EventArgs a)
		{
			if (クリックされた != null)
				クリックされた(sender, a);
		}
		public event EventHandler ダブルクリックされた;
		private void more_DoubleClick(object sender, EventArgs a)
		{
			if (ダブルクリックされた != null)
				ダブルクリックされた(sender, a);
		}
		public event EventHandler 描画する;
		private void more_Paint(object sender, PaintEventArgs a)
		{
			// Paint and Resize pass this wrapper as the sender, while the other handlers pass on
			// the control's own sender.
			if (描画する != null)
				描画する(this, a);
		}
		public event EventHandler 大きさが変わった;
		private void more_Resize(object sender, EventArgs a)
		{
			if(大きさが変わった != null)
				大きさが変わった(this, a);
		}
		public event EventHandler 内容が変化した;
		private void more_TextChanged(object sender, EventArgs a)
		{
			if(内容が変化した != null)
				内容が変化した(sender, a);
		}

		public event LanderoEventHandler ドラッグ開始;
		private void more_DragOver(object sender, DragEventArgs a)
		{
			// ドラッグ開始 is raised on each DragOver notification, so it fires again and again while a
			// drag moves across the control.
			if (ドラッグ開始 != null)
				ドラッグ開始(sender, new LanderoDragEventArgs(a));
		}
		public event EventHandler ドラッグが離れる;
		private void more_DragLeave(object sender, EventArgs a)
		{
			if (ドラッグが離れる != null)
				ドラッグが離れる(sender, a);
		}
		public event LanderoEventHandler ドラッグが入る;
		private void more_DragEnter(object sender, DragEventArgs a)
		{
			// When ドラッグが入る has a subscriber, that subscriber decides the effect and the method
			// returns. Without one, a ドラッグドロップされた subscriber alone is enough to accept dragged
			// files, by setting Copy; otherwise the effect is left unchanged.
			if (ドラッグが入る != null)
			{
				ドラッグが入る(sender, new LanderoDragEventArgs(a));
				return;
			}
			if(ドラッグドロップされた != null && a.Data.GetDataPresent(DataFormats.FileDrop))
				a.Effect = DragDropEffects.Copy;
		}
		public event LanderoEventHandler ドラッグドロップされた;
		private void more_DragDrop(object sender, DragEventArgs a)
		{
			if (ドラッグドロップされた != null)
				ドラッグドロップされた(sender, new LanderoDragEventArgs(a));
		}
		public event EventHandler 離れた;
		private void more_Leave(object sender, EventArgs a)
		{
			if (離れた != null)
				離れた(sender, a);
		}
		public event EventHandler フォーカスされた;
		private void more_Enter(object sender, EventArgs a)
		{
			if (フォーカスされた != null)
				フォーカスされた(sender, a);
		}
		public event LanderoEventHandler キーが押された;
		private void more_KeyDown(object sender, KeyEventArgs a)
		{
			if (キーが押された != null)
			{
				// The Landero argument object wraps the original KeyEventArgs and is only built
				// when the event has a subscriber.
				LanderoKeyEventArgs b = new LanderoKeyEventArgs(a);
				キーが押された(sender, b);
			}
		}
		public event LanderoEventHandler キーが入力された;
		private void more_KeyPress(object sender, KeyPressEventArgs a)
		{
			if (キーが入力された != null)
			{
				LanderoKeyPressEventArgs b = new LanderoKeyPressEventArgs(a);
				キーが入力された(sender, b);
			}
		}
		public event LanderoEventHandler キーが離された;
		private void more_KeyUp(object sender, KeyEventArgs a)
		{
			if (キーが離された != null)
			{
				LanderoKeyEventArgs b = new LanderoKeyEventArgs(a);
				キーが離された(sender, b);
			}
		}
		public event EventHandler 左クリックされた;
		public event EventHandler 右クリックされた;
		public event EventHandler 中央クリックされた;
		public event LanderoEventHandler マウスのボタンが押された;
		private void more_MouseDown(object sender, MouseEventArgs a)
		{
			// The general button event always goes first. The else-if chain then raises at most
			// one click event, the one matching the pressed button, and only if that event has a
			// subscriber. For a right press with only 左クリックされた subscribed, nothing further fires.
			if (マウスのボタンが押された != null)
				マウスのボタンが押された(sender, new LanderoMouseEventArgs(a));
			if(左クリックされた != null && a.Button == MouseButtons.Left)
	            左クリックされた(sender, EventArgs.Empty);
			else if(右クリックされた != null && a.Button == MouseButtons.Right)
				右クリックされた(sender, EventArgs.Empty);
			else if(中央クリックされた != null && a.Button == MouseButtons.Middle)
				中央クリックされた(sender, EventArgs.Empty);
		}
		public event LanderoEventHandler マウスカーソルが移動した;
		private void more_MouseMove(object sender, MouseEventArgs a)
		{
			if (マウスカーソルが移動した != null)
				マウスカーソルが移動した(sender, new LanderoMouseEventArgs(a));
		}
		public event LanderoEventHandler マウスのボタンが離された;
		private void more_MouseUp(object sender, MouseEventArgs a)
		{
			if (マウスのボタンが離された != null)
				マウスのボタンが離された(sender, new LanderoMouseEventArgs(a));
		}
		public event LanderoEventHandler マウスのホイールが移動した;
		private void more_MouseWheel(object sender, MouseEventArgs a)
		{
			if (マウスのホイールが移動した != null)
				マウスのホイールが移動した(sender, new LanderoMouseEventArgs(a));
		}
		public event EventHandler マウスカーソルが離れた;
		private void more_MouseLeave(object sender, EventArgs a)
		{
			if (マウスカーソルが離れた != null)
				マウスカーソルが離れた(sender, a);
		}
		public event EventHandler マウスカーソルが入った;
		private void more_MouseEnter(object sender, EventArgs a)
		{
			if (マウスカーソルが入った != null)
				マウスカーソルが入った(sender, a);
		}
		public event LanderoEventHandler 検証する;
		private void more_Validating(object sender, System.ComponentModel.CancelEventArgs a)
		{
			// Raised while the control validates, before Validated; the CancelEventArgs are
			// wrapped for Landero subscribers.
			if (検証する != null)
				検証する(sender, new LanderoCancelEventArgs(a));
		}
		public event EventHandler 検証された;
		private void more_Validated(object sender, EventArgs a)
		{
			if (検証された != null)
				検証された(sender, a);
		}
	}
}
