
/*
 * A container for a stretch of phrases that failed to parse, carrying two message texts: the
 * reason, which can be changed after construction, and the instance text. Its display text puts
 * the reason and the instance on separate lines, while Text and Range still come from the wrapped
 * phrases through the base class.
 */
namespace Landero.Model
{

    /// <summary>
    /// 構文解析エラーが発生した時に使われるメッセージ句
    /// </summary>
    public class ParseErrorPhrase :
        PhraseContainer
    {
        /// <summary>
        /// Static message texts taken from Strings.Properties and passed as the instance and reason
        /// arguments, as IncompleteStatement does with NoIdentifierReason.
        /// </summary>
        internal static string InvalidCloseText = Strings.Properties.InvalidCloseText;
        internal static string InvalidCloseReason = Strings.Properties.InvalidCloseReason;
        internal static string NeverClosedText = Strings.Properties.NeverClosedText;
        internal static string NeverClosedReason = Strings.Properties.NeverClosedReason;
        internal static string NoIdentifierText = Strings.Properties.NoIdentifierText;
        internal static string NoIdentifierReason = Strings.Properties.NoIdentifierReason;
        // Texts the parser appends to its error phrases. Their table is not in this project, so each
        // yields the marker of its name (Resources.StringTable.Marker).
        internal static string DefaultDetail = global::Resources.StringTable.Marker("ParseErrorPhrase.DefaultDetail");
        internal static string DefaultHint = global::Resources.StringTable.Marker("ParseErrorPhrase.DefaultHint");
        internal static string TrackerString = global::Resources.StringTable.Marker("ParseErrorPhrase.TrackerString");
        internal static string BlockTrackerString = global::Resources.StringTable.Marker("ParseErrorPhrase.BlockTrackerString");
        internal static string UnclosedHint = global::Resources.StringTable.Marker("ParseErrorPhrase.UnclosedHint");
        internal static string CloseBracketHint = global::Resources.StringTable.Marker("ParseErrorPhrase.CloseBracketHint");
        internal static string b = global::Resources.StringTable.Marker("ParseErrorPhrase.b");
        internal static string B = global::Resources.StringTable.Marker("ParseErrorPhrase.B");
        internal static string c = global::Resources.StringTable.Marker("ParseErrorPhrase.c");
        internal static string C = global::Resources.StringTable.Marker("ParseErrorPhrase.C");
        /// <summary>
        /// 解析エラーの字句
        /// </summary>
        private readonly IPhrase[] errorPhrases;

        /// <summary>
        /// 解析エラー文
        /// </summary>
        private string reason;
        /// <summary>
        /// 実際に警告する文
        /// </summary>
        private readonly string instance;

        /// <summary>
        /// The array is stored as given, so Phrases returns the same instance and Replace rewrites
        /// it in place.
        /// </summary>
        internal ParseErrorPhrase(string instance, string reason, params IPhrase[] phrases)
        {
            this.instance = instance;
            this.reason = reason;
            this.errorPhrases = phrases;
        }
        /// <summary>
        /// 理由
        /// </summary>
        public string Reason
        {
            get { return reason; }
            // Because the reason is settable, it can be refined after the phrase is built;
            // DisplayText shows the new value on its next read.
            set { reason = value; }
        }

        /// <summary>
        /// エラーとなった要素一覧
        /// </summary>
        public override IPhrase[] Phrases
        {
            get { return errorPhrases; }
        }

        /// <summary>
        /// 理由と警告文を含む表示用の文字列
        /// </summary>
        public override string DisplayText
        {
            // Format: a tab, the reason, Strings.Common.WriteLine, then the instance text.
            get { return Strings.Common.Tab + this.reason + Strings.Common.WriteLine + this.instance; }
        }
        public override ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            // Same lookup as the base implementation, run over the stored array.
            return PPhrase.FindElementFromPosition(comp, errorPhrases);
        }

        /// <summary>
        /// 字句の種類
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ParseError; }
        }
    }
}
