// Stand-in for Microsoft Office's Word COM object model: the open documents and one document, its
// text with character formats, bookmarks and shapes, kept in memory. Saving, export and printing
// are recorded (see RecordedActions), not performed; opening a file gives an empty document under
// that name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class Documents : IEnumerable
    {
        readonly Application application;
        internal readonly List<Document> Items = new List<Document>();

        internal Documents(Application application)
        {
            this.application = application;
        }

        /// <summary>
        /// A new empty document, which becomes the active one.
        /// </summary>
        public Document Add()
        {
            application.DocumentNumber++;
            var document = new Document(application, "Document" + application.DocumentNumber);
            Items.Add(document);
            application.ActiveDocument = document;
            return document;
        }

        public Document Open(object FileName)
        {
            RecordedActions.Add("Word", "Documents.Open", FileName);
            var document = Add();
            document.FullName = Path.GetFullPath(FileName.ToString());
            return document;
        }

        public IEnumerator GetEnumerator()
        {
            return Items.ToArray().GetEnumerator();
        }

        internal void Remove(Document document)
        {
            Items.Remove(document);
            if (application.HasDocument && application.ActiveDocument == document)
            {
                application.ActiveDocument = Items.Count == 0 ? null : Items[Items.Count - 1];
            }
        }
    }

    public class Document
    {
        internal readonly StringBuilder Characters = new StringBuilder();
        internal readonly List<CharacterFormat> Formats = new List<CharacterFormat>();
        internal readonly Dictionary<string, int[]> Marks = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);

        internal Document(Application application, string name)
        {
            Application = application;
            FullName = name;
            Selection = new Selection(this);
            Shapes = new Shapes(this);
            Bookmarks = new Bookmarks(this);
        }

        public Application Application { get; }

        internal Selection Selection { get; }

        public Shapes Shapes { get; }

        public Bookmarks Bookmarks { get; }

        /// <summary>
        /// The path once saved or opened; until then the bare name, e.g. "Document1".
        /// </summary>
        public string FullName { get; internal set; }

        /// <summary>
        /// The whole text of the document.
        /// </summary>
        public Range Content
        {
            get { return new Range(this, 0, Characters.Length); }
        }

        internal void Activate()
        {
            Application.ActiveDocument = this;
        }

        public void Save()
        {
            RecordedActions.Add("Word", "Document.Save", FullName);
        }

        public void SaveAs(object FileName = null)
        {
            if (StandIn.Given(FileName)) FullName = Path.GetFullPath(FileName.ToString());
            RecordedActions.Add("Word", "Document.SaveAs", FullName);
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat)
        {
            RecordedActions.Add("Word", "Document.ExportAsFixedFormat", ExportFormat, OutputFileName);
        }

        public void PrintOut()
        {
            RecordedActions.Add("Word", "Document.PrintOut", FullName);
        }

        public void Close(object SaveChanges = null)
        {
            RecordedActions.Add("Word", "Document.Close", FullName, SaveChanges);
            Application.Documents.Remove(this);
        }

        internal string Text(int start, int end)
        {
            return Characters.ToString(start, end - start);
        }

        /// <summary>
        /// Puts text in place of start..end. New characters take the given format, else that of
        /// the character before them. Positions after the replaced part move with the text;
        /// positions inside it go to its start, and those at its start stay there.
        /// </summary>
        internal void Replace(int start, int end, string text, CharacterFormat format = null, CharacterFormat[] formats = null)
        {
            text = text ?? "";
            var kept = format ?? (start > 0 ? Formats[start - 1] : Formats.Count > end ? Formats[end] : new CharacterFormat());
            Characters.Remove(start, end - start).Insert(start, text);
            Formats.RemoveRange(start, end - start);
            Formats.InsertRange(start, formats ?? Enumerable.Repeat(kept, text.Length));
            var change = text.Length - (end - start);
            Func<int, int> move = p => p <= start ? p : p >= end ? p + change : start;
            Selection.Place(move(Selection.Start), move(Selection.End));
            foreach (var mark in Marks.Values)
            {
                mark[0] = move(mark[0]);
                mark[1] = move(mark[1]);
            }
        }
    }

    /// <summary>
    /// A stretch of a document's text.
    /// </summary>
    public class Range
    {
        readonly Document document;
        readonly int start, end;

        internal Range(Document document, int start, int end)
        {
            this.document = document;
            this.start = start;
            this.end = end;
        }

        public string Text
        {
            get { return document.Text(start, end); }
            set { document.Replace(start, end, value); }
        }
    }

    /// <summary>
    /// Named places in a document; a bookmark follows the text as it changes.
    /// </summary>
    public class Bookmarks
    {
        readonly Document document;

        internal Bookmarks(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Marks the current selection under Name; an existing bookmark of that name moves.
        /// </summary>
        public void Add(string Name, object Range = null)
        {
            document.Marks[Name] = new[] { document.Selection.Start, document.Selection.End };
        }
    }

    /// <summary>
    /// The font of some characters; a new one is the default font.
    /// </summary>
    internal sealed class CharacterFormat
    {
        internal string Name = "Calibri";
        internal float Size = 11;
        internal WdColor Color = WdColor.wdColorAutomatic;
        internal int Bold, Italic;
        internal WdUnderline Underline = WdUnderline.wdUnderlineNone;

        internal CharacterFormat Clone()
        {
            return (CharacterFormat)MemberwiseClone();
        }
    }
}
