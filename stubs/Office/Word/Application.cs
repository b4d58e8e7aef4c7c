// Stand-in for Microsoft Office's Word COM object model: the Word program itself. Documents live
// in memory; macros and quitting are recorded (see RecordedActions).
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        internal string ClipboardText;
        internal CharacterFormat[] ClipboardFormats;
        internal int DocumentNumber;
        Document activeDocument;

        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; }

        public Document ActiveDocument
        {
            get
            {
                if (activeDocument == null) throw StandIn.Failed("This command is not available because no document is open.");
                return activeDocument;
            }
            internal set { activeDocument = value; }
        }

        internal bool HasDocument
        {
            get { return activeDocument != null; }
        }

        /// <summary>
        /// The selection in the active document.
        /// </summary>
        public Selection Selection
        {
            get { return ActiveDocument.Selection; }
        }

        public bool Visible { get; set; }

        public bool PrintPreview { get; set; }

        /// <summary>
        /// Macros are not run here: the call is recorded and gives no value.
        /// </summary>
        public object Run(object MacroName, params object[] Args)
        {
            RecordedActions.Add("Word", "Run", MacroName, string.Join(",", Args));
            return null;
        }

        public void Quit(object SaveChanges = null)
        {
            RecordedActions.Add("Word", "Quit", SaveChanges);
        }
    }
}
