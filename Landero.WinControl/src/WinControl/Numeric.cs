/*
 * Wraps the Windows Forms NumericUpDown control in Japanese-named members. The methods forward to
 * the base control's up, down and text-selection operations, and each property reads and writes
 * one base property directly with no checks of its own. Range limits and formatting therefore come
 * from the base control. A private delegate field backs the 変更された event and is raised from the
 * value-changed override before the base handling runs.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Landero.WinControl
{
  [種類(DocUrl = "/wincontrol/updownnum.htm"), 説明("数値を入力することができるダイアルです。上下のボタンをクリックして値を調整することができます。"), DefaultEvent("変更された"), ToolboxBitmap(typeof(NumericUpDown))]
  [ToolboxItem(false)] /* 表示しない　*/
  public class アップダウンダイアル : NumericUpDown, ILanderoClass
  {
    /// <summary>
    /// Backing delegate for 変更された; it stays null until a handler is added, which is why the raise
    /// below uses a null-conditional invoke.
    /// </summary>
    event System.EventHandler 変更ev;

    /// <summary>
    /// ダイアルの値を減らします
    /// </summary>
    [説明("ダイアルの値を減らします"), 自分を]
    public void 減らす()
    {
      // The base DownButton lowers the value by 増減数 (Increment), and the base control keeps the
      // result within its range.
      this.DownButton();
    }

    /// <summary>
    /// ダイアルの値を増やします
    /// </summary>
    [説明("ダイアルの値を増やします"), 自分を]
    public void 増やす()
    {
      this.UpButton();
    }

    /// <summary>
    /// ダイアルの内容の指定した範囲を選択します
    /// </summary>
    /// <param name="開始位置">選択する位置</param>
    /// <param name="文字数">選択する文字数</param>
    [説明("ダイアルの内容の指定した範囲を選択します"), 自分で]
    public void 選択([から] int 開始位置, [文字] int 文字数)
    {
      this.Select(開始位置, 文字数);
    }

    /// <summary>
    /// ダイアルの内容をすべて選択します
    /// </summary>
    [説明("ダイアルの内容をすべて選択します"), 自分を]
    public void すべて選択()
    {
      // Guards against a null Text and selects from the start to the full length, so "12.50"
      // selects 5 characters and an empty text selects nothing.
      this.Select(0, (this.Text ?? string.Empty).Length);
    }

    /// <summary>
    /// 枠の形
    ///		{なし、線}
    /// </summary>
    [説明("枠の形\r\n\t\t｛なし、線｝"), Category("Appearance")]
    public BorderStyle 枠
    {
      get { return this.BorderStyle; }
      set { this.BorderStyle = value; }
    }

    /// <summary>
    /// 背景色
    /// </summary>
    [説明("背景色"), Category("Appearance")]
    public Color 背景色
    {
      get { return this.BackColor; }
      set { this.BackColor = value; }
    }

    /// <summary>
    /// 文字の色
    /// </summary>
    [説明("文字の色"), Category("Appearance")]
    public Color 文字色
    {
      get { return this.ForeColor; }
      set { this.ForeColor = value; }
    }

    /// <summary>
    /// 表示する小数の桁数
    /// </summary>
    [説明("表示する小数の桁数"), Category("Appearance")]
    public int 小数桁数
    {
      get { return this.DecimalPlaces; }
      set { this.DecimalPlaces = value; }
    }

    /// <summary>
    /// 16進数で表示するかどうか
    /// </summary>
    [説明("16進数で表示するかどうか"), Category("Appearance")]
    public bool 十六進数表示
    {
      get { return this.Hexadecimal; }
      set { this.Hexadecimal = value; }
    }

    /// <summary>
    /// 上下ボタンを押したときに増加する数
    /// </summary>
    [説明("上下ボタンを押したときに増加する数"), Category("Behavior")]
    [設定項目, 生成設定(Dependence = "最小値")]
    public decimal 増減数
    {
      get { return this.Increment; }
      set { this.Increment = value; }
    }

    /// <summary>
    /// 上下キーで操作できるようにするかどうか
    /// </summary>
    [説明("↑または↓キーで操作できるようにするかどうか"), Category("Behavior")]
    public bool キー操作
    {
      get { return this.InterceptArrowKeys; }
      set { this.InterceptArrowKeys = value; }
    }

    /// <summary>
    /// 指定できる最大値
    /// </summary>
    [説明("指定できる最大値"), Category("Behavior")]
    public decimal 最大値
    {
      get { return this.Maximum; }
      set { this.Maximum = value; }
    }

    /// <summary>
    /// 指定できる最小値
    /// </summary>
    [説明("指定できる最小値"), Category("Behavior")]
    [設定項目, 生成設定(Dependence = "最大値")]
    public decimal 最小値
    {
      get { return this.Minimum; }
      set { this.Minimum = value; }
    }

    /// <summary>
    /// 高さを取得します
    /// </summary>
    [説明("高さを取得します"), Category("Layout")]
    public int 高さ
    {
      // Read-only and taken from the base PreferredHeight, so it can differ from the control's
      // current Height.
      get { return this.PreferredHeight; }
    }

    /// <summary>
    /// 上下ボタンのみで値を指定するかどうか
    /// </summary>
    [説明("上下ボタンのみで値を指定するかどうか"), Category("Behavior")]
    public bool 手入力
    {
      // The mapping is inverted: true clears ReadOnly so typing is allowed, and false sets
      // ReadOnly, leaving the buttons and arrow keys as the way to change the value.
      get { return !this.ReadOnly; }
      set { this.ReadOnly = !value; }
    }

    /// <summary>
    /// 必要に応じて桁の区切りを入れるかどうか
    /// </summary>
    [説明("必要に応じて桁の区切りを入れるかどうか"), Category("Behavior")]
    public bool 桁区切り
    {
      get { return this.ThousandsSeparator; }
      set { this.ThousandsSeparator = value; }
    }

    /// <summary>
    /// 上下ボタンの配置
    /// </summary>
    [説明("上下ボタンの配置"), Category("Layout")]
    public LeftRightAlignment 方向
    {
      get { return this.UpDownAlign; }
      set { this.UpDownAlign = value; }
    }

    /// <summary>
    /// 文字の表示配置
    ///		{ 左、中央、右 }
    /// </summary>
    [説明("文字の表示配置\r\n\t\t左・中央・右"), Category("Layout")]
    public HorizontalAlignment 文字配置
    {
      get { return this.TextAlign; }
      set { this.TextAlign = value; }
    }

    /// <summary>
    /// 選択した値
    /// </summary>
    [説明("選択した値"), Category("Data")]
    [設定項目, 生成設定(Dependence = "最小値")]
    public decimal 値
    {
      get { return this.Value; }
      // Passed straight to the base Value, which throws ArgumentOutOfRangeException when the value
      // is outside 最小値..最大値.
      set { this.Value = value; }
    }

    /// <summary>
    /// 項目が変わった時
    /// </summary>
    [説明("項目が変わった時")]
    public event System.EventHandler 変更された
    {
      // Handlers are stored in this class's own delegate rather than attached to the base
      // ValueChanged event.
      add { this.変更ev += value; }
      remove { this.変更ev -= value; }
    }
    /// <summary>
    /// 項目が変わった時のイベント処理
    /// </summary>
    protected override void OnValueChanged(System.EventArgs e)
    {
      // Subscribers of 変更された run before base.OnValueChanged raises the standard ValueChanged
      // event, so they are called first for each change.
      変更ev?.Invoke(this, e);
      base.OnValueChanged(e);
    }
  }
}
