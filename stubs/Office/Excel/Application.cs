// Stand-in for Microsoft Office's Excel COM object model: the Excel program itself. Workbooks,
// sheets and cells live in memory; macros and quitting are recorded (see RecordedActions).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        internal Range Clipboard;
        internal bool ClipboardIsCut;
        internal string FindWhat;
        internal int BookNumber;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        public Workbooks Workbooks { get; }

        public Workbook ActiveWorkbook { get; internal set; }

        public object ActiveSheet
        {
            get { return ActiveWorkbook?.ActiveSheet; }
        }

        /// <summary>
        /// The selection of the active sheet: a Range.
        /// </summary>
        public object Selection
        {
            get { return ActiveWorkbook?.ActiveWorksheet.Selection; }
        }

        /// <summary>
        /// The sheets of the active workbook.
        /// </summary>
        public Sheets Worksheets
        {
            get
            {
                if (ActiveWorkbook == null) throw StandIn.Failed("No workbook is open.");
                return ActiveWorkbook.Worksheets;
            }
        }

        public bool Visible { get; set; }

        public bool DisplayAlerts { get; set; } = true;

        /// <summary>
        /// Macros are not run here: the call is recorded and gives no value.
        /// </summary>
        public object Run(object Macro, params object[] Args)
        {
            RecordedActions.Add("Excel", "Run", Macro, string.Join(",", Args));
            return null;
        }

        public void Quit()
        {
            RecordedActions.Add("Excel", "Quit");
        }
    }
}
