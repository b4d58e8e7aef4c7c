// Stand-in for Microsoft Office's Excel COM object model: cell comments of a worksheet, kept on
// the in-memory cells.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// The comments of a sheet by rows, 1-based.
    /// </summary>
    public class Comments
    {
        readonly Worksheet sheet;

        internal Comments(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        internal List<Comment> All
        {
            get
            {
                return sheet.Cells_.Where(p => p.Value.Comment != null).OrderBy(p => p.Key).Select(p => p.Value.Comment).ToList();
            }
        }

        public int Count
        {
            get { return All.Count; }
        }

        public Comment Item(int Index)
        {
            var all = All;
            if (Index < 1 || Index > all.Count) throw Microsoft.Office.Core.StandIn.BadIndex(Index);
            return all[Index - 1];
        }
    }

    public class Comment
    {
        static int shapeNumber;
        readonly Worksheet sheet;
        string text;

        internal Comment(Worksheet sheet, string text, string author)
        {
            this.sheet = sheet;
            this.text = text;
            Author = author;
            Shape = new Shape(sheet, "Comment " + ++shapeNumber, 0, 0, 108, 59.25f);
        }

        public Application Application
        {
            get { return sheet.Application; }
        }

        public XlCreator Creator
        {
            get { return XlCreator.xlCreatorCode; }
        }

        /// <summary>
        /// The cell the comment is on.
        /// </summary>
        public object Parent
        {
            get
            {
                var pair = sheet.Cells_.First(p => p.Value.Comment == this);
                var row = (int)(pair.Key >> 16);
                var column = (int)(pair.Key & 0xFFFF);
                return new Range(sheet, row, column, row, column);
            }
        }

        public string Author { get; }

        public Shape Shape { get; }

        public bool Visible { get; set; }

        /// <summary>
        /// Without Text, reads the text. With Text: replaces all of it, or, given Start (1-based),
        /// inserts there (Overwrite true writes over what follows). Gives the resulting text.
        /// </summary>
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (Core.StandIn.Given(Text))
            {
                var given = Text.ToString();
                if (!Core.StandIn.Given(Start)) text = given;
                else
                {
                    var at = Math.Min(Math.Max(Convert.ToInt32(Start) - 1, 0), text.Length);
                    var removed = Core.StandIn.Given(Overwrite) && Convert.ToBoolean(Overwrite) ? Math.Min(given.Length, text.Length - at) : 0;
                    text = text.Substring(0, at) + given + text.Substring(at + removed);
                }
            }
            return text;
        }

        public void Delete()
        {
            var pair = sheet.Cells_.First(p => p.Value.Comment == this);
            pair.Value.Comment = null;
        }

        /// <summary>
        /// The next comment of the sheet, or null after the last.
        /// </summary>
        public Comment Next()
        {
            var all = sheet.Comments.All;
            var at = all.IndexOf(this);
            return at + 1 < all.Count ? all[at + 1] : null;
        }

        public Comment Previous()
        {
            var all = sheet.Comments.All;
            var at = all.IndexOf(this);
            return at > 0 ? all[at - 1] : null;
        }
    }
}
