// Stand-in for Microsoft Office's Word COM object model: pictures placed in a document, kept in
// memory with name, visibility, position and size in points.
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Shapes
    {
        readonly Document document;
        internal readonly List<Shape> Items = new List<Shape>();
        int pictureNumber;

        internal Shapes(Document document)
        {
            this.document = document;
        }

        internal string NextName()
        {
            return "Picture " + ++pictureNumber;
        }

        /// <summary>
        /// Places the picture file; -1 as width or height keeps the picture's own size.
        /// </summary>
        public Shape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Left = null, object Top = null, object Width = null, object Height = null)
        {
            Func<object, float, float> number = (value, otherwise) => StandIn.Given(value) ? Convert.ToSingle(value) : otherwise;
            var place = StandIn.PicturePlace(FileName, number(Left, 0), number(Top, 0), number(Width, -1), number(Height, -1));
            var shape = new Shape(document, NextName()) { Left = place.Left, Top = place.Top, Width = place.Width, Height = place.Height };
            Items.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        readonly Document document;

        internal Shape(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; set; }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public void Select(ref object Replace)
        {
            document.Activate();
        }

        public void Delete()
        {
            document.Shapes.Items.Remove(this);
        }

        /// <summary>
        /// A copy of the shape, placed a little lower and to the right.
        /// </summary>
        public Shape Duplicate()
        {
            var copy = new Shape(document, document.Shapes.NextName()) { Visible = Visible, Left = Left + 10, Top = Top + 10, Width = Width, Height = Height };
            document.Shapes.Items.Add(copy);
            return copy;
        }
    }
}
