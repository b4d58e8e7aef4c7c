/*
 * Wraps the Windows Forms MonthCalendar so scripts can select dates, keep bolded schedule dates
 * and style the calendar through Japanese-named members. Every property forwards to a single
 * MonthCalendar member and no state is kept here. 日付, 開始日 and 終了日 all read SelectionStart or
 * SelectionEnd, so they describe one shared selection. Schedule dates live in three separate
 * bolded lists (single, monthly and annual), each with its own add, remove and clear methods. Both
 * events are raised before the base handler runs.
 */
using Landero.インタプリタ;
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace Landero.WinControl
{
    [Landero.説明("一ヶ月の日付と曜日が書かれた部品です。カレンダから特定の日付を選択することができます。")]
    [種類(DocUrl = "/wincontrol/calendar.htm")]
    [DefaultEvent("変更された")]
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(MonthCalendar))]
    public class カレンダ : System.Windows.Forms.MonthCalendar, ILanderoClass
    {
        private const string 年間予定名 = "年間予定";
        private const string 月間予定名 = "月間予定";
        private const string 予定名 = "予定";

        public カレンダ()
        {

        }

        [Landero.説明("指定した曜日を選択します")]
        [自分で]
        public void 選択([から]DateTime 開始日, [まで]DateTime 終了日)
        {
            this.SetSelectionRange(開始日, 終了日);
        }

        [Landero.説明("指定した曜日を選択します")]
        [自分で]
        public void 選択([を]DateTime 開始日)
        {
            this.SetSelectionRange(開始日, 開始日);
        }

        [Landero.説明("カレンダの予定を反映します")]
        [自分を]
        public void 更新()
        {
            this.UpdateBoldedDates();
            this.Update();
        }


        [列挙体(typeof(System.Windows.Forms.Day))]
        public enum 曜日enum
        {
            日曜 = System.Windows.Forms.Day.Sunday,
            月曜 = System.Windows.Forms.Day.Monday,
            火曜 = System.Windows.Forms.Day.Tuesday,
            水曜 = System.Windows.Forms.Day.Wednesday,
            木曜 = System.Windows.Forms.Day.Thursday,
            金曜 = System.Windows.Forms.Day.Friday,
            土曜 = System.Windows.Forms.Day.Saturday,
        }

        [Landero.説明("予定を追加します")]
        [手順名("年間予定として", "追加")]
        [自分へ]
        public void 年間予定として追加([を]DateTime 日付)
        {
            this.AddAnnuallyBoldedDate(日付);
        }

        [Landero.説明("予定を追加します")]
        [手順名("予定として", "追加")]
        [自分へ]
        public void 予定として追加([を]DateTime 日付)
        {
            // Bolds only this exact date, and it stays invisible until 更新 runs.
            this.AddBoldedDate(日付);
        }

        [Landero.説明("予定を追加します")]
        [手順名("月間予定として", "追加")]
        [自分へ]
        public void 月間予定として追加([を]DateTime 日付)
        {
            this.AddMonthlyBoldedDate(日付);
        }

        [Landero.説明("特定の予定を削除します")]
        [動詞("削除"), 自分("の年間予定から")]
        public void 年間予定から削除([を]DateTime 日付)
        {
            // Removes from the annual list only. The same date added through the single or monthly
            // list stays bold.
            this.RemoveAnnuallyBoldedDate(日付);
        }

        [Landero.説明("特定の予定を削除します")]
        [動詞("削除"), 自分("の予定から")]
        public void 予定から削除([を]DateTime 日付)
        {
            this.RemoveBoldedDate(日付);
        }

        [Landero.説明("特定の予定を削除します")]
        [動詞("削除"), 自分("の月間予定から")]
        public void 月間予定から削除([を]DateTime 日付)
        {
            this.RemoveMonthlyBoldedDate(日付);
        }

        [Landero.説明("カレンダに登録された予定をすべて削除します")]
        [動詞("すべて消す", "クリア"), 自分を, 補語("年間予定")]
        public void 年間予定からクリア()
        {
            this.RemoveAllAnnuallyBoldedDates();
        }

        [動詞("すべて消す", "クリア"), 自分を, 補語("予定")]
        public void 予定からクリア()
        {
            this.RemoveAllBoldedDates();
        }

        [動詞("すべて消す", "クリア"), 自分を, 補語("月間予定")]
        public void 月間予定からクリア()
        {
            this.RemoveAllMonthlyBoldedDates();
        }

        [Landero.説明("選択している曜日")]
        public DateTime 日付
        {
            get
            {
                return this.SelectionStart;
            }
            set
            {
                this.SetDate(value);
            }
        }

        [Landero.説明("選択の開始日")]
        [非生成]
        public DateTime 開始日
        {
            get
            {
                return this.SelectionStart;
            }
            set
            {
                // Assigning only the start can also move SelectionEnd, when the new start would
                // pass the end or stretch the range beyond 最大選択日数.
                this.SelectionStart = value;
            }
        }

        [Landero.説明("選択の終了日")]
        [非生成]
        public DateTime 終了日
        {
            get
            {
                return this.SelectionEnd;
            }
            set
            {
                this.SelectionEnd = value;
            }
        }

        [Landero.説明("年間行事の一覧")]
        public DateTime[] 年間行事
        {
            get
            {
                return this.AnnuallyBoldedDates;
            }
            set
            {
                // Assigning replaces the whole annual list rather than appending to it. The same
                // holds for 行事 and 月間行事.
                this.AnnuallyBoldedDates = value;
            }
        }

        [Landero.説明("行事の一覧")]
        public DateTime[] 行事
        {
            get
            {
                return this.BoldedDates;
            }
            set
            {
                this.BoldedDates = value;
            }
        }

        [Landero.説明("月間行事の一覧")]
        public DateTime[] 月間行事
        {
            get
            {
                return this.MonthlyBoldedDates;
            }
            set
            {
                this.MonthlyBoldedDates = value;
            }
        }

        [Landero.説明("カレンダ上で今日となる日")]
        public DateTime 今日
        {
            get
            {
                return this.TodayDate;
            }
            set
            {
                this.TodayDate = value;
            }
        }

        [Landero.説明("実際の今日とカレンダ上の今日が異なるかどうか")]
        public bool 今日強制設定
        {
            get
            {
                // Read-only. It is true once 今日 has been assigned, after which the calendar no
                // longer follows the system date.
                return this.TodayDateSet;
            }
        }

        [Landero.説明("表示付きではない日を表す文字の色")]
        [Category("Appearance")]
        public Color 前後月色
        {
            get
            {
                return this.TrailingForeColor;
            }
            set
            {
                this.TrailingForeColor = value;
            }
        }

        [Landero.説明("タイトルを表す文字の色")]
        [Category("Appearance")]
        public Color タイトル文字色
        {
            get
            {
                return this.TitleForeColor;
            }
            set
            {
                this.TitleForeColor = value;
            }
        }

        [Landero.説明("タイトルの背景色")]
        [Category("Appearance")]
        public Color タイトル背景色
        {
            get
            {
                return this.TitleBackColor;
            }
            set
            {
                this.TitleBackColor = value;
            }
        }

        [Landero.説明("選択できる最大の日数")]
        [Category("Behavior")]
        public int 最大選択日数
        {
            get
            {
                return this.MaxSelectionCount;
            }
            set
            {
                // Caps how many consecutive days 選択, 開始日 and 終了日 can cover. MonthCalendar rejects
                // values below 1.
                this.MaxSelectionCount = value;
            }
        }

        [Landero.説明("許容される日付の最大値")]
        [Category("Behavior")]
        public DateTime 最大値
        {
            get
            {
                return this.MaxDate;
            }
            set
            {
                // MonthCalendar rejects dates outside 最小値..最大値, so widen this range before
                // assigning a date beyond it.
                this.MaxDate = value;
            }
        }

        [Landero.説明("許容される日付の最小値")]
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

        [Landero.説明("カレンダの列の始めの曜日")]
        [Category("Behavior")]
        public Day 先頭曜日
        {
            get
            {
                return this.FirstDayOfWeek;
            }
            set
            {
                this.FirstDayOfWeek = value;
            }
        }

        [Landero.説明("カレンダの日を表す文字の色")]
        [Category("Appearance")]
        public Color 文字色
        {
            get
            {
                return this.ForeColor;
            }
            set
            {
                this.ForeColor = value;
            }
        }

        [Landero.説明("カレンダの背景色")]
        [Category("Appearance")]
        public Color 背景色
        {
            get
            {
                return this.BackColor;
            }
            set
            {
                this.BackColor = value;
            }
        }

        [Landero.説明("今日を表す文字の色")]
        [Category("Appearance")]
        public bool 本日表示
        {
            get
            {
                // Forwards to the bool ShowToday, which decides whether the today line appears
                // under the calendar.
                return this.ShowToday;
            }
            set
            {
                this.ShowToday = value;
            }
        }

        [Landero.説明("今日を○で強調するかどうか")]
        [Category("Appearance")]
        public bool 本日強調
        {
            get
            {
                return this.ShowTodayCircle;
            }
            set
            {
                this.ShowTodayCircle = value;
            }
        }

        [Landero.説明("月間予定表示で週番号を表示するかどうか")]
        [Category("Appearance")]
        public bool 週番号表示
        {
            get
            {
                return this.ShowWeekNumbers;
            }
            set
            {
                this.ShowWeekNumbers = value;
            }
        }

        [Landero.説明("一ヶ月分を表示するカレンダの大きさを取得します")]
        public Size 月表示サイズ
        {
            get
            {
                return this.SingleMonthSize;
            }
        }

        [Landero.説明("背景画像")]
        [Category("Appearance")]
        public Image 背景画像
        {
            get
            {
                return this.BackgroundImage;
            }
            set
            {
                this.BackgroundImage = value;
            }
        }

        [Landero.説明("一度に表示するカレンダの列と行数")]
        [Category("Appearance")]
        public Size 行列数
        {
            get
            {
                return this.CalendarDimensions;
            }
            set
            {
                // Width is the number of month columns and Height the number of rows. For example,
                // 3 by 1 shows three months side by side, and MonthCalendar limits the total to 12
                // months.
                this.CalendarDimensions = value;
            }
        }

        [Landero.説明("日にちが選択された時")]
        public event EventHandler 選択された;

        protected override void OnDateSelected(DateRangeEventArgs e)
        {
            // The DateRangeEventArgs is passed on as plain EventArgs, so a handler must cast it to
            // read Start and End. It runs before base.OnDateSelected raises the inherited
            // DateSelected event.
            if (選択された != null)
            {
                this.選択された(this, e);
            }

            base.OnDateSelected(e);
        }

        [Landero.説明("日にちが変更されたとき")]
        public event EventHandler 変更された;

        protected override void OnDateChanged(DateRangeEventArgs e)
        {
            // 変更された is the designer's default event here. It fires whenever the selected range
            // changes, whether by mouse, keyboard or code, and always ahead of the inherited
            // DateChanged event.
            if (変更された != null)
            {
                this.変更された(this, e);
            }

            base.OnDateChanged(e);
        }
    }
}
