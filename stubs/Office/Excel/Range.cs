// Stand-in for Microsoft Office's Excel COM object model: a block of cells on a worksheet. Values,
// formats and comments are read and written on the sheet's in-memory cells; Sort, Find, Replace,
// RemoveDuplicates, Delete/Insert and copy/cut/paste really work on them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        static readonly Cell Blank = new Cell();
        internal readonly Worksheet Sheet;
        internal readonly int Row1, Column1, Row2, Column2;
        /// <summary>
        /// What Count counts: 0 cells, 1 rows (for Rows), 2 columns (for Columns).
        /// </summary>
        readonly int counting;

        internal Range(Worksheet sheet, int row1, int column1, int row2, int column2, int counting = 0)
        {
            Sheet = sheet;
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
            this.counting = counting;
        }

        int RowCount
        {
            get { return Row2 - Row1 + 1; }
        }

        int ColumnCount
        {
            get { return Column2 - Column1 + 1; }
        }

        Application Application
        {
            get { return Sheet.Application; }
        }

        public Worksheet Worksheet
        {
            get { return Sheet; }
        }

        public Range Cells
        {
            get { return new Range(Sheet, Row1, Column1, Row2, Column2); }
        }

        public Range Rows
        {
            get { return new Range(Sheet, Row1, Column1, Row2, Column2, 1); }
        }

        public Range Columns
        {
            get { return new Range(Sheet, Row1, Column1, Row2, Column2, 2); }
        }

        public int Count
        {
            get { return counting == 1 ? RowCount : counting == 2 ? ColumnCount : RowCount * ColumnCount; }
        }

        /// <summary>
        /// [row, column] counted from this range's top-left cell, 1-based: reading gives that cell
        /// as a Range, writing sets its value.
        /// </summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return Offset(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)); }
            set { Offset(Convert.ToInt32(RowIndex), Convert.ToInt32(ColumnIndex)).Value = value; }
        }

        Range Offset(int row, int column)
        {
            var r = Row1 + row - 1;
            var c = Column1 + column - 1;
            return new Range(Sheet, r, c, r, c);
        }

        /// <summary>
        /// Writing parses text as Excel does: "001" is the number 1, "=..." a formula, "" empty.
        /// Reading one cell gives its value; several cells give a 1-based [row, column] array.
        /// </summary>
        public object Value
        {
            get
            {
                if (RowCount == 1 && ColumnCount == 1) return Read(Row1, Column1).Value;
                var values = Array.CreateInstance(typeof(object), new[] { RowCount, ColumnCount }, new[] { 1, 1 });
                foreach (var p in Positions()) values.SetValue(Read(p.Row, p.Column).Value, p.Row - Row1 + 1, p.Column - Column1 + 1);
                return values;
            }
            set { Each(cell => Put(cell, value)); }
        }

        public object get_Value(object RangeValueDataType = null)
        {
            return Value;
        }

        /// <summary>
        /// The value as shown with the cell's number format; null when the cells show different
        /// texts. Formulas are not calculated here and show as "".
        /// </summary>
        public object Text
        {
            get { return Common(Display); }
        }

        /// <summary>
        /// The formula as written, or the constant as text. The stand-in keeps the text it was
        /// given and does not translate between A1 and R1C1 references.
        /// </summary>
        public object Formula
        {
            get { return Common(cell => cell.Formula ?? Source(cell) ?? ""); }
            set { Value = value; }
        }

        public object FormulaR1C1
        {
            get { return Formula; }
            set { Formula = value; }
        }

        public object NumberFormatLocal
        {
            get { return Common(cell => cell.Format.NumberFormat); }
            set { Each(cell => cell.Format.NumberFormat = value.ToString()); }
        }

        public object WrapText
        {
            get { return Common(cell => cell.Format.WrapText); }
            set { Each(cell => cell.Format.WrapText = Convert.ToBoolean(value)); }
        }

        public object ShrinkToFit
        {
            get { return Common(cell => cell.Format.ShrinkToFit); }
            set { Each(cell => cell.Format.ShrinkToFit = Convert.ToBoolean(value)); }
        }

        public object HorizontalAlignment
        {
            set { Each(cell => cell.Format.HorizontalAlignment = (Constants)Convert.ToInt32(value)); }
        }

        public object VerticalAlignment
        {
            set { Each(cell => cell.Format.VerticalAlignment = (Constants)Convert.ToInt32(value)); }
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        public Borders Borders
        {
            get { return new Borders(this); }
        }

        /// <summary>
        /// Width of all columns of the range in points.
        /// </summary>
        public object Width
        {
            get { return Enumerable.Range(Column1, ColumnCount).Sum(c => Sheet.ColumnPoints(c)); }
        }

        public object Height
        {
            get { return Enumerable.Range(Row1, RowCount).Sum(r => Sheet.RowHeight(r)); }
        }

        /// <summary>
        /// Distance from the sheet's left edge in points.
        /// </summary>
        public object Left
        {
            get { return Enumerable.Range(1, Column1 - 1).Sum(c => Sheet.ColumnPoints(c)); }
        }

        public object Top
        {
            get { return Enumerable.Range(1, Row1 - 1).Sum(r => Sheet.RowHeight(r)); }
        }

        /// <summary>
        /// Column width in characters of the standard font.
        /// </summary>
        public object ColumnWidth
        {
            set
            {
                for (var c = Column1; c <= Column2; c++) Sheet.ColumnWidths[c] = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Row height in points.
        /// </summary>
        public object RowHeight
        {
            set
            {
                for (var r = Row1; r <= Row2; r++) Sheet.RowHeights[r] = Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// True when every cell lies in a merged area, false when none does, else null.
        /// </summary>
        public object MergeCells
        {
            get
            {
                var inside = Positions().Select(p => (object)Sheet.MergedAreas.Any(a => a.Contains(p.Column, p.Row)));
                return Same(inside);
            }
            set
            {
                if (Convert.ToBoolean(value)) Merge();
                else UnMerge();
            }
        }

        /// <summary>
        /// The comment of the top-left cell, or null.
        /// </summary>
        public Comment Comment
        {
            get { return Sheet.CellAt(Row1, Column1)?.Comment; }
        }

        public void Select()
        {
            Sheet.Selection = Cells;
            Sheet.Activate();
        }

        /// <summary>
        /// Copies to Destination, or, without one, keeps the range for the next paste.
        /// </summary>
        public object Copy(object Destination = null)
        {
            if (StandIn.Given(Destination)) CopyTo((Range)Destination, false);
            else
            {
                Application.Clipboard = Cells;
                Application.ClipboardIsCut = false;
            }
            return true;
        }

        /// <summary>
        /// Moves to Destination, or, without one, moves the cells at the next paste.
        /// </summary>
        public object Cut(object Destination = null)
        {
            if (StandIn.Given(Destination)) CopyTo((Range)Destination, true);
            else
            {
                Application.Clipboard = Cells;
                Application.ClipboardIsCut = true;
            }
            return true;
        }

        internal void CopyTo(Range target, bool cut)
        {
            var cells = new Cell[RowCount, ColumnCount];
            foreach (var p in Positions()) cells[p.Row - Row1, p.Column - Column1] = Sheet.CellAt(p.Row, p.Column)?.Clone(target.Sheet);
            if (cut)
            {
                foreach (var p in Positions()) Sheet.Cells_.Remove(Worksheet.Key(p.Row, p.Column));
            }
            for (var i = 0; i < RowCount; i++)
            {
                for (var j = 0; j < ColumnCount; j++)
                {
                    var key = Worksheet.Key(target.Row1 + i, target.Column1 + j);
                    if (cells[i, j] == null) target.Sheet.Cells_.Remove(key);
                    else target.Sheet.Cells_[key] = cells[i, j];
                }
            }
        }

        /// <summary>
        /// Removes the cells; those below move up when the range is at least as wide as it is
        /// tall, else those to the right move left.
        /// </summary>
        public object Delete(object Shift = null)
        {
            foreach (var p in Positions().ToList()) Sheet.Cells_.Remove(Worksheet.Key(p.Row, p.Column));
            if (RowCount <= ColumnCount) Move((r, c) => c >= Column1 && c <= Column2 && r > Row2, -RowCount, 0);
            else Move((r, c) => r >= Row1 && r <= Row2 && c > Column2, 0, -ColumnCount);
            return true;
        }

        /// <summary>
        /// Inserts empty cells: the cells move down when the range is at least as wide as it is
        /// tall, else right.
        /// </summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            if (RowCount <= ColumnCount) Move((r, c) => c >= Column1 && c <= Column2 && r >= Row1, RowCount, 0);
            else Move((r, c) => r >= Row1 && r <= Row2 && c >= Column1, 0, ColumnCount);
            return true;
        }

        void Move(Func<int, int, bool> moves, int rows, int columns)
        {
            var moving = Sheet.Cells_.Where(pair => moves(RowOf(pair.Key), ColumnOf(pair.Key))).ToList();
            foreach (var pair in moving) Sheet.Cells_.Remove(pair.Key);
            foreach (var pair in moving) Sheet.Cells_[Worksheet.Key(RowOf(pair.Key) + rows, ColumnOf(pair.Key) + columns)] = pair.Value;
        }

        public void Merge(object Across = null)
        {
            var area = new Rectangle(Column1, Row1, ColumnCount, RowCount);
            Sheet.MergedAreas.RemoveAll(a => a.IntersectsWith(area));
            foreach (var p in Positions())
            {
                var cell = Sheet.CellAt(p.Row, p.Column);
                if (cell != null && (p.Row != Row1 || p.Column != Column1))
                {
                    cell.Value = null;
                    cell.Formula = null;
                }
            }
            Sheet.MergedAreas.Add(area);
        }

        public void UnMerge()
        {
            var area = new Rectangle(Column1, Row1, ColumnCount, RowCount);
            Sheet.MergedAreas.RemoveAll(a => a.IntersectsWith(area));
        }

        /// <summary>
        /// Replaces What by Replacement inside the text of every cell, ignoring case; each changed
        /// text is read in again as cell input.
        /// </summary>
        public bool Replace(object What, object Replacement, object LookAt = null, object SearchOrder = null, object MatchCase = null, object MatchByte = null, object SearchFormat = null, object ReplaceFormat = null)
        {
            var what = What.ToString();
            var with = StandIn.Given(Replacement) ? Replacement.ToString() : "";
            if (what.Length == 0) return true;
            foreach (var cell in Existing().Select(p => Sheet.CellAt(p.Row, p.Column)))
            {
                var text = cell.Formula ?? Source(cell);
                if (text == null) continue;
                var replaced = new Regex(Regex.Escape(what), RegexOptions.IgnoreCase).Replace(text, with.Replace("$", "$$"));
                if (replaced != text) Put(cell, replaced);
            }
            return true;
        }

        /// <summary>
        /// The first cell after After (or after the top-left cell) whose formula or constant
        /// contains What, ignoring case, searching by rows and wrapping around; null if none.
        /// </summary>
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null, object SearchDirection = null, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            Application.FindWhat = What.ToString();
            var backward = StandIn.Given(SearchDirection) && Convert.ToInt32(SearchDirection) == (int)XlSearchDirection.xlPrevious;
            return Search(StandIn.Given(After) ? (Range)After : null, backward);
        }

        /// <summary>
        /// Goes on with what the last Find looked for, after the given cell.
        /// </summary>
        public Range FindNext(object After = null)
        {
            return Search(StandIn.Given(After) ? (Range)After : null, false);
        }

        public Range FindPrevious(object After = null)
        {
            return Search(StandIn.Given(After) ? (Range)After : null, true);
        }

        Range Search(Range after, bool backward)
        {
            var what = Application.FindWhat;
            if (string.IsNullOrEmpty(what)) return null;
            var hits = Existing().Where(p =>
            {
                var cell = Sheet.CellAt(p.Row, p.Column);
                var text = cell.Formula ?? Source(cell);
                return text != null && text.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0;
            }).ToList();
            if (hits.Count == 0) return null;
            var anchor = after == null ? Worksheet.Key(Row1, Column1) : Worksheet.Key(after.Row1, after.Column1);
            var before = hits.FindAll(p => Worksheet.Key(p.Row, p.Column) < anchor);
            var later = hits.FindAll(p => Worksheet.Key(p.Row, p.Column) > anchor);
            var found = backward
                ? (before.Count > 0 ? before[before.Count - 1] : hits[hits.Count - 1])
                : (later.Count > 0 ? later[0] : hits[0]);
            return new Range(Sheet, found.Row, found.Column, found.Row, found.Column);
        }

        /// <summary>
        /// Sorts the rows of the range by the key's column (xlSortColumns) or its columns by the
        /// key's row (xlSortRows). Numbers come before text, text before logical values, text
        /// ignores case, blank keys always go last; equal keys keep their order. xlYes leaves the
        /// first row (or column) in place as a header.
        /// </summary>
        public void Sort(object Key1 = null, object Order1 = null, object Key2 = null, object Type = null, object Order2 = null, object Key3 = null, object Order3 = null, object Header = null, object OrderCustom = null, object MatchCase = null, object Orientation = null, object SortMethod = null, object DataOption1 = null, object DataOption2 = null, object DataOption3 = null)
        {
            var byRows = StandIn.Given(Orientation) && Convert.ToInt32(Orientation) == (int)XlSortOrientation.xlSortRows;
            var header = StandIn.Given(Header) && Convert.ToInt32(Header) == (int)XlYesNoGuess.xlYes;
            var keys = new List<KeyValuePair<int, bool>>();
            foreach (var pair in new[] { Tuple.Create(Key1, Order1), Tuple.Create(Key2, Order2), Tuple.Create(Key3, Order3) })
            {
                if (!StandIn.Given(pair.Item1)) continue;
                var key = Resolve(Sheet, pair.Item1);
                var line = byRows ? key.Row1 : key.Column1;
                if (byRows ? line < Row1 || line > Row2 : line < Column1 || line > Column2)
                {
                    throw StandIn.Failed("The sort reference is not valid.");
                }
                var descending = StandIn.Given(pair.Item2) && Convert.ToInt32(pair.Item2) == (int)XlSortOrder.xlDescending;
                keys.Add(new KeyValuePair<int, bool>(line, descending));
            }
            var first = (byRows ? Column1 : Row1) + (header ? 1 : 0);
            var last = byRows ? Column2 : Row2;
            if (keys.Count == 0 || first >= last) return;
            Func<int, int, Cell> cellOf = (item, line) => byRows ? Sheet.CellAt(line, item) : Sheet.CellAt(item, line);
            var lines = byRows ? Enumerable.Range(Row1, RowCount) : Enumerable.Range(Column1, ColumnCount);
            var blocks = Enumerable.Range(first, last - first + 1)
                .Select(item => Tuple.Create(item, lines.Select(line => cellOf(item, line)).ToArray()))
                .ToList();
            var sorted = blocks.OrderBy(b => b.Item1, Comparer<int>.Create((a, b) =>
            {
                foreach (var key in keys)
                {
                    var result = CompareKeys(cellOf(a, key.Key), cellOf(b, key.Key), key.Value);
                    if (result != 0) return result;
                }
                return 0;
            })).ToList();
            for (var i = 0; i < sorted.Count; i++)
            {
                var item = first + i;
                var j = 0;
                foreach (var line in lines)
                {
                    var key = byRows ? Worksheet.Key(line, item) : Worksheet.Key(item, line);
                    var cell = sorted[i].Item2[j++];
                    if (cell == null) Sheet.Cells_.Remove(key);
                    else Sheet.Cells_[key] = cell;
                }
            }
        }

        static int CompareKeys(Cell x, Cell y, bool descending)
        {
            var a = x?.Value;
            var b = y?.Value;
            if (a == null || b == null) return a == null ? (b == null ? 0 : 1) : -1;
            int rankA = Rank(a), rankB = Rank(b);
            int result;
            if (rankA != rankB) result = rankA.CompareTo(rankB);
            else if (a is double) result = ((double)a).CompareTo((double)b);
            else if (a is bool) result = ((bool)a).CompareTo((bool)b);
            else result = string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
            return descending ? -result : result;
        }

        static int Rank(object value)
        {
            return value is double ? 0 : value is bool ? 2 : 1;
        }

        /// <summary>
        /// Turns the autofilter of the sheet on; the rows it would hide are not hidden here.
        /// </summary>
        public object AutoFilter(object Field = null, object Criteria1 = null, object Operator = null, object Criteria2 = null, object VisibleDropDown = null)
        {
            Sheet.AutoFilterMode = true;
            RecordedActions.Add("Excel", "Range.AutoFilter", Field, Criteria1, Operator, Criteria2);
            return true;
        }

        /// <summary>
        /// Removes each row of the range whose values in the given columns (1-based in the range)
        /// repeat an earlier row; the rows below it inside the range move up.
        /// </summary>
        public void RemoveDuplicates(object Columns, XlYesNoGuess Header = XlYesNoGuess.xlNo)
        {
            var columns = Columns is Array array ? array.Cast<object>().Select(Convert.ToInt32).ToArray() : new[] { Convert.ToInt32(Columns) };
            var seen = new HashSet<string>();
            var kept = new List<Cell[]>();
            var first = Row1 + (Header == XlYesNoGuess.xlYes ? 1 : 0);
            for (var r = first; r <= Row2; r++)
            {
                var key = string.Join("\u0001", columns.Select(c => Source(Read(r, Column1 + c - 1)) ?? ""));
                if (!seen.Add(key.ToUpperInvariant())) continue;
                kept.Add(Enumerable.Range(Column1, ColumnCount).Select(c => Sheet.CellAt(r, c)).ToArray());
            }
            for (var r = first; r <= Row2; r++)
            {
                var row = r - first < kept.Count ? kept[r - first] : null;
                for (var c = Column1; c <= Column2; c++)
                {
                    var cell = row?[c - Column1];
                    if (cell == null) Sheet.Cells_.Remove(Worksheet.Key(r, c));
                    else Sheet.Cells_[Worksheet.Key(r, c)] = cell;
                }
            }
        }

        /// <summary>
        /// Adds a comment to the top-left cell; a cell holds one comment only.
        /// </summary>
        public Comment AddComment(object Text = null)
        {
            var cell = Sheet.MakeCell(Row1, Column1);
            if (cell.Comment != null) throw StandIn.Failed("The cell already has a comment.");
            cell.Comment = new Comment(Sheet, StandIn.Given(Text) ? Text.ToString() : "", Environment.UserName);
            return cell.Comment;
        }

        public object Clear()
        {
            foreach (var p in Existing().ToList()) Sheet.Cells_.Remove(Worksheet.Key(p.Row, p.Column));
            return true;
        }

        public object ClearContents()
        {
            foreach (var p in Existing()) Sheet.CellAt(p.Row, p.Column).Formula = null;
            foreach (var p in Existing()) Sheet.CellAt(p.Row, p.Column).Value = null;
            return true;
        }

        public object ClearFormats()
        {
            foreach (var p in Existing()) Sheet.CellAt(p.Row, p.Column).Format = new CellFormat();
            return true;
        }

        public void ClearComments()
        {
            foreach (var p in Existing()) Sheet.CellAt(p.Row, p.Column).Comment = null;
        }

        internal struct Position
        {
            internal int Row, Column;
        }

        internal IEnumerable<Position> Positions()
        {
            for (var r = Row1; r <= Row2; r++)
            {
                for (var c = Column1; c <= Column2; c++) yield return new Position { Row = r, Column = c };
            }
        }

        /// <summary>
        /// The cells of the range that exist on the sheet, by rows.
        /// </summary>
        IEnumerable<Position> Existing()
        {
            return Sheet.Cells_.Keys
                .Where(k => RowOf(k) >= Row1 && RowOf(k) <= Row2 && ColumnOf(k) >= Column1 && ColumnOf(k) <= Column2)
                .OrderBy(k => k)
                .Select(k => new Position { Row = RowOf(k), Column = ColumnOf(k) })
                .ToList();
        }

        static int RowOf(long key)
        {
            return (int)(key >> 16);
        }

        static int ColumnOf(long key)
        {
            return (int)(key & 0xFFFF);
        }

        internal Cell Read(int row, int column)
        {
            return Sheet.CellAt(row, column) ?? Blank;
        }

        /// <summary>
        /// The value every cell of the range shares, or null when they differ.
        /// </summary>
        internal object Common(Func<Cell, object> read)
        {
            return Same(Positions().Select(p => read(Read(p.Row, p.Column))));
        }

        internal static object Same(IEnumerable<object> values)
        {
            object first = null;
            var seen = false;
            foreach (var value in values)
            {
                if (!seen)
                {
                    first = value;
                    seen = true;
                }
                else if (!Equals(first, value)) return null;
            }
            return first;
        }

        internal void Each(Action<Cell> write)
        {
            foreach (var p in Positions()) write(Sheet.MakeCell(p.Row, p.Column));
        }

        /// <summary>
        /// Reads a cell input the way Excel does.
        /// </summary>
        static void Put(Cell cell, object value)
        {
            cell.Formula = null;
            cell.Value = null;
            var text = value as string;
            double number;
            if (text != null)
            {
                if (text.Length > 1 && text[0] == '=') cell.Formula = text;
                else if (double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out number)) cell.Value = number;
                else if (string.Equals(text, "TRUE", StringComparison.OrdinalIgnoreCase)) cell.Value = true;
                else if (string.Equals(text, "FALSE", StringComparison.OrdinalIgnoreCase)) cell.Value = false;
                else if (text.Length != 0) cell.Value = text;
            }
            else if (value is bool || value is DateTime) cell.Value = value;
            else if (value is IConvertible && StandIn.Given(value)) cell.Value = Convert.ToDouble(value, CultureInfo.InvariantCulture);
            else if (StandIn.Given(value)) cell.Value = value.ToString();
        }

        /// <summary>
        /// A constant as Excel writes it in the formula bar; null for an empty cell.
        /// </summary>
        static string Source(Cell cell)
        {
            var value = cell.Value;
            if (value == null) return null;
            if (value is bool) return (bool)value ? "TRUE" : "FALSE";
            if (value is double) return General((double)value);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        static object Display(Cell cell)
        {
            var value = cell.Value;
            if (!(value is double)) return Source(cell) ?? "";
            var format = cell.Format.NumberFormat;
            if (format == "General" || format == "G/標準" || format == "@") return General((double)value);
            try
            {
                return ((double)value).ToString(format, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return General((double)value);
            }
        }

        static string General(double value)
        {
            var size = Math.Abs(value);
            if (size != 0 && (size >= 1e11 || size < 1e-9)) return value.ToString("0.#####E+00", CultureInfo.InvariantCulture);
            return value.ToString("0.##########", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A Range, or an address like "B2", "$A$1" or "A1:C3".
        /// </summary>
        internal static Range Resolve(Worksheet sheet, object reference)
        {
            var range = reference as Range;
            if (range != null) return range;
            var match = Regex.Match(reference.ToString().Replace("$", ""), @"^([A-Za-z]{1,3})([0-9]+)(?::([A-Za-z]{1,3})([0-9]+))?$");
            if (!match.Success) throw StandIn.Failed("Method 'Range' of object '_Worksheet' failed: " + reference);
            var row1 = int.Parse(match.Groups[2].Value);
            var column1 = ColumnNumber(match.Groups[1].Value);
            var row2 = match.Groups[3].Success ? int.Parse(match.Groups[4].Value) : row1;
            var column2 = match.Groups[3].Success ? ColumnNumber(match.Groups[3].Value) : column1;
            if (row1 < 1 || row2 < 1 || row1 > Worksheet.MaxRows || row2 > Worksheet.MaxRows || column1 > Worksheet.MaxColumns || column2 > Worksheet.MaxColumns)
            {
                throw StandIn.Failed("Method 'Range' of object '_Worksheet' failed: " + reference);
            }
            return new Range(sheet, Math.Min(row1, row2), Math.Min(column1, column2), Math.Max(row1, row2), Math.Max(column1, column2));
        }

        /// <summary>
        /// The A1 address, "$A$1" or "$A$1:$C$3"; row and column are absolute unless told false.
        /// </summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null)
        {
            var row = StandIn.Given(RowAbsolute) && !Convert.ToBoolean(RowAbsolute) ? "" : "$";
            var column = StandIn.Given(ColumnAbsolute) && !Convert.ToBoolean(ColumnAbsolute) ? "" : "$";
            Func<int, int, string> cell = (r, c) => column + ColumnLetters(c) + row + r;
            var address = cell(Row1, Column1);
            return Row1 == Row2 && Column1 == Column2 ? address : address + ":" + cell(Row2, Column2);
        }

        static string ColumnLetters(int number)
        {
            var letters = "";
            for (; number > 0; number = (number - 1) / 26) letters = (char)('A' + (number - 1) % 26) + letters;
            return letters;
        }

        static int ColumnNumber(string letters)
        {
            var number = 0;
            foreach (var letter in letters.ToUpperInvariant()) number = number * 26 + (letter - 'A' + 1);
            return number;
        }
    }
}
