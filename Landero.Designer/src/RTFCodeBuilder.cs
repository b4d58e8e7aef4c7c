/*
 * Turns a stream of typed code fragments into syntax-highlighted RTF text. RTFCodeBuilder maps
 * each fragment's CodePartsType to an RtfStyle, or to a highlight style when the fragment equals
 * the search word, and passes it to RtfWriter. RtfWriter appends control words and escaped text to
 * a StringBuilder and tracks the current color, highlight and bold state, so those are written
 * only when they change. KeyIndexMap gives colors and fonts the integer indices used by the RTF
 * color and font tables. Call StartBuild first, then Write and WriteLine, then FinishBuild, and
 * finally ToString.
 */
using Landero.Model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using brirevo.Controls;
namespace Landero.Designer
{
    /// <summary>
    /// Builds the RTF buffer and remembers the formatting state already written, so repeated styles
    /// add no control words.
    /// </summary>
    class RtfWriter
    {
        #region Field

        StringBuilder sb;
        /// <summary>
        /// Color.Empty is reserved at index 0, the automatic color that WriteColorTable writes as
        /// the leading empty entry.
        /// </summary>
        KeyIndexMap<Color> colors;
        KeyIndexMap<Font> fonts;

        /// <summary>
        /// True when the buffer may end in a control word. A literal character appended next must
        /// then be preceded by a space delimiter: after "\b", a literal "a" would otherwise read as
        /// the control word "\ba".
        /// </summary>
        bool addwhitespace = false;

        bool underlineStyleChanged = false;

        /// <summary>
        /// Reset writes this encoding's CodePage as \ansicpg, and AppendEscaped encodes characters
        /// with it, so the reader decodes hex escapes with the same code page.
        /// </summary>
        Encoding encoder = Encoding.Default;

        /// <summary>
        /// Color table index of the current \cf, with 0 meaning the automatic color; cbackcolor
        /// holds the same for \highlight.
        /// </summary>
        int cforecolor = 0;
        /// <summary>
        /// Default text color that ResetStyles returns to, set through SetDefaultTextColor.
        /// </summary>
        Color forecolor = Color.Empty;
        int cbackcolor = 0;

        #endregion

        #region Constructor

        public RtfWriter(int capacity)
        {
            sb = new StringBuilder(capacity);

            colors = new KeyIndexMap<Color>();
            // With Empty counted in the map, AddKey hands out indices starting at 2; see ToArray
            // for how this lines up with the written table.
            colors.Reserve(Color.Empty);

            fonts = new KeyIndexMap<Font>();
        }


        #endregion

        #region Internal Method

        /// <summary>
        /// Appends without escaping and returns this for chaining. Callers pass control words, so
        /// the delimiter flag is always set.
        /// </summary>
        internal RtfWriter AppendText(string str)
        {
            sb.Append(str);
            addwhitespace = true;

            return this;
        }

        internal void AppendEscaped(string text)
        {
            // An empty string returns here; a null string throws a NullReferenceException when
            // Length is read.
            if (text.Length == 0) return;

            AppendEscaped(text, 0, text.Length);
        }

        /// <summary>
        /// end is exclusive. Paragraph breaks, tabs and RTF special characters are converted and
        /// everything else is copied.
        /// </summary>
        internal void AppendEscaped(string text, int start, int end)
        {
            char[] charbytes = new char[1] { '\0' };
            byte[] bytes = new byte[10];

            char c;
            for (var i = start; i < end; i++)
            {
                c = text[i];

                if (c > 0xff)
                {
                    charbytes[0] = c;
                    int count = encoder.GetBytes(charbytes, 0, 1, bytes, 0);

                    byte first = bytes[0];
                    byte second = bytes[1];

                    // A single byte in the 0xA1–0xDF range is written as one \'xx escape.
                    if (count == 1 && (first >= 0xa1 && first <= 0xdf))
                    {
                        sb.Append(@"\'").Append(first.ToString("x2"));
                    }
                    else if (count == 2)
                    {
                        // Two bytes are written as two \'xx escapes only when the first and second
                        // bytes both fall in the checked ranges.
                        if ((first >= 0x81 && first <= 0x9F || first >= 0xE0 && first <= 0xFC) &&
                            (second >= 0x40 && second <= 0x7e || second >= 0x80 && second <= 0xfc))
                        {
                            sb.Append(@"\'").Append(first.ToString("x2"));
                            sb.Append(@"\'").Append(second.ToString("x2"));
                        }
                        else
                        {
                            sb.Append(@"\u").Append((int)c).Append('?');
                        }
                    }
                    else
                    {
                        sb.Append(@"\u").Append((int)c).Append('?');
                    }
                    // Every branch above ends in a hex digit or '?', which already ends the
                    // escape, so no delimiter is needed afterwards.
                    addwhitespace = false;
                    continue;
                }

                switch (c)
                {
                    case '\n':
                        AppendParagraph();
                        break;

                    case '\r':
                        // A CR followed by LF is consumed as one paragraph, and a lone CR also
                        // starts a paragraph.
                        if (i + 1 < end && text[i + 1] == '\n')
                            i++;
                        AppendParagraph();

                        break;
                    case '\'':
                        sb.Append(@"'");
                        addwhitespace = false;
                        break;
                    case '\\':
                        // Backslash and braces are escaped so the reader does not take them as
                        // control symbols or group markers.
                        sb.Append(@"\\");
                        addwhitespace = false;

                        break;
                    case '{':
                        sb.Append(@"\{");
                        addwhitespace = false;
                        break;
                    case '}':
                        sb.Append(@"\}");
                        addwhitespace = false;
                        break;
                    case '\t':
                        // \tab is a control word, so the next literal needs a delimiting space.
                        sb.Append(@"\tab");
                        addwhitespace = true;
                        break;
                    default:
                        // Characters up to 0xFF, including 0x80–0xFF, are appended literally, with
                        // a space first if a control word precedes them.
                        if (addwhitespace)
                            sb.Append(" ");
                        addwhitespace = false;

                        sb.Append(c);
                        break;
                }
            }
        }

        /// <summary>
        /// Raw line, not escaped, and the delimiter flag is left unchanged.
        /// </summary>
        internal void AppendLine(string text)
        {
            sb.AppendLine(text);
        }

        internal void AppendLine()
        {
            sb.AppendLine();
        }

        /// <summary>
        /// Returns to the default text color, no underline and not bold. The closed flag makes
        /// repeated calls write nothing until ApplyStyle, AppendUnderline or Reset clear it.
        /// </summary>
        internal void ResetStyles()
        {
            if (closed) return;

            if (cforecolor != 0)
            {
                // A default of Empty or Black becomes \cf0. Any other default is looked up in the
                // color table, so it must have been added there; RTFCodeBuilder adds it through
                // the Text style.
                if (forecolor == System.Drawing.Color.Empty
                    || forecolor == System.Drawing.Color.Black)
                {
                    sb.Append(@"\cf0");
                    cforecolor = 0;
                    addwhitespace = true;
                }
                else
                {
                    AppendForeColor(forecolor);
                }
            }

            if (underlineStyleChanged)
                AppendUnderline(UnderlineStyle.None);
            if (isBold)
                AppendBold(false);

            closed = true;
        }

        /// <summary>
        /// index and length are raw buffer positions, such as those recorded earlier from
        /// BufferLength.
        /// </summary>
        internal void RemoveRange(int index, int length)
        {
            sb.Remove(index, length);
        }

        internal int BufferLength
        {
            get { return sb.Length; }
        }

        public override string ToString()
        {

            return sb.ToString();
        }

        /// <summary>
        /// \fs counts half points, so a size of 12 writes \fs24.
        /// </summary>
        internal void AppendFontSize(int size)
        {
            sb.Append(@"\fs").Append(size * 2);
            addwhitespace = true;
        }

        internal void AppendParagraph()
        {
            // \li120 reapplies a left indent of 120 twips to each new paragraph. The line break
            // after it ends the control word, so no delimiter is needed.
            sb.AppendLine(@"\par\li120");
            addwhitespace = false;
        }

        internal void AppendFontEntry(Font font, ref int fontcounter, Dictionary<string, int> fonttable)
        {
            // The entry uses the counter's current value, and then the counter advances.
            // Dictionary.Add throws an ArgumentException if the font name is already in fonttable.
            sb.Append(@"\f").Append(fontcounter).Append(@"\fnil\fcharset128").Append(font.Name).Append(";}");

            fonttable.Add(font.Name, fontcounter++);
        }

        internal KeyIndexMap<Color> ColorTable
        {
            get { return colors; }
        }

        internal KeyIndexMap<Font> FontTable
        {
            get { return fonts; }
        }


        internal void WriteColorTable()
        {

            // The ";" right after \colortbl is the empty entry 0, which stands for the automatic
            // color.
            AppendText(@"{\colortbl ;");

            // Array position i becomes RTF color index i + 1, which matches what the indexer
            // returns.
            foreach (var color in colors.ToArray())
            {
                AppendColor(color);
            }
            AppendText(@"}");
        }

        internal void WriteFontTable()
        {
            //append font-family-list
            AppendText(@"{\fonttbl{");

            int counter = 0;
            foreach (var font in fonts.ToArray())
            {
                // Fonts are numbered from \f0 in ToArray order, so the first font added is the one
                // \deff0 from Reset selects.
                AppendText(@"\f" + counter.ToString());
                AppendText(@"\fnil\fcharset128");

                AppendEscaped(font.Name);
                AppendText(@";}");
                counter++;
            }

            AppendLine(@"}");
        }

        #endregion

        #region Private Method


        /// <summary>
        /// Writes the red, green and blue bytes as decimal numbers; alpha is not written.
        /// </summary>
        private void AppendColor(Color color)
        {
            AppendText(@"\red").AppendText(color.R.ToString());

            AppendText(@"\green").AppendText(color.G.ToString());

            AppendText(@"\blue").AppendText(color.B.ToString());

            AppendText(@";");
        }

        /// <summary>
        /// Color and highlight are written only when their table index differs from the current
        /// one, and bold only when it toggles. A color missing from the table throws a
        /// KeyNotFoundException from the indexer.
        /// </summary>
        internal void ApplyStyle(RtfStyle style)
        {
            AppendForeColor(style.Color);

            var backIndex = colors[style.HighlightColor];
            if (cbackcolor != backIndex)
            {
                cbackcolor = backIndex;

                sb.Append(@"\highlight").Append(cbackcolor.ToString());
            }

            if (style.Bold == true && isBold == false)
            {
                AppendBold(true);
            }
            else if (style.Bold == false && isBold == true)
            {
                AppendBold(false);
            }

            AppendUnderline(style.Underline);


            // AppendUnderline writes a control word on every call with a listed style, so the
            // buffer ends in one here.
            addwhitespace = true;
            closed = false;
        }

        private void AppendForeColor(Color color)
        {
            int colorIndex;
            // Black maps straight to the automatic color 0 without a table lookup, so it needs no
            // table entry.
            if (color == Color.Black)
            {
                colorIndex = 0;
            }
            else
            {
                colorIndex = colors[color];
            }

            if (cforecolor != colorIndex)
            {
                cforecolor = colorIndex;

                sb.Append(@"\cf").Append(cforecolor.ToString());
                addwhitespace = true;
            }
        }

        private void AppendBold(bool value)
        {
            if (value)
            {
                sb.Append(@"\b");
            }
            else
            {
                sb.Append(@"\b0");
            }

            isBold = value;
            addwhitespace = true;
        }

        private void AppendUnderline(UnderlineStyle style)
        {
            if (style == UnderlineStyle.None)
            {
                underlineStyleChanged = false;
                sb.Append(@"\ulnone");

                addwhitespace = true;

                return;
            }

            int length = sb.Length;
            switch (style)
            {
                case UnderlineStyle.SingleThick:
                    sb.Append(@"\ulth");
                    break;
                case UnderlineStyle.Wave:
                    sb.Append(@"\ulwave");
                    break;
                case UnderlineStyle.ThickDash:
                    sb.Append(@"\uldashdd");
                    break;
                case UnderlineStyle.Dash:
                    sb.Append(@"\uldashd");
                    break;
                case UnderlineStyle.DashSpace:
                    sb.Append(@"\uldash");
                    break;
                case UnderlineStyle.Dot:
                    sb.Append(@"\uld");
                    break;
                case UnderlineStyle.Double:
                    sb.Append(@"\uldb");
                    break;
                case UnderlineStyle.Single:
                    sb.Append(@"\ul");
                    break;
            }

            // A style value outside the switch appends nothing, and then the delimiter flag stays
            // as it was.
            if (length != sb.Length)
                addwhitespace = true;

            underlineStyleChanged = true;
            closed = false;
        }

        internal void Reset()
        {
            // Clears the buffer and opens the outer RTF group that FinishBuild closes. The tracked
            // color, highlight and bold state is kept.
            sb.Remove(0, sb.Length);
            AppendText(@"{\rtf1\fbidis\ansi\ansicpg" + encoder.CodePage + @"\deff0\deflang1024");
            addwhitespace = true;
            closed = false;
        }

        bool isBold = false;
        /// <summary>
        /// False once formatting has been written since the last ResetStyles, so ResetStyles has
        /// work to do.
        /// </summary>
        bool closed = false;

        internal void SetDefaultTextColor(Color color)
        {
            forecolor = color;
        }

        #endregion

    }

    /// <summary>
    /// Gives each key an integer index. Keys added with AddKey get Count + 1, and a reserved key
    /// gets 0.
    /// </summary>
    class KeyIndexMap<T0>: IEnumerable<KeyValuePair<T0,int>>
    {
        Dictionary<T0, int> colors = new Dictionary<T0, int>();

        internal void AddKey(T0 color)
        {
            if (!colors.ContainsKey(color))
            {
                // A duplicate keeps its first index. With a reserved key already present, the
                // first added key gets 2.
                colors[color] = colors.Count + 1;
            }
        }

        internal void Reserve(T0 color)
        {
            // Pins the key to 0, overwriting any index it already had.
            colors[color] = 0;
        }
        public IEnumerator<KeyValuePair<T0, int>> GetEnumerator()
        {
            return colors.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return colors.GetEnumerator();
        }

        internal void Clear()
        {
            colors.Clear();
        }

        internal int Count
        {
            get { return colors.Count; }
        }
        internal int this[T0 key]
        {
            get { return colors[key]; }
        }

        /// <summary>
        /// Each positive index i is placed at position i − 1. Example: Empty reserved, then Red
        /// gets 2 and Blue gets 3, so Count is 3 and the array is [default, Red, Blue].
        /// WriteColorTable then emits the automatic entry, 0,0,0, Red and Blue, so \cf2 selects
        /// Red.
        /// </summary>
        internal T0[] ToArray()
        {
            var list = new T0[colors.Count];

            foreach (var pair in colors)
            {
                if (pair.Value != 0)
                {
                    list[pair.Value - 1] = pair.Key;
                }
            }

            return list;
        }
    }

    /// <summary>
    /// A value type: copies carry their own HighlightColor, so changes must be made before a copy
    /// is stored.
    /// </summary>
    struct RtfStyle
    {
        Color foreColor;
        Color backColor;
        bool bold;
        UnderlineStyle underlineStyle;

        internal RtfStyle(Color foreColor, bool bold, UnderlineStyle underlineStyle)
            : this(foreColor, bold)
        {
            this.underlineStyle = underlineStyle;
        }

        internal RtfStyle(Color foreColor, bool bold)
            : this(foreColor)
        {
            this.bold = bold;
        }

        /// <summary>
        /// The other constructors chain here. Highlight defaults to Empty, which means no highlight
        /// because Empty is index 0.
        /// </summary>
        internal RtfStyle(Color foreColor)
        {
            this.foreColor = foreColor;
            this.backColor = System.Drawing.Color.Empty;
            this.bold = false;
            this.underlineStyle = brirevo.Controls.UnderlineStyle.None;
        }
        internal Color Color
        {
            get { return foreColor; }
        }

        internal Color HighlightColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        internal Boolean Bold
        {
            get { return bold; }
        }

        internal UnderlineStyle Underline
        {
            get { return underlineStyle; }
        }
    }

    /// <summary>
    /// Implements the code-builder calls by mapping each fragment type to a style and writing it
    /// through RtfWriter.
    /// </summary>
    public class RTFCodeBuilder : Model.ICodeBuilder, IIndentCodeBuilder
    {
        #region Field
        RtfWriter rtf;

        Font font;
        Color textColor;

        /// <summary>
        /// A fragment whose text equals this exactly is drawn with searchStyle, whatever its type.
        /// </summary>
        string searchWord;

        RtfStyle searchStyle;
        Dictionary<CodePartsType, RtfStyle> styles;

        string indent;
        /// <summary>
        /// Set after each newline, so the indent string is written before the next fragment. The
        /// first line gets no indent.
        /// </summary>
        bool indentflag = false;


        #endregion


        #region Constructor

        public RTFCodeBuilder(Font font, Color textColor)
        {
            rtf = new RtfWriter(0);
            rtf.SetDefaultTextColor(textColor);

            this.textColor = textColor;
            this.font = font;

            InitializeStyleData();
        }



        /// <summary>
        /// Types without an entry, such as NewLine, fall back to ResetStyles in Write.
        /// </summary>
        private void InitializeStyleData()
        {
            styles = new Dictionary<Model.CodePartsType, RtfStyle>();

            styles.Add(Model.CodePartsType.Text, new RtfStyle(textColor));
            styles.Add(Model.CodePartsType.Keyword, new RtfStyle(Color.MediumBlue, true));
            styles.Add(Model.CodePartsType.String, new RtfStyle(Color.DarkRed, true));
            styles.Add(Model.CodePartsType.Merge, new RtfStyle(Color.Chocolate, true));
            styles.Add(Model.CodePartsType.CharacterEscape, new RtfStyle(Color.Green));
            styles.Add(Model.CodePartsType.SingleQuotation, new RtfStyle(Color.Chocolate));
            styles.Add(Model.CodePartsType.Parameter, new RtfStyle(Color.Chocolate, true));
            styles.Add(Model.CodePartsType.MarkUpDeclaration, new RtfStyle(Color.DarkRed, true));
            styles.Add(Model.CodePartsType.MarkUpName, new RtfStyle(Color.DarkRed));
            styles.Add(Model.CodePartsType.Property, new RtfStyle(Color.Firebrick));
            styles.Add(Model.CodePartsType.Comment, new RtfStyle(Color.SlateGray));
            styles.Add(Model.CodePartsType.TypeName, new RtfStyle(Color.DarkViolet));
            styles.Add(Model.CodePartsType.CodeMarkUp, new RtfStyle(Color.Blue));
            
            styles.Add(Model.CodePartsType.VariableTag, new RtfStyle(textColor));
            styles.Add(Model.CodePartsType.CustomType, new RtfStyle(Color.DimGray));
            styles.Add(Model.CodePartsType.Function, new RtfStyle(Color.MediumBlue));
            styles.Add(Model.CodePartsType.Label, new RtfStyle(Color.BlueViolet));
            styles.Add(Model.CodePartsType.Linq, new RtfStyle(Color.DarkBlue));
            styles.Add(Model.CodePartsType.Let, new RtfStyle(Color.DodgerBlue, true));
            styles.Add(Model.CodePartsType.Url, new RtfStyle(Color.Violet, false, brirevo.Controls.UnderlineStyle.Wave));
            styles.Add(Model.CodePartsType.IndentSpace, new RtfStyle(textColor));
            var linenumber = new RtfStyle(textColor);
            // Set before Add because the dictionary stores a copy of the struct.
            linenumber.HighlightColor = Color.LightGreen;
            styles.Add(Model.CodePartsType.LineNumber, linenumber);

            searchStyle = new RtfStyle(textColor);
            searchStyle.HighlightColor = Color.LightGray;

            // Every style color, plus any non-empty highlight, is registered once here, so the
            // indices stay fixed for every build. Empty is skipped because it is already reserved
            // at 0.
            foreach (var s in styles.Values)
            {
                rtf.ColorTable.AddKey(s.Color);
                if (s.HighlightColor != Color.Empty)
                    rtf.ColorTable.AddKey(s.HighlightColor);
            }

        }

        #endregion

        #region ICodeProvider 멤버

        public void StartBuild()
        {
            #region RTF Header

            // The order is fixed: the header, then the font table, then the color table, then the
            // document settings.
            rtf.Reset();

            //font-table
            rtf.FontTable.Clear();
            rtf.FontTable.AddKey(font);
            rtf.WriteFontTable();

            //color table
            if (searchWord != null)
                rtf.ColorTable.AddKey(searchStyle.HighlightColor);
            rtf.WriteColorTable();

            //viewkind
            rtf.AppendText(@"\viewkind4\uc1\pard\ltrpar").AppendText(@"\fs" + Math.Round((font.Size * 2)).ToString()).AppendText(@"\li120");
            // Writes \cf0 or the default color if an earlier build left a color active, and marks
            // the state closed.
            rtf.ResetStyles();
            #endregion
            
        }

        public void FinishBuild()
        {
            // Ends the last paragraph and closes the group opened by Reset, then adds a NUL
            // character.
            rtf.AppendText(@"\par");
            rtf.AppendText("\r\n}\r\n" + '\0');

        }

        public void WriteLine()
        {
            Write(null, Model.CodePartsType.NewLine);
        }

        public void Write(string text)
        {
            Write(text, Model.CodePartsType.Text);
        }

        public void Write(string text, Model.CodePartsType type)
        {
            // A search match takes priority over the type's own style.
            if (searchWord != null && text == searchWord)
            {
                rtf.ApplyStyle(searchStyle);
            }
            else
            {
                RtfStyle style;

                if (styles.TryGetValue(type, out style))
                {
                    rtf.ApplyStyle(style);
                }
                else
                {
                    rtf.ResetStyles();
                }
            }

            if (indentflag)
            {
                // The indent is written after the style is applied, so it uses the formatting of
                // the fragment that follows it.
                if (indent!=null)
                    rtf.AppendEscaped(indent);
                indentflag = false;
            }

            // For NewLine the text is ignored, which is why WriteLine can pass null.
            if (type == Model.CodePartsType.NewLine)
            {
                rtf.AppendParagraph();
                indentflag = true;
                return;
            }

            rtf.AppendEscaped(text);
        }

        /// <summary>
        /// A new font takes effect at the next StartBuild, which writes the font table and size.
        /// </summary>
        public Font Font
        {
            set { this.font = value; }
            get { return font; }
        }

        public string Indent
        {
            get { return indent; }
            set { indent = value; }
        }


        #endregion

        public string SearchWord
        {
            get { return searchWord; }
            set { searchWord = value; }
        }
        /// <summary>
        /// 코드를 서식테이블로 바꿉니다.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Complete RTF only after FinishBuild has run.
            return rtf.ToString();
        }
    }
}
