// Stand-in for Microsoft Office's PowerPoint COM object model: the open presentations and one
// presentation, kept in memory. Saving, export, printing and slide shows are recorded (see
// RecordedActions), not performed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations : IEnumerable
    {
        readonly Application application;
        internal readonly List<Presentation> Items = new List<Presentation>();

        internal Presentations(Application application)
        {
            this.application = application;
        }

        public int Count
        {
            get { return Items.Count; }
        }

        /// <summary>
        /// A presentation by 1-based position or by name.
        /// </summary>
        public Presentation this[object Index]
        {
            get
            {
                if (Index is string)
                {
                    var named = Items.Find(p => string.Equals(p.Name, (string)Index, StringComparison.OrdinalIgnoreCase));
                    if (named == null) throw StandIn.BadIndex(Index);
                    return named;
                }
                var position = Convert.ToInt32(Index);
                if (position < 1 || position > Items.Count) throw StandIn.BadIndex(Index);
                return Items[position - 1];
            }
        }

        /// <summary>
        /// A new presentation without slides, which becomes the active one.
        /// </summary>
        public Presentation Add()
        {
            application.PresentationNumber++;
            var presentation = new Presentation(application, "Presentation" + application.PresentationNumber);
            Items.Add(presentation);
            application.ActivePresentation = presentation;
            return presentation;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }

        internal void Remove(Presentation presentation)
        {
            Items.Remove(presentation);
            if (application.HasPresentation && application.ActivePresentation == presentation)
            {
                application.ActivePresentation = Items.Count == 0 ? null : Items[Items.Count - 1];
            }
        }
    }

    public class Presentation
    {
        internal Slide CurrentSlide;
        SlideShowWindow slideShowWindow;

        internal Presentation(Application application, string name)
        {
            Application = application;
            FullName = name;
            Slides = new Slides(this);
            SlideShowSettings = new SlideShowSettings(this);
        }

        public Application Application { get; }

        public Slides Slides { get; }

        public DocumentWindows Windows
        {
            get { return new DocumentWindows(this); }
        }

        /// <summary>
        /// The path once saved; until then the bare name, e.g. "Presentation1".
        /// </summary>
        public string FullName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }

        public MsoTriState Saved { get; set; }

        public SlideShowSettings SlideShowSettings { get; }

        /// <summary>
        /// The running slide show; there is none before SlideShowSettings.Run.
        /// </summary>
        public SlideShowWindow SlideShowWindow
        {
            get
            {
                if (slideShowWindow == null) throw StandIn.Failed("No slide show is running.");
                return slideShowWindow;
            }
            internal set { slideShowWindow = value; }
        }

        /// <summary>
        /// Only recorded with FullName: unlike PowerPoint, no file is written.
        /// </summary>
        public void Save()
        {
            RecordedActions.Add("PowerPoint", "Presentation.Save", FullName);
            Saved = MsoTriState.msoTrue;
        }

        /// <summary>
        /// No file is written here, and FileFormat is only recorded, whereas PowerPoint saves in
        /// that format.
        /// </summary>
        public void SaveAs(string FileName, PpSaveAsFileType FileFormat)
        {
            FullName = Path.GetFullPath(FileName);
            RecordedActions.Add("PowerPoint", "Presentation.SaveAs", FullName, FileFormat);
            Saved = MsoTriState.msoTrue;
        }

        /// <summary>
        /// Only the format type and path are recorded, and every other argument is ignored; unlike
        /// PowerPoint, no PDF or XPS file is produced.
        /// </summary>
        public void ExportAsFixedFormat(string Path, PpFixedFormatType FixedFormatType, PpFixedFormatIntent Intent, MsoTriState FrameSlides, PpPrintHandoutOrder HandoutOrder, PpPrintOutputType OutputType, MsoTriState PrintHiddenSlides, object PrintRange, PpPrintRangeType RangeType, string SlideShowName, bool IncludeDocProperties, bool KeepIRMSettings, bool DocStructureTags, bool BitmapMissingFonts, bool UseISO19005_1)
        {
            RecordedActions.Add("PowerPoint", "Presentation.ExportAsFixedFormat", FixedFormatType, Path);
        }

        /// <summary>
        /// No image files are written here, unlike PowerPoint; the filter, path and scale are only
        /// recorded.
        /// </summary>
        public void Export(string Path, string FilterName, int ScaleWidth, int ScaleHeight)
        {
            RecordedActions.Add("PowerPoint", "Presentation.Export", FilterName, Path, ScaleWidth + "x" + ScaleHeight);
        }

        /// <summary>
        /// Nothing is printed here, and From, To, PrintToFile and Copies are ignored, whereas
        /// PowerPoint prints the given range.
        /// </summary>
        public void PrintOut(int From, int To, string PrintToFile, int Copies)
        {
            RecordedActions.Add("PowerPoint", "Presentation.PrintOut", FullName);
        }

        public void Close()
        {
            RecordedActions.Add("PowerPoint", "Presentation.Close", FullName);
            Application.Presentations.Remove(this);
        }
    }

    public class SlideShowSettings
    {
        readonly Presentation presentation;

        internal SlideShowSettings(Presentation presentation)
        {
            this.presentation = presentation;
        }

        /// <summary>
        /// Starts the slide show (recorded) at the first slide.
        /// </summary>
        public SlideShowWindow Run()
        {
            // Unlike PowerPoint, no show window opens; the call is only recorded.
            RecordedActions.Add("PowerPoint", "SlideShow.Run", presentation.FullName);
            presentation.SlideShowWindow = new SlideShowWindow(presentation);
            return presentation.SlideShowWindow;
        }
    }

    public class SlideShowWindow
    {
        internal SlideShowWindow(Presentation presentation)
        {
            View = new SlideShowView(presentation);
        }

        public SlideShowView View { get; }
    }

    /// <summary>
    /// Where the slide show stands; moving is recorded with the slide number reached.
    /// </summary>
    public class SlideShowView
    {
        readonly Presentation presentation;
        int position = 1;

        internal SlideShowView(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public void Next()
        {
            position = Math.Min(position + 1, presentation.Slides.Count + 1);
            RecordedActions.Add("PowerPoint", "SlideShow.Next", position);
        }

        public void Previous()
        {
            position = Math.Max(position - 1, 1);
            RecordedActions.Add("PowerPoint", "SlideShow.Previous", position);
        }
    }
}
