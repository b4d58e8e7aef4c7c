// Stand-in for Microsoft Office's PowerPoint COM object model: the slides of a presentation and
// the pictures on a slide, kept in memory. Copying and exporting are recorded, not performed.
using System;
using System.Collections.Generic;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Slides
    {
        readonly Presentation presentation;
        internal readonly List<Slide> Items = new List<Slide>();
        int slideId;

        internal Slides(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A slide by 1-based position or by name.
        /// </summary>
        public Slide this[object Index]
        {
            get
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
        }

        /// <summary>
        /// A new slide at Index (1 to Count + 1), named like "Slide3".
        /// </summary>
        public Slide Add(int Index, PpSlideLayout Layout)
        {
            if (Index < 1 || Index > Items.Count + 1) throw StandIn.Failed("Slides.Add: Index out of bounds: " + Index);
            var slide = new Slide(presentation, "Slide" + ++slideId);
            Items.Insert(Index - 1, slide);
            return slide;
        }
    }

    public class Slide
    {
        readonly Presentation presentation;

        internal Slide(Presentation presentation, string name)
        {
            this.presentation = presentation;
            Name = name;
            Shapes = new Shapes(this);
        }

        public Application Application
        {
            get { return presentation.Application; }
        }

        public string Name { get; set; }

        public Shapes Shapes { get; }

        /// <summary>
        /// Its 1-based position in the presentation.
        /// </summary>
        public int SlideNumber
        {
            get { return presentation.Slides.Items.IndexOf(this) + 1; }
        }

        /// <summary>
        /// Shows the slide in the window of its presentation, which becomes the active one.
        /// </summary>
        public void Select()
        {
            presentation.CurrentSlide = this;
            presentation.Application.ActivePresentation = presentation;
        }

        public void Delete()
        {
            presentation.Slides.Items.Remove(this);
            if (presentation.CurrentSlide == this)
            {
                var slides = presentation.Slides.Items;
                presentation.CurrentSlide = slides.Count == 0 ? null : slides[0];
            }
        }

        public void Copy()
        {
            RecordedActions.Add("PowerPoint", "Slide.Copy", Name);
        }

        public void Export(string FileName, string FilterName, int ScaleWidth, int ScaleHeight)
        {
            RecordedActions.Add("PowerPoint", "Slide.Export", FilterName, FileName, ScaleWidth + "x" + ScaleHeight);
        }
    }

    public class Shapes
    {
        readonly Slide slide;
        internal readonly List<Shape> Items = new List<Shape>();
        int pictureNumber;

        internal Shapes(Slide slide)
        {
            this.slide = slide;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A shape by 1-based position or by name.
        /// </summary>
        public Shape this[object Index]
        {
            get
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
        }

        /// <summary>
        /// Places the picture file; -1 as width or height keeps the picture's own size. Pictures are
        /// named "Picture 1", "Picture 2" ... on each slide.
        /// </summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height)
        {
            var place = StandIn.PicturePlace(FileName, Left, Top, Width, Height);
            var shape = new Shape(slide, "Picture " + ++pictureNumber) { Left = place.Left, Top = place.Top, Width = place.Width, Height = place.Height };
            Items.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        readonly Slide slide;

        internal Shape(Slide slide, string name)
        {
            this.slide = slide;
            Name = name;
        }

        public Application Application
        {
            get { return slide.Application; }
        }

        public string Name { get; set; }

        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public void Select(MsoTriState Replace)
        {
            slide.Select();
        }

        public void Delete()
        {
            slide.Shapes.Items.Remove(this);
        }

        public void Copy()
        {
            RecordedActions.Add("PowerPoint", "Shape.Copy", Name);
        }
    }
}
