/*
 * Wraps a Windows Forms Control and exposes it to the Landero runtime under Japanese names.
 * Attributes such as 手順 mark the callable methods and 設定項目 marks the properties, and each of those
 * members forwards straight to the wrapped control. SetBaseObject must be called first: it stores
 * the control and subscribes the handlers, and until then the control field is null, so every
 * member throws. Each public event keeps its own private delegate, and the matching On* handler
 * re-raises it, sometimes wrapping the arguments in a Landero*EventArgs type.
 */
namespace Landero.RuntimeModel;

using System;
using System.Drawing;
using System.Windows.Forms;

using BrireVo;

using Landero.CoreLibrary;

[種類(LoadMode = ClassLoadMode.プラグインのみ), 非表示]
public class RdrControl : PObjectPlugin, ILanderoClass, IExtraTypeInfo
{
	/// <summary>
	/// Each member takes the value of the matching AnchorStyles flag, so a combination such as 上 |
	/// 左 converts bit for bit to AnchorStyles.Top | AnchorStyles.Left.
	/// </summary>
	[Flags]
	[列挙体(typeof(AnchorStyles))]
	public enum 位置固定方向enum
	{
		上 = (int)AnchorStyles.Top,
		下 = (int)AnchorStyles.Bottom,
		左 = (int)AnchorStyles.Left,
		右 = (int)AnchorStyles.Right,
		/// <summary>
		/// AnchorStyles.None is 0, so OR-ing なし into a combination leaves the combination
		/// unchanged.
		/// </summary>
		なし = (int)AnchorStyles.None,
	}
	/// <summary>
	/// A plain enum rather than flags, because each member maps one-to-one onto a single ImeMode
	/// value.
	/// </summary>
	[列挙体(typeof(ImeMode))]
	public enum IME状態enum
	{
		オフ = (int)ImeMode.Off,
		オン = (int)ImeMode.On,
		カタカナ = (int)ImeMode.Katakana,
		半角カタカナ = (int)ImeMode.KatakanaHalf,
		ひらがな = (int)ImeMode.Hiragana,
		半角英数字 = (int)ImeMode.Alpha,
		全角英数字 = (int)ImeMode.AlphaFull,
		なし = (int)ImeMode.NoControl,
		継承 = (int)ImeMode.Inherit,
		無効 = (int)ImeMode.Disable,
	}
	/// <summary>
	/// This field is null from construction until SetBaseObject assigns it, and every member below
	/// dereferences it.
	/// </summary>
	Control control;
	/// <summary>
	/// The constructor registers the object as its own base object and looks up its runtime type,
	/// but it does not create or attach a control.
	/// </summary>
	public RdrControl()
	{
		this.baseObject = this;
		this.landeroType = PluginManager.GetPType(typeof(RdrControl));
	}
	[自分("を"), 手順("表示")]
	public void 表示する()
	{
		control.Show();
	}
	[自分("を"), 手順("隠す")]
	public void 隠す()
	{
		control.Hide();
	}
	[自分("へ"), 手順("フォーカス", "焦点")]
	public void フォーカス()
	{
		control.Focus();
	}
	[自分("を"), 手順("選択")]
	public void Select()
	{
		control.Select();
	}
	/// <summary>
	/// Refresh invalidates the control and its children, and Update then processes the pending
	/// paint so the repaint happens before this call returns.
	/// </summary>
	[自分("を"), 手順("更新", "再描画")]
	public void Update()
	{
		control.Refresh();
		control.Update();
	}
	[自分("を"), 手順("最前面")]
	internal void BringToFront()
	{
		control.BringToFront();
	}
	[自分("を"), 手順("最背面")]
	internal void SendToBack()
	{
		control.SendToBack();
	}
	[設定項目]
	public string 名前
	{
		get
		{
			return control.Name;
		}
		// When the control is sited on a design surface, the site name is kept equal to the
		// control name. Outside a designer, Site is null and only Name changes.
		set
		{
			control.Name = value;
			if (control.Site != null)
			{
				control.Site.Name = value;
			}
		}
	}
	[設定項目]
	public string 内容
	{
		get
		{
			return control.Text;
		}
		set
		{
			control.Text = value;
		}
	}
	[設定項目]
	public int 移動順
	{
		get
		{
			return control.TabIndex;
		}
		set
		{
			control.TabIndex = value;
		}
	}
	[設定項目]
	public Landero.CoreLibrary.コンテキストメニュー コンテキストメニュー
	{
		get
		{
			// The `as` cast returns null whenever the assigned ContextMenuStrip is not a
			// コンテキストメニュー, even though a menu is set.
			return control.ContextMenuStrip as Landero.CoreLibrary.コンテキストメニュー;
		}
		set
		{
			control.ContextMenuStrip = value;
		}
	}
	[設定項目, 非表示]
	public nint ハンドル
	{
		get
		{
			// Reading Control.Handle creates the native window if it does not exist yet.
			return control.Handle;
		}
	}
	[設定項目]
	public bool ドラッグドロップ
	{
		get
		{
			return control.AllowDrop;
		}
		set
		{
			control.AllowDrop = value;
		}
	}
	[設定項目]
	public bool 選択可能
	{
		get
		{
			return control.CanSelect;
		}
	}
	[設定項目]
	public bool フォーカス可能
	{
		get
		{
			return control.CanFocus;
		}
	}
	[設定項目]
	public bool フォーカス移動可能
	{
		get
		{
			return control.TabStop;
		}
		set
		{
			control.TabStop = value;
		}
	}
	[設定項目]
	public Cursor マウスカーソル
	{
		get
		{
			return control.Cursor;
		}
		set
		{
			control.Cursor = value;
		}
	}
	[設定項目, 非表示]
	public bool フォーカス中
	{
		get
		{
			return control.Focused;
		}
	}
	[設定項目]
	public ImeMode IME状態
	{
		get
		{
			return control.ImeMode;
		}
		set
		{
			control.ImeMode = value;
		}
	}
	[設定項目]
	public Rectangle 位置と大きさ
	{
		get
		{
			// Location and Size are combined into a single rectangle. The setter applies them one
			// after the other, so a Resize forwarded by OnResize sees the new location already in
			// place.
			return new Rectangle(control.Location, control.Size);
		}
		set
		{
			control.Location = value.Location;
			control.Size = value.Size;
		}
	}
	[設定項目, 非表示]
	public Point 位置
	{
		get
		{
			return control.Location;
		}
		set
		{
			control.Location = value;
		}
	}
	[設定項目, 非表示]
	public Size 大きさ
	{
		get
		{
			return control.Size;
		}
		set
		{
			control.Size = value;
		}
	}
	[設定項目, 非表示]
	public int 縦
	{
		get
		{
			return control.Top;
		}
		set
		{
			control.Top = value;
		}
	}
	[設定項目, 非表示]
	public int 横
	{
		get
		{
			return control.Left;
		}
		set
		{
			control.Left = value;
		}
	}
	[設定項目, 非表示]
	public int 幅
	{
		get
		{
			return control.Width;
		}
		set
		{
			control.Width = value;
		}
	}
	[設定項目, 非表示]
	public int 高さ
	{
		get
		{
			return control.Height;
		}
		set
		{
			control.Height = value;
		}
	}
	[設定項目, 非表示]
	public bool 表示
	{
		get
		{
			return control.Visible;
		}
		set
		{
			control.Visible = value;
		}
	}
	[設定項目("使用可能", "有効")]
	public bool 使用可能
	{
		get
		{
			return control.Enabled;
		}
		set
		{
			control.Enabled = value;
		}
	}
	[設定項目, 非表示]
	public Font フォント
	{
		get
		{
			return control.Font;
		}
		set
		{
			control.Font = value;
		}
	}
	[設定項目]
	public string フォント名
	{
		get
		{
			return control.Font.Name;
		}
		set
		{
			// The replacement Font is built from the name and the current size only. Any style of
			// the old font, such as bold, is not carried over.
			control.Font = new Font(value, control.Font.Size);
		}
	}
	[設定項目("フォントサイズ", "文字サイズ")]
	public float フォントサイズ
	{
		get
		{
			return control.Font.Size;
		}
		set
		{
			// The current font name is kept, while style is again dropped. For example, setting 12
			// on a 9-point font yields a regular 12-point font with the same name.
			control.Font = new Font(control.Font.Name, value);
		}
	}
	[設定項目("文字色", "色")]
	public Color 文字色
	{
		get
		{
			return control.ForeColor;
		}
		set
		{
			control.ForeColor = value;
		}
	}
	[設定項目]
	public Color 背景色
	{
		get
		{
			return control.BackColor;
		}
		set
		{
			control.BackColor = value;
		}
	}
	[設定項目]
	public Image 背景画像
	{
		get
		{
			return control.BackgroundImage;
		}
		set
		{
			control.BackgroundImage = value;
		}
	}
	[設定項目]
	[System.ComponentModel.DefaultValue("なし")]
	[System.ComponentModel.Category("基本")]
	public DockStyle ドッキング方向
	{
		get
		{
			return control.Dock;
		}
		set
		{
			control.Dock = value;
		}
	}
	[設定項目]
	[System.ComponentModel.DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
	[System.ComponentModel.Category("基本")]
	public AnchorStyles 位置固定方向
	{
		get
		{
			return control.Anchor;
		}
		set
		{
			control.Anchor = value;
		}
	}
	/// <summary>
	/// Every call adds another subscription to each event, so this runs once per control from
	/// SetBaseObject. Calling it again would forward each event twice.
	/// </summary>
	void AttachEvents()
	{
		control.Click += OnClick;
		control.DoubleClick += OnDoubleClick;
		control.TextChanged += OnTextChanged;
		control.Paint += OnPaint;
		control.Resize += OnResize;
		control.MouseDown += OnMouseDown;
		control.MouseMove += OnMouseMove;
		control.MouseUp += OnMouseUp;
		control.MouseWheel += OnMouseWheel;
		control.MouseLeave += OnMouseLeave;
		control.MouseEnter += OnMouseEnter;
		control.DragDrop += OnDragDrop;
		control.DragEnter += OnDragEnter;
		control.DragLeave += OnDragLeave;
		control.DragOver += OnDragOver;
		control.KeyDown += OnKeyDown;
		control.KeyPress += OnKeyPress;
		control.KeyUp += OnKeyUp;
		control.Enter += OnEnter;
		control.Leave += OnLeave;
	}

	// クリック

	EventHandler? clicked;
	/// <summary>
	/// The add and remove accessors only touch the private delegate. Raising happens only in
	/// OnClick, which passes the control along as the sender.
	/// </summary>
	public event EventHandler クリックされた { add { clicked += value; } remove { clicked -= value; } }
	void OnClick(object sender, EventArgs e)
	{
		clicked?.Invoke(sender, e);
	}
	// ダブルクリック

	EventHandler? doubleClicked;
	public event EventHandler ダブルクリックされた { add { doubleClicked += value; } remove { doubleClicked -= value; } }
	void OnDoubleClick(object sender, EventArgs e)
	{
		doubleClicked?.Invoke(sender, e);
	}
	// 描画

	EventHandler? painting;
	public event EventHandler 描画する { add { painting += value; } remove { painting -= value; } }
	/// <summary>
	/// The sender passed on is the wrapper, not the control, and the same holds for OnResize. The
	/// PaintEventArgs travel typed as EventArgs, so a handler has to cast to reach Graphics.
	/// </summary>
	void OnPaint(object sender, PaintEventArgs e)
	{
		painting?.Invoke(this, e);
	}
	// サイズ変更

	EventHandler? resized;
	public event EventHandler 大きさが変わった { add { resized += value; } remove { resized -= value; } }
	void OnResize(object sender, EventArgs e)
	{
		resized?.Invoke(this, e);
	}
	// テキスト変更

	EventHandler? textChanged;
	public event EventHandler 内容が変化した { add { textChanged += value; } remove { textChanged -= value; } }
	void OnTextChanged(object sender, EventArgs e)
	{
		textChanged?.Invoke(sender, e);
	}
	// ドラッグ開始

	LanderoEventHandler? dragOver;
	public event LanderoEventHandler ドラッグ開始 { add { dragOver += value; } remove { dragOver -= value; } }
	/// <summary>
	/// This handler is wired to DragOver, so the event fires repeatedly while the pointer moves
	/// over the control, not once when the drag starts.
	/// </summary>
	void OnDragOver(object sender, DragEventArgs e)
	{
		dragOver?.Invoke(sender, new LanderoDragEventArgs(e));
	}
	// ドラッグ解除

	EventHandler? dragLeave;
	public event EventHandler ドラッグが離れる { add { dragLeave += value; } remove { dragLeave -= value; } }
	void OnDragLeave(object sender, EventArgs e)
	{
		dragLeave?.Invoke(sender, e);
	}

	LanderoEventHandler? dragEnter;
	public event LanderoEventHandler ドラッグが入る { add { dragEnter += value; } remove { dragEnter -= value; } }
	/// <summary>
	/// If a ドラッグが入る handler exists, it decides the drop effect. Otherwise, when only a drop handler
	/// is attached and the data carries files, the effect is set to Copy. For example, a script
	/// that subscribes only to ドラッグドロップされた and has files dragged onto it gets Copy here. Without
	/// this, the effect would stay None and DragDrop would not be raised. Drag events of any kind
	/// also require ドラッグドロップ (AllowDrop) to be true.
	/// </summary>
	void OnDragEnter(object sender, DragEventArgs e)
	{
		if (dragEnter != null)
		{
			dragEnter.Invoke(sender, new LanderoDragEventArgs(e));
		}
		else if (dragDrop != null && e.Data.GetDataPresent(DataFormats.FileDrop))
		{
			e.Effect = DragDropEffects.Copy;
		}
	}
	// ドロップ

	LanderoEventHandler? dragDrop;
	public event LanderoEventHandler ドラッグドロップされた { add { dragDrop += value; } remove { dragDrop -= value; } }
	void OnDragDrop(object sender, DragEventArgs e)
	{
		dragDrop?.Invoke(sender, new LanderoDragEventArgs(e));
	}

	EventHandler? leave;
	public event EventHandler 離れた { add { leave += value; } remove { leave -= value; } }
	void OnLeave(object sender, EventArgs e)
	{
		leave?.Invoke(sender, e);
	}

	EventHandler? enter;
	public event EventHandler フォーカスされた { add { enter += value; } remove { enter -= value; } }
	void OnEnter(object sender, EventArgs e)
	{
		enter?.Invoke(sender, e);
	}
	// キー

	LanderoEventHandler? keyDown;
	public event LanderoEventHandler キーが押された { add { keyDown += value; } remove { keyDown -= value; } }
	void OnKeyDown(object sender, KeyEventArgs e)
	{
		// A new LanderoKeyEventArgs is built only when a handler is attached, so unsubscribed keys
		// cost no allocation.
		if (keyDown != null) keyDown(sender, new LanderoKeyEventArgs(e));
	}
	LanderoEventHandler? keyPress;
	public event LanderoEventHandler キーが入力された { add { keyPress += value; } remove { keyPress -= value; } }
	void OnKeyPress(object sender, KeyPressEventArgs e)
	{
		if (keyPress != null) keyPress(sender, new LanderoKeyPressEventArgs(e));
	}
	LanderoEventHandler? keyUp;
	public event LanderoEventHandler キーが離された { add { keyUp += value; } remove { keyUp -= value; } }
	void OnKeyUp(object sender, KeyEventArgs e)
	{
		if (keyUp != null) keyUp(sender, new LanderoKeyEventArgs(e));
	}
	// マウス

	EventHandler? leftClicked;
	public event EventHandler 左クリックされた { add { leftClicked += value; } remove { leftClicked -= value; } }
	EventHandler? rightClicked;
	public event EventHandler 右クリックされた { add { rightClicked += value; } remove { rightClicked -= value; } }
	EventHandler? middleClicked;
	public event EventHandler 中央クリックされた { add { middleClicked += value; } remove { middleClicked -= value; } }
	LanderoEventHandler? mouseDown;
	public event LanderoEventHandler マウスのボタンが押された { add { mouseDown += value; } remove { mouseDown -= value; } }
	/// <summary>
	/// The general mouse-down event is raised first. After it, at most one of the left, right or
	/// middle click events follows, and it fires on the press rather than on release. For example,
	/// a right press with both leftClicked and rightClicked subscribed fails the first test on
	/// Button and raises rightClicked. These click events carry EventArgs.Empty, so handlers
	/// receive no position or button.
	/// </summary>
	void OnMouseDown(object sender, MouseEventArgs e)
	{
		mouseDown?.Invoke(sender, new LanderoMouseEventArgs(e));
		if (leftClicked != null && e.Button == MouseButtons.Left)
		{
			leftClicked(sender, EventArgs.Empty);
		}
		else if (rightClicked != null && e.Button == MouseButtons.Right)
		{
			rightClicked(sender, EventArgs.Empty);
		}
		else if (middleClicked != null && e.Button == MouseButtons.Middle)
		{
			middleClicked(sender, EventArgs.Empty);
		}
	}
	LanderoEventHandler? mouseMove;
	public event LanderoEventHandler マウスカーソルが移動した { add { mouseMove += value; } remove { mouseMove -= value; } }
	void OnMouseMove(object sender, MouseEventArgs e)
	{
		mouseMove?.Invoke(sender, new LanderoMouseEventArgs(e));
	}
	LanderoEventHandler? mouseUp;
	public event LanderoEventHandler マウスのボタンが離された { add { mouseUp += value; } remove { mouseUp -= value; } }
	void OnMouseUp(object sender, MouseEventArgs e)
	{
		mouseUp?.Invoke(sender, new LanderoMouseEventArgs(e));
	}
	LanderoEventHandler? mouseWheel;
	public event LanderoEventHandler マウスのホイールが移動した { add { mouseWheel += value; } remove { mouseWheel -= value; } }
	void OnMouseWheel(object sender, MouseEventArgs e)
	{
		mouseWheel?.Invoke(sender, new LanderoMouseEventArgs(e));
	}
	EventHandler? mouseLeave;
	public event EventHandler マウスカーソルが離れた { add { mouseLeave += value; } remove { mouseLeave -= value; } }
	void OnMouseLeave(object sender, EventArgs e)
	{
		mouseLeave?.Invoke(sender, e);
	}
	EventHandler? mouseEnter;
	public event EventHandler マウスカーソルが入った { add { mouseEnter += value; } remove { mouseEnter -= value; } }
	void OnMouseEnter(object sender, EventArgs e)
	{
		mouseEnter?.Invoke(sender, e);
	}

	[除外]
	public void SetBaseObject(object baseObject)
	{
		// If baseObject is not a Control, the `as` cast yields null despite the null-forgiving
		// operator, and AttachEvents then throws NullReferenceException at once.
		control = (baseObject as Control)!;
		AttachEvents();
	}

}
