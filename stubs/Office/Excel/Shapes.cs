// Stand-in for Microsoft Office's Excel COM object model: pictures placed on a worksheet, kept in
// memory with name, visibility, position and size in points. Copy is recorded, not performed.
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public class Shapes
    {
        readonly Worksheet sheet;
        internal readonly List<Shape> Items = new List<Shape>();
        int pictureNumber;

        internal Shapes(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A shape by 1-based position or by name.
        /// </summary>
        public Shape Item(object Index)
        {
            if (Index is string)
            {
                var named = Items.Find(s => s.Name == (string)Index);
                if (named == null) throw StandIn.BadIndex(Index);
                return named;
            }
            var position = Convert.ToInt32(Index);
            if (position < 1 || position > Items.Count) throw StandIn.BadIndex(Index);
            return Items[position - 1];
        }

        /// <summary>
        /// Places the picture file; -1 as width or height keeps the picture's own size.
        /// </summary>
        public Shape AddPicture(string Filename, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            var place = StandIn.PicturePlace(Filename, Left, Top, Width, Height);
            var shape = new Shape(sheet, "Picture " + ++pictureNumber, place.Left, place.Top, place.Width, place.Height);
            Items.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        readonly Worksheet sheet;

        internal Shape(Worksheet sheet, string name, float left, float top, float width, float height)
        {
            this.sheet = sheet;
            Name = name;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public Application Application
        {
            get { return sheet.Application; }
        }

        public string Name { get; set; }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public void Select(object Replace = null)
        {
            sheet.Activate();
        }

        public void Delete()
        {
            sheet.Shapes.Items.Remove(this);
        }

        public void Copy()
        {
            RecordedActions.Add("Excel", "Shape.Copy", Name);
        }
    }
}
