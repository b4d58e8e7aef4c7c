// Stand-in for Microsoft Office's Excel COM object model: the font, fill and borders of a range.
// Writing sets every cell of the range; reading gives the value all cells share, or null.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Font, fill and edges here read and write each cell's CellFormat through Range.Common and
    /// Range.Each, so a read walks every cell of the range and a mixed value gives null, where
    /// Excel gives DBNull for a mixed value.
    /// </summary>
    public class Font
    {
        readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Name
        {
            get { return range.Common(c => c.Format.FontName); }
            set { range.Each(c => c.Format.FontName = value.ToString()); }
        }

        public object Size
        {
            get { return range.Common(c => c.Format.FontSize); }
            set { range.Each(c => c.Format.FontSize = Convert.ToDouble(value)); }
        }

        /// <summary>
        /// An OLE colour (0xBBGGRR).
        /// </summary>
        public object Color
        {
            // Reading gives an Int32 here, where Excel gives a Double for a colour.
            get { return range.Common(c => c.Format.FontColor); }
            set { range.Each(c => c.Format.FontColor = Convert.ToInt32(value)); }
        }

        public object Bold
        {
            get { return range.Common(c => c.Format.Bold); }
            set { range.Each(c => c.Format.Bold = Convert.ToBoolean(value)); }
        }

        public object Italic
        {
            get { return range.Common(c => c.Format.Italic); }
            set { range.Each(c => c.Format.Italic = Convert.ToBoolean(value)); }
        }

        public object Underline
        {
            get { return range.Common(c => (int)c.Format.Underline); }
            set { range.Each(c => c.Format.Underline = (XlUnderlineStyle)Convert.ToInt32(value)); }
        }

        public object Strikethrough
        {
            get { return range.Common(c => c.Format.Strikethrough); }
            set { range.Each(c => c.Format.Strikethrough = Convert.ToBoolean(value)); }
        }

        public object Shadow
        {
            get { return range.Common(c => c.Format.Shadow); }
            set { range.Each(c => c.Format.Shadow = Convert.ToBoolean(value)); }
        }
    }

    public class Interior
    {
        readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// The fill as an OLE colour; white (0xFFFFFF) when not set.
        /// </summary>
        public object Color
        {
            // Reading gives an Int32 here, where Excel gives a Double for a colour.
            get { return range.Common(c => c.Format.InteriorColor); }
            set { range.Each(c => c.Format.InteriorColor = Convert.ToInt32(value)); }
        }
    }

    public class Borders
    {
        static readonly XlBordersIndex[] Outline = { XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeRight, XlBordersIndex.xlEdgeBottom };
        readonly Range range;

        internal Borders(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// The style the four outer edges share, or null when they differ.
        /// </summary>
        public object LineStyle
        {
            // Borders.LineStyle can only be read in this stub, while Excel also lets it be set.
            get { return Range.Same(Outline.Select(i => this[i].LineStyle)); }
        }

        public Border this[XlBordersIndex Index]
        {
            get { return new Border(range, Index); }
        }
    }

    /// <summary>
    /// One edge of a range (its left edge, its inside horizontal lines ...), stored on the sides
    /// of the cells along it.
    /// </summary>
    public class Border
    {
        readonly Range range;
        readonly XlBordersIndex index;

        internal Border(Range range, XlBordersIndex index)
        {
            this.range = range;
            this.index = index;
        }

        public object LineStyle
        {
            get { return Read(e => (int)e.LineStyle); }
            set { Write(e => e.LineStyle = (XlLineStyle)Convert.ToInt32(value)); }
        }

        public object Weight
        {
            get { return Read(e => (int)e.Weight); }
            set { Write(e => e.Weight = (XlBorderWeight)Convert.ToInt32(value)); }
        }

        /// <summary>
        /// An OLE colour (0xBBGGRR).
        /// </summary>
        public object Color
        {
            get { return Read(e => e.Color); }
            set { Write(e => e.Color = Convert.ToInt32(value)); }
        }

        object Read(Func<Edge, object> read)
        {
            return Range.Same(Sides().Select(s => read(range.Read(s.Item1, s.Item2).Format.Edges[s.Item3])));
        }

        void Write(Action<Edge> write)
        {
            foreach (var s in Sides()) write(range.Sheet.MakeCell(s.Item1, s.Item2).Format.Edges[s.Item3]);
        }

        /// <summary>
        /// (row, column, side) of every cell side along this edge.
        /// </summary>
        IEnumerable<Tuple<int, int, int>> Sides()
        {
            for (var r = range.Row1; r <= range.Row2; r++)
            {
                for (var c = range.Column1; c <= range.Column2; c++)
                {
                    switch (index)
                    {
                        case XlBordersIndex.xlEdgeLeft:
                            if (c == range.Column1) yield return Tuple.Create(r, c, CellFormat.Left);
                            break;
                        case XlBordersIndex.xlEdgeTop:
                            if (r == range.Row1) yield return Tuple.Create(r, c, CellFormat.Top);
                            break;
                        case XlBordersIndex.xlEdgeRight:
                            if (c == range.Column2) yield return Tuple.Create(r, c, CellFormat.Right);
                            break;
                        case XlBordersIndex.xlEdgeBottom:
                            if (r == range.Row2) yield return Tuple.Create(r, c, CellFormat.Bottom);
                            break;
                        case XlBordersIndex.xlInsideVertical:
                            if (c < range.Column2) yield return Tuple.Create(r, c, CellFormat.Right);
                            break;
                        case XlBordersIndex.xlInsideHorizontal:
                            if (r < range.Row2) yield return Tuple.Create(r, c, CellFormat.Bottom);
                            break;
                    }
                }
            }
        }
    }
}
