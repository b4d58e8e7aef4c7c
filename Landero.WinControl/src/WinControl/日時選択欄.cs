/*
 * Wraps the Windows Forms DateTimePicker for Landero scripts, exposing the selected value, its
 * text form, the drop-down calendar's font and colours, and the display options under Japanese
 * names. Almost every property forwards to one DateTimePicker member. 内容 is the exception: it
 * converts between Value and a short date string. 変更された is raised from OnValueChanged ahead of the
 * inherited ValueChanged event, so script handlers see each change first.
 */
using Landero.インタプリタ;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Landero.WinControl
{
    [Landero.説明("日付を選択するための部品です。")]
    [種類(DocUrl = "/wincontrol/datepicker.htm")]
    [DefaultEvent("変更された")]
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(DateTimePicker))]
    public class 日時選択欄 : System.Windows.Forms.DateTimePicker, ILanderoClass
    {
        public 日時選択欄()
        {
        }

        [Landero.説明("選択された日時")]
        public DateTime 日時
        {
            get
            {
                return this.Value;
            }
            // Setting a value outside 最小値..最大値 makes DateTimePicker throw
            // ArgumentOutOfRangeException rather than clamp it.
            set
            {
                this.Value = value;
            }
        }

        [Landero.説明("選択された日時を指定した書式で設定、取得します")]
        [非生成]
        public String 内容
        {
            get
            {
                // Formats with ToShortDateString in the current culture, so the time part of Value
                // is dropped and the layout follows the system date settings.
                return this.Value.ToShortDateString();
            }
            set
            {
                // Text that DateTime.TryParse cannot read is ignored silently, and Value stays as
                // it was. Text that parses replaces Value entirely, including any time part, so
                // that time is kept in 日時 even though 内容 will not show it. A parsed date outside
                // 最小値..最大値 still reaches the Value setter and throws there.
                DateTime 日付;
                if (DateTime.TryParse(value, out 日付))
                {
                    this.Value = 日付;
                }
            }
        }

        [Landero.説明("カレンダに使用するフォント")]
        [Category("Appearance")]
        public Font フォント
        {
            // Applies only to the drop-down calendar. The text part of the control keeps using its
            // own Font.
            get
            {
                return this.CalendarFont;
            }
            set
            {
                this.CalendarFont = value;
            }
        }

        #region カラー関連


        [Landero.説明("カレンダに使用する文字の色")]
        [Category("Appearance")]
        public Color 文字色
        {
            get
            {
                return this.CalendarForeColor;
            }
            set
            {
                this.CalendarForeColor = value;
            }
        }

        [Landero.説明("カレンダの月の部分の背景色")]
        [Category("Appearance")]
        public Color 月背景色
        {
            get
            {
                return this.CalendarMonthBackground;
            }
            set
            {
                this.CalendarMonthBackground = value;
            }
        }

        [Landero.説明("カレンダのタイトル部分の背景色")]
        [Category("Appearance")]
        public Color タイトル背景色
        {
            get
            {
                return this.CalendarTitleBackColor;
            }
            set
            {
                this.CalendarTitleBackColor = value;
            }
        }

        [Landero.説明("カレンダのタイトル部分の文字色")]
        [Category("Appearance")]
        public Color タイトル文字色
        {
            get
            {
                return this.CalendarTitleForeColor;
            }
            set
            {
                this.CalendarTitleForeColor = value;
            }
        }

        [Landero.説明("前後の月の日にちを表す文字の色")]
        [Category("Appearance")]
        public Color 前後月色
        {
            get
            {
                return this.CalendarTrailingForeColor;
            }
            set
            {
                this.CalendarTrailingForeColor = value;
            }
        }

        #endregion

        [Landero.説明("チェックされているかどうか")]
        [Category("Appearance")]
        public bool チェック
        {
            get
            {
                return this.Checked;
            }
            set
            {
                this.Checked = value;
            }
        }

        [Landero.説明("オリジナルの日時・時刻の書式を指定します\r\n\t\tこの設定は「書式」設定項目が「カスタム」のときに利用できます。")]
        [Category("Appearance")]
        public String カスタム書式
        {
            get
            {
                return this.CustomFormat;
            }
            set
            {
                this.CustomFormat = value;
            }
        }

        [Landero.説明("ボタンをクリックした際に表示されるカレンダの位置")]
        [Category("Layout")]
        public LeftRightAlignment 選択画面配置
        {
            get
            {
                return this.DropDownAlign;
            }
            set
            {
                this.DropDownAlign = value;
            }
        }

        [Landero.説明("日時・時刻の書式を指定します")]
        [Category("Appearance")]
        public DateTimePickerFormat 書式
        {
            get
            {
                return this.Format;
            }
            set
            {
                this.Format = value;
            }
        }

        [Landero.説明("選択できる日時の最大値")]
        [Category("Behavior")]
        public DateTime 最大値
        {
            get
            {
                return this.MaxDate;
            }
            set
            {
                this.MaxDate = value;
            }
        }

        [Landero.説明("選択できる日時の最小値")]
        [Category("Behavior")]
        public DateTime 最小値
        {
            get
            {
                return this.MinDate;
            }
            set
            {
                this.MinDate = value;
            }
        }

        [Landero.説明("文字と外枠との間隔")]
        [Category("Appearance")]
        public Padding 間隔
        {
            get
            {
                return this.Padding;
            }
            set
            {
                this.Padding = value;
            }
        }

        [Landero.説明("日時選択欄の高さを表します")]
        public int 高さ
        {
            get
            {
                return this.PreferredHeight;
            }
        }

        [Landero.説明("チェックボックスを表示するかどうか")]
        [Category("Appearance")]
        public bool チェックボックス
        {
            get
            {
                return this.ShowCheckBox;
            }
            set
            {
                this.ShowCheckBox = value;
            }
        }

        [Landero.説明("アップダウンボタンを表示するかどうか")]
        [Category("Appearance")]
        public bool アップダウンボタン
        {
            get
            {
                return this.ShowUpDown;
            }
            set
            {
                this.ShowUpDown = value;
            }
        }

        [Landero.説明("項目が選択された時")]
        public event EventHandler 変更された;

        protected override void OnValueChanged(EventArgs e)
        {
            // The EventArgs is forwarded unchanged. DateTimePicker raises value changes from code
            // as well, so assigning 日時 or 内容 can also fire 変更された.
            if (this.変更された != null)
            {
                this.変更された(this, e);
            }

            base.OnValueChanged(e);
        }
    }
}
