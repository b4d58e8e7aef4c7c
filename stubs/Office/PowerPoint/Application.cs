// Stand-in for Microsoft Office's PowerPoint COM object model: the PowerPoint program itself and
// its document window. Presentations live in memory; macros and quitting are recorded (see
// RecordedActions).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        internal int PresentationNumber;
        Presentation activePresentation;

        public Application()
        {
            Presentations = new Presentations(this);
        }

        public Presentations Presentations { get; }

        public Presentation ActivePresentation
        {
            get
            {
                if (activePresentation == null) throw StandIn.Failed("No presentation is currently open.");
                return activePresentation;
            }
            internal set { activePresentation = value; }
        }

        internal bool HasPresentation
        {
            get { return activePresentation != null; }
        }

        /// <summary>
        /// The window of the active presentation.
        /// </summary>
        public DocumentWindow ActiveWindow
        {
            get { return new DocumentWindow(ActivePresentation); }
        }

        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;

        public PpAlertLevel DisplayAlerts { get; set; } = PpAlertLevel.ppAlertsAll;

        public string Name
        {
            get { return "Microsoft PowerPoint"; }
        }

        public string Version
        {
            get { return "16.0"; }
        }

        /// <summary>
        /// Macros are not run here: the call is recorded and gives no value.
        /// </summary>
        public object Run(string MacroName, params object[] safeArrayOfParams)
        {
            RecordedActions.Add("PowerPoint", "Run", MacroName, string.Join(",", safeArrayOfParams));
            return null;
        }

        public void Quit()
        {
            RecordedActions.Add("PowerPoint", "Quit");
        }
    }

    public class DocumentWindow
    {
        readonly Presentation presentation;

        internal DocumentWindow(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public View View
        {
            get { return new View(presentation); }
        }

        /// <summary>
        /// Makes the window's presentation the active one.
        /// </summary>
        public void Activate()
        {
            presentation.Application.ActivePresentation = presentation;
        }
    }

    /// <summary>
    /// The windows of a presentation: here its one window, 1.
    /// </summary>
    public class DocumentWindows
    {
        readonly Presentation presentation;

        internal DocumentWindows(Presentation presentation)
        {
            this.presentation = presentation;
        }

        public DocumentWindow this[int Index]
        {
            get
            {
                if (Index != 1) throw StandIn.BadIndex(Index);
                return new DocumentWindow(presentation);
            }
        }
    }

    public class View
    {
        readonly Presentation presentation;

        internal View(Presentation presentation)
        {
            this.presentation = presentation;
        }

        /// <summary>
        /// The slide shown in the window (the one last selected), or null without slides.
        /// </summary>
        public object Slide
        {
            get { return presentation.CurrentSlide; }
        }
    }
}
