// Stand-in for Microsoft Office's Excel COM object model: the open workbooks and the sheets of a
// workbook, kept in memory. Saving, exporting and printing are recorded (see RecordedActions), not
// performed; opening a file gives an empty workbook under that name.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : IEnumerable
    {
        readonly Application application;
        internal readonly List<Workbook> Items = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// A new workbook with one sheet, which becomes the active workbook.
        /// </summary>
        public Workbook Add()
        {
            application.BookNumber++;
            var book = new Workbook(application, "Book" + application.BookNumber);
            book.Worksheets.AddSheet(0);
            Items.Add(book);
            application.ActiveWorkbook = book;
            return book;
        }

        public Workbook Open(string Filename)
        {
            RecordedActions.Add("Excel", "Workbooks.Open", Filename);
            // Unlike Excel, which reads the file and fails when it is missing, this stub reads
            // nothing: it gives a new one-sheet workbook, named and activated as by Add, whose
            // FullName is then set to the full path.
            var book = Add();
            book.FullName = Path.GetFullPath(Filename);
            return book;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }

        internal void Remove(Workbook book)
        {
            Items.Remove(book);
            if (application.ActiveWorkbook == book)
            {
                application.ActiveWorkbook = Items.Count == 0 ? null : Items[Items.Count - 1];
            }
        }
    }

    public class Workbook
    {
        string fullName;

        internal Workbook(Application application, string name)
        {
            Application = application;
            fullName = name;
            Worksheets = new Sheets(this);
        }

        public Application Application { get; }

        public Sheets Worksheets { get; }

        public Sheets Sheets
        {
            get { return Worksheets; }
        }

        public object ActiveSheet
        {
            get { return ActiveWorksheet; }
        }

        internal Worksheet ActiveWorksheet { get; set; }

        /// <summary>
        /// The path once saved or opened; until then the bare name, e.g. "Book1".
        /// </summary>
        public string FullName
        {
            get { return fullName; }
            internal set { fullName = value; }
        }

        public void Save()
        {
            RecordedActions.Add("Excel", "Workbook.Save", FullName);
        }

        public void SaveAs(object Filename = null)
        {
            if (StandIn.Given(Filename)) fullName = Path.GetFullPath(Filename.ToString());
            RecordedActions.Add("Excel", "Workbook.SaveAs", FullName);
        }

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null)
        {
            RecordedActions.Add("Excel", "Workbook.ExportAsFixedFormat", Type, Filename);
        }

        public void PrintOut()
        {
            RecordedActions.Add("Excel", "Workbook.PrintOut", FullName);
        }

        public void Close(object SaveChanges = null)
        {
            // SaveChanges is only recorded here. Excel would save a changed workbook when it is
            // true, and ask the user when it is omitted and alerts are on. This stub never saves
            // and never asks.
            RecordedActions.Add("Excel", "Workbook.Close", FullName, SaveChanges);
            Application.Workbooks.Remove(this);
        }
    }

    /// <summary>
    /// The worksheets of one workbook, in tab order; indexes are 1-based, names case-insensitive.
    /// </summary>
    public class Sheets
    {
        readonly Workbook book;
        internal readonly List<Worksheet> Items = new List<Worksheet>();
        int sheetNumber;

        internal Sheets(Workbook book)
        {
            this.book = book;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A sheet by 1-based position or by name.
        /// </summary>
        public object this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    foreach (var sheet in Items)
                    {
                        if (string.Equals(sheet.Name, name, System.StringComparison.OrdinalIgnoreCase)) return sheet;
                    }
                    throw StandIn.BadIndex(Index);
                }
                var position = System.Convert.ToInt32(Index);
                if (position < 1 || position > Items.Count) throw StandIn.BadIndex(Index);
                return Items[position - 1];
            }
        }

        /// <summary>
        /// A new sheet before the active one, which becomes active.
        /// </summary>
        public object Add()
        {
            var sheet = AddSheet(book.ActiveWorksheet == null ? 0 : Items.IndexOf(book.ActiveWorksheet));
            sheet.Activate();
            return sheet;
        }

        public void PrintPreview()
        {
            RecordedActions.Add("Excel", "Sheets.PrintPreview", book.FullName);
        }

        internal Worksheet AddSheet(int position)
        {
            string name;
            do
            {
                sheetNumber++;
                name = "Sheet" + sheetNumber;
            }
            while (Find(name) != null);
            var sheet = new Worksheet(book, name);
            Insert(position, sheet);
            return sheet;
        }

        internal Worksheet Find(string name)
        {
            return Items.Find(s => string.Equals(s.Name, name, System.StringComparison.OrdinalIgnoreCase));
        }

        internal void Insert(int position, Worksheet sheet)
        {
            Items.Insert(position, sheet);
            sheet.Book = book;
            if (book.ActiveWorksheet == null) book.ActiveWorksheet = sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            var position = Items.IndexOf(sheet);
            Items.Remove(sheet);
            if (book.ActiveWorksheet == sheet)
            {
                book.ActiveWorksheet = Items.Count == 0 ? null : Items[System.Math.Min(position, Items.Count - 1)];
            }
        }
    }
}
