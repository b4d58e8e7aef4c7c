// Stand-in for Microsoft Office's Excel COM object model: one worksheet and its cells, kept in
// memory (values, formulas as written, formats, borders, comments, merged areas, column widths,
// row heights, shapes). Formulas are not calculated; printing, export and Calculate are recorded.
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The members Landero.Office reaches through a cast to _Worksheet.
    /// </summary>
    public abstract class _Worksheet
    {
        internal string Password;
        internal bool Protected;

        /// <summary>
        /// Moves the sheet before or after another sheet; with neither, into a new workbook.
        /// </summary>
        public void Move(object Before = null, object After = null)
        {
            var sheet = (Worksheet)this;
            if (sheet.Book.Worksheets.Count == 1 && !StandIn.Given(Before) && !StandIn.Given(After))
            {
                throw StandIn.Failed("A workbook must contain at least one sheet.");
            }
            sheet.Book.Worksheets.Remove(sheet);
            sheet.PlaceAt(Before, After);
        }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null, object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null, object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null, object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null, object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            // Only Password is kept and every other argument is ignored, whereas Excel applies
            // each of them, such as AllowSorting or UserInterfaceOnly, to what the protected sheet
            // still permits.
            this.Password = StandIn.Given(Password) ? Password.ToString() : null;
            Protected = true;
        }

        public void Unprotect(object Password = null)
        {
            var given = StandIn.Given(Password) ? Password.ToString() : null;
            if (Protected && this.Password != null && this.Password != given)
            {
                throw StandIn.Failed("The password you supplied is not correct.");
            }
            Protected = false;
            this.Password = null;
        }

        public void PrintOut(object From = null, object To = null, object Copies = null, object Preview = null, object ActivePrinter = null, object PrintToFile = null, object Collate = null, object PrToFileName = null)
        {
            RecordedActions.Add("Excel", "Worksheet.PrintOut", ((Worksheet)this).Name);
        }

        public void PrintPreview(object EnablePrinting = null)
        {
            RecordedActions.Add("Excel", "Worksheet.PrintPreview", ((Worksheet)this).Name);
        }
    }

    public class Worksheet : _Worksheet
    {
        internal const int MaxRows = 1048576;
        internal const int MaxColumns = 16384;
        const double StandardColumnWidth = 8.43;
        const double StandardRowHeight = 15;

        internal readonly Dictionary<long, Cell> Cells_ = new Dictionary<long, Cell>();
        internal readonly Dictionary<int, double> ColumnWidths = new Dictionary<int, double>();
        internal readonly Dictionary<int, double> RowHeights = new Dictionary<int, double>();
        internal readonly List<Rectangle> MergedAreas = new List<Rectangle>();
        string name;

        internal Worksheet(Workbook book, string name)
        {
            Book = book;
            this.name = name;
            Shapes = new Shapes(this);
            Comments = new Comments(this);
            Selection = new Range(this, 1, 1, 1, 1);
        }

        internal Workbook Book { get; set; }

        internal Range Selection { get; set; }

        public Application Application
        {
            get { return Book.Application; }
        }

        public string Name
        {
            get { return name; }
            set
            {
                // Only a clash with another sheet's name, with case ignored, is refused here.
                // Excel also rejects an empty name, a name over 31 characters, and any name
                // holding one of : \ / ? * [ ].
                var other = Book.Worksheets.Find(value);
                if (other != null && other != this) throw StandIn.Failed("That name is already taken: " + value);
                name = value;
            }
        }

        public Shapes Shapes { get; }

        public Comments Comments { get; }

        public bool AutoFilterMode { get; set; }

        /// <summary>
        /// All cells of the sheet; indexing it gives one cell.
        /// </summary>
        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
        }

        /// <summary>
        /// Range[Cell1, Cell2]: a range by address ("A1", "B2:C4") or from one corner to another.
        /// </summary>
        public SheetRanges Range
        {
            get { return new SheetRanges(this); }
        }

        /// <summary>
        /// From the top-left to the bottom-right cell that holds anything; A1 on an empty sheet.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                int top = int.MaxValue, left = int.MaxValue, bottom = 0, right = 0;
                foreach (var pair in Cells_)
                {
                    if (pair.Value.IsEmpty) continue;
                    var row = (int)(pair.Key >> 16);
                    var column = (int)(pair.Key & 0xFFFF);
                    top = Math.Min(top, row);
                    left = Math.Min(left, column);
                    bottom = Math.Max(bottom, row);
                    right = Math.Max(right, column);
                }
                return bottom == 0 ? new Range(this, 1, 1, 1, 1) : new Range(this, top, left, bottom, right);
            }
        }

        public void Activate()
        {
            Book.ActiveWorksheet = this;
            Application.ActiveWorkbook = Book;
        }

        public void Delete()
        {
            // With alerts on, Excel asks the user to confirm before deleting a sheet that holds
            // data, while this stub removes it at once.
            if (Book.Worksheets.Count == 1) throw StandIn.Failed("A workbook must contain at least one sheet.");
            Book.Worksheets.Remove(this);
        }

        /// <summary>
        /// Copies the sheet before or after another sheet (with neither, into a new workbook) and
        /// activates the copy, named like "Sheet1 (2)".
        /// </summary>
        public void Copy(object Before = null, object After = null)
        {
            // The copy gets cells, column widths, row heights and merged areas, but no shapes, no
            // protection and no AutoFilterMode. A sheet copied in Excel keeps its pictures.
            var copy = new Worksheet(Book, name);
            foreach (var pair in Cells_) copy.Cells_[pair.Key] = pair.Value.Clone(copy);
            foreach (var pair in ColumnWidths) copy.ColumnWidths[pair.Key] = pair.Value;
            foreach (var pair in RowHeights) copy.RowHeights[pair.Key] = pair.Value;
            copy.MergedAreas.AddRange(MergedAreas);
            copy.PlaceAt(Before, After);
        }

        /// <summary>
        /// Puts this sheet (not in any workbook) before or after a sheet, or into a new workbook,
        /// gives it a name that is free there, and activates it.
        /// </summary>
        internal void PlaceAt(object Before, object After)
        {
            Workbook target;
            int position;
            if (StandIn.Given(Before))
            {
                var sheet = (Worksheet)Before;
                target = sheet.Book;
                position = target.Worksheets.Items.IndexOf(sheet);
            }
            else if (StandIn.Given(After))
            {
                var sheet = (Worksheet)After;
                target = sheet.Book;
                position = target.Worksheets.Items.IndexOf(sheet) + 1;
            }
            else
            {
                Application.BookNumber++;
                target = new Workbook(Application, "Book" + Application.BookNumber);
                Application.Workbooks.Items.Add(target);
                position = 0;
            }
            var baseName = name;
            for (var number = 2; target.Worksheets.Find(name) != null; number++)
            {
                name = baseName + " (" + number + ")";
            }
            target.Worksheets.Insert(position, this);
            Activate();
        }

        public void Calculate()
        {
            RecordedActions.Add("Excel", "Worksheet.Calculate", name);
        }

        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
        {
            RecordedActions.Add("Excel", "Worksheet.ExportAsFixedFormat", Type, Filename);
        }

        /// <summary>
        /// Pastes what was copied or cut to the destination, or to the selection of this sheet.
        /// </summary>
        public void Paste(object Destination = null, object Link = null)
        {
            var source = Application.Clipboard;
            if (source == null) throw StandIn.Failed("Nothing to paste.");
            var target = StandIn.Given(Destination) ? (Range)Destination : Selection;
            source.CopyTo(target, Application.ClipboardIsCut);
            if (Application.ClipboardIsCut) Application.Clipboard = null;
        }

        internal static long Key(int row, int column)
        {
            return ((long)row << 16) | (uint)column;
        }

        internal Cell CellAt(int row, int column)
        {
            Cell cell;
            Cells_.TryGetValue(Key(row, column), out cell);
            return cell;
        }

        internal Cell MakeCell(int row, int column)
        {
            var key = Key(row, column);
            Cell cell;
            if (!Cells_.TryGetValue(key, out cell))
            {
                cell = new Cell();
                Cells_[key] = cell;
            }
            return cell;
        }

        internal double ColumnWidth(int column)
        {
            double width;
            return ColumnWidths.TryGetValue(column, out width) ? width : StandardColumnWidth;
        }

        internal double RowHeight(int row)
        {
            double height;
            return RowHeights.TryGetValue(row, out height) ? height : StandardRowHeight;
        }

        /// <summary>
        /// A column width counts characters of the standard font, 7 pixels each plus 5 pixels of
        /// margin, at 0.75 points a pixel: 8.43 characters make 48 points.
        /// </summary>
        internal double ColumnPoints(int column)
        {
            return Math.Round(ColumnWidth(column) * 7 + 5) * 0.75;
        }
    }

    /// <summary>
    /// What Worksheet.Range[Cell1, Cell2] gives.
    /// </summary>
    public class SheetRanges
    {
        readonly Worksheet sheet;

        internal SheetRanges(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                var first = Range.Resolve(sheet, Cell1);
                if (!StandIn.Given(Cell2)) return first;
                var second = Range.Resolve(sheet, Cell2);
                return new Range(sheet, Math.Min(first.Row1, second.Row1), Math.Min(first.Column1, second.Column1), Math.Max(first.Row2, second.Row2), Math.Max(first.Column2, second.Column2));
            }
        }
    }

    /// <summary>
    /// One line on one side of a cell.
    /// </summary>
    internal sealed class Edge
    {
        internal XlLineStyle LineStyle = XlLineStyle.xlLineStyleNone;
        internal XlBorderWeight Weight = XlBorderWeight.xlThin;
        internal int Color;

        internal Edge Clone()
        {
            return (Edge)MemberwiseClone();
        }
    }

    /// <summary>
    /// The format of one cell; a new one is the default format.
    /// </summary>
    internal sealed class CellFormat
    {
        internal const int Left = 0, Top = 1, Right = 2, Bottom = 3;

        internal string NumberFormat = "General";
        internal string FontName = "Calibri";
        internal double FontSize = 11;
        internal int FontColor;
        internal bool Bold, Italic, Strikethrough, Shadow, WrapText, ShrinkToFit;
        internal XlUnderlineStyle Underline = XlUnderlineStyle.xlUnderlineStyleNone;
        internal int InteriorColor = 0xFFFFFF;
        /// <summary>
        /// A new cell here starts with both alignments set to xlNone, whereas in Excel a plain cell
        /// reports xlGeneral horizontally and xlBottom vertically.
        /// </summary>
        internal Constants HorizontalAlignment = Constants.xlNone;
        internal Constants VerticalAlignment = Constants.xlNone;
        internal Edge[] Edges = { new Edge(), new Edge(), new Edge(), new Edge() };

        internal CellFormat Clone()
        {
            var copy = (CellFormat)MemberwiseClone();
            copy.Edges = Array.ConvertAll(Edges, e => e.Clone());
            return copy;
        }

        internal bool IsDefault
        {
            get
            {
                var plain = new CellFormat();
                return NumberFormat == plain.NumberFormat && FontName == plain.FontName && FontSize == plain.FontSize
                    && FontColor == plain.FontColor && Bold == plain.Bold && Italic == plain.Italic
                    && Strikethrough == plain.Strikethrough && Shadow == plain.Shadow && WrapText == plain.WrapText
                    && ShrinkToFit == plain.ShrinkToFit && Underline == plain.Underline && InteriorColor == plain.InteriorColor
                    && HorizontalAlignment == plain.HorizontalAlignment && VerticalAlignment == plain.VerticalAlignment
                    && Array.TrueForAll(Edges, e => e.LineStyle == XlLineStyle.xlLineStyleNone);
            }
        }
    }

    /// <summary>
    /// One cell: a value (double, string, bool) or a formula as written, its format and comment.
    /// </summary>
    internal sealed class Cell
    {
        internal object Value;
        internal string Formula;
        internal CellFormat Format = new CellFormat();
        internal Comment Comment;

        internal bool IsEmpty
        {
            get { return Value == null && Formula == null && Comment == null && Format.IsDefault; }
        }

        internal Cell Clone(Worksheet sheet)
        {
            var copy = new Cell { Value = Value, Formula = Formula, Format = Format.Clone() };
            if (Comment != null) copy.Comment = new Comment(sheet, Comment.Text(), Comment.Author);
            return copy;
        }
    }
}
