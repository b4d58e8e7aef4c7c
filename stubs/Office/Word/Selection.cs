// Stand-in for Microsoft Office's Word COM object model: the selection in a document, its font,
// and Find/Replace on the document's in-memory text. Find and Replace ignore case; only the find
// text, the replacement and the Replace mode are honoured.
using System;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// A stretch of the active document from Start to End (character positions, 0-based); when
    /// the two are equal it is the insertion point.
    /// </summary>
    public class Selection
    {
        internal readonly Document Document;
        CharacterFormat pending;

        internal Selection(Document document)
        {
            Document = document;
            Find = new Find(this);
        }

        public int Start { get; private set; }

        public int End { get; private set; }

        public Find Find { get; }

        public Font Font
        {
            get { return new Font(this); }
        }

        /// <summary>
        /// Writing replaces the selected text, and the new text is selected.
        /// </summary>
        public string Text
        {
            get { return Document.Text(Start, End); }
            set
            {
                var start = Start;
                var format = Start == End ? InsertionFormat : Document.Formats[Start];
                Document.Replace(Start, End, value, format);
                Place(start, start + (value ?? "").Length);
            }
        }

        /// <summary>
        /// Selects Start..End, kept inside the document; an End before Start selects nothing at
        /// Start.
        /// </summary>
        public void SetRange(int Start, int End)
        {
            var length = Document.Characters.Length;
            var start = Math.Min(Math.Max(Start, 0), length);
            Place(start, Math.Min(Math.Max(End, start), length));
        }

        internal void Place(int start, int end)
        {
            if (start != Start || end != End) pending = null;
            Start = start;
            End = end;
        }

        public void Cut()
        {
            var application = Document.Application;
            application.ClipboardText = Text;
            application.ClipboardFormats = Document.Formats.GetRange(Start, End - Start).ToArray();
            Document.Replace(Start, End, "");
        }

        /// <summary>
        /// Puts what was cut in place of the selection; the insertion point follows it.
        /// </summary>
        public void Paste()
        {
            var application = Document.Application;
            if (application.ClipboardText == null) throw StandIn.Failed("The clipboard is empty.");
            var start = Start;
            Document.Replace(Start, End, application.ClipboardText, null, application.ClipboardFormats);
            var end = start + application.ClipboardText.Length;
            Place(end, end);
        }

        /// <summary>
        /// Deletes the selected text, or the character after the insertion point.
        /// </summary>
        public int Delete(ref object Unit, ref object Count)
        {
            if (Start == End)
            {
                if (End == Document.Characters.Length) return 0;
                Document.Replace(Start, Start + 1, "");
                return 1;
            }
            Document.Replace(Start, End, "");
            return 1;
        }

        /// <summary>
        /// Gives the selected characters (or what is typed at the insertion point) the default font.
        /// </summary>
        public void ClearFormatting()
        {
            if (Start == End) pending = new CharacterFormat();
            for (var i = Start; i < End; i++) Document.Formats[i] = new CharacterFormat();
        }

        /// <summary>
        /// The font text typed at the insertion point gets: one set there, or that of the
        /// character before it.
        /// </summary>
        CharacterFormat InsertionFormat
        {
            get
            {
                if (pending != null) return pending;
                var formats = Document.Formats;
                if (Start > 0) return formats[Start - 1];
                return formats.Count > 0 ? formats[0] : new CharacterFormat();
            }
        }

        /// <summary>
        /// What all selected characters share, or mixed when they differ.
        /// </summary>
        internal T Common<T>(Func<CharacterFormat, T> read, T mixed)
        {
            if (Start == End) return read(InsertionFormat);
            var values = Document.Formats.GetRange(Start, End - Start).Select(read).Distinct().ToList();
            return values.Count == 1 ? values[0] : mixed;
        }

        internal void Apply(Action<CharacterFormat> write)
        {
            if (Start == End)
            {
                pending = InsertionFormat.Clone();
                write(pending);
            }
            for (var i = Start; i < End; i++)
            {
                var format = Document.Formats[i].Clone();
                write(format);
                Document.Formats[i] = format;
            }
        }
    }

    /// <summary>
    /// The font of the selection; a property of differing characters reads as mixed (9999999, or
    /// "" for the name).
    /// </summary>
    public class Font
    {
        const int Mixed = 9999999;
        readonly Selection selection;

        internal Font(Selection selection)
        {
            this.selection = selection;
        }

        public string Name
        {
            get { return selection.Common(f => f.Name, ""); }
            set { selection.Apply(f => f.Name = value); }
        }

        public float Size
        {
            get { return selection.Common(f => f.Size, Mixed); }
            set { selection.Apply(f => f.Size = value); }
        }

        public WdColor Color
        {
            get { return selection.Common(f => f.Color, (WdColor)Mixed); }
            set { selection.Apply(f => f.Color = value); }
        }

        /// <summary>
        /// -1 bold, 0 not.
        /// </summary>
        public int Bold
        {
            get { return selection.Common(f => f.Bold, Mixed); }
            set { selection.Apply(f => f.Bold = value); }
        }

        public int Italic
        {
            get { return selection.Common(f => f.Italic, Mixed); }
            set { selection.Apply(f => f.Italic = value); }
        }

        public WdUnderline Underline
        {
            get { return selection.Common(f => f.Underline, (WdUnderline)Mixed); }
            set { selection.Apply(f => f.Underline = value); }
        }
    }

    public class Find
    {
        readonly Selection selection;

        internal Find(Selection selection)
        {
            this.selection = selection;
            Replacement = new Replacement();
        }

        public string Text { get; set; } = "";

        public Replacement Replacement { get; }

        /// <summary>
        /// Formatting is not searched for here, so there is none to clear.
        /// </summary>
        public void ClearFormatting()
        {
        }

        /// <summary>
        /// Searches for FindText (or Text), ignoring case. Without Replace it searches from the
        /// end of the selection to the end of the document and selects what it finds. With
        /// wdReplaceOne or wdReplaceAll it works inside the selection, or, at an insertion point,
        /// from there to the end of the document; the one replaced text is selected. Gives
        /// whether anything was found.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace, ref object MatchKana, ref object MatchByte, ref object MatchAlefHamza, ref object MatchControl)
        {
            var what = StandIn.Given(FindText) ? FindText.ToString() : Text;
            if (string.IsNullOrEmpty(what)) return false;
            var mode = StandIn.Given(Replace) ? (WdReplace)Convert.ToInt32(Replace) : WdReplace.wdReplaceNone;
            var with = (StandIn.Given(ReplaceWith) ? ReplaceWith.ToString() : Replacement.Text) ?? "";
            var document = selection.Document;
            var from = mode == WdReplace.wdReplaceNone ? selection.End : selection.Start;
            var to = mode == WdReplace.wdReplaceNone || selection.Start == selection.End ? document.Characters.Length : selection.End;
            var found = false;
            while (true)
            {
                var at = document.Characters.ToString().IndexOf(what, from, StringComparison.OrdinalIgnoreCase);
                if (at < 0 || at + what.Length > to) return found;
                found = true;
                if (mode == WdReplace.wdReplaceNone)
                {
                    selection.Place(at, at + what.Length);
                    return true;
                }
                document.Replace(at, at + what.Length, with, document.Formats[at]);
                if (mode == WdReplace.wdReplaceOne)
                {
                    selection.Place(at, at + with.Length);
                    return true;
                }
                from = at + with.Length;
                to += with.Length - what.Length;
            }
        }
    }

    public class Replacement
    {
        public string Text { get; set; } = "";

        /// <summary>
        /// Formatting is not replaced here, so there is none to clear.
        /// </summary>
        public void ClearFormatting()
        {
        }
    }
}
