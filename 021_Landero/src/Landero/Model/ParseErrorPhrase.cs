
namespace Landero.Model
{

    /// <summary>
    /// 構文解析エラーが発生した時に使われるメッセージ句
    /// </summary>
    public class ParseErrorPhrase :
        PhraseContainer
    {
        internal static string InvalidCloseText = Strings.Properties.InvalidCloseText;
        internal static string InvalidCloseReason = Strings.Properties.InvalidCloseReason;
        internal static string NeverClosedText = Strings.Properties.NeverClosedText;
        internal static string NeverClosedReason = Strings.Properties.NeverClosedReason;
        internal static string NoIdentifierText = Strings.Properties.NoIdentifierText;
        internal static string NoIdentifierReason = Strings.Properties.NoIdentifierReason;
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
            // Reason comes first after a tab, and the instance text goes on the next line.
            get { return Strings.Common.Tab + this.reason + Strings.Common.WriteLine + this.instance; }
        }
        public override ICodeElement GetElementFromPosition(IPositionComparer comp)
        {
            // The search covers only the phrases that caused the error.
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
