/*
 * Wraps a statement that could not be completed, together with the raw text it was parsed from.
 * The range runs from the statement's start to an end position the caller supplies, so it can
 * cover text beyond the statement itself.
 */
namespace Landero.Model
{

    /// <summary>
    /// エンターキーによる改行などで構文が解析できなかった時に発生する。
    /// Halfで終えれるはずの3項オペレータが3項に達していない等。
    /// 解析エラーが発生しても、木全体の構成は続行される。
    /// </summary>
    public class GenerateIncompleteStatement :
        PhraseBase
    {
        private readonly string text;

        private readonly IStatement statement;
        private readonly CodeRange range;

        public GenerateIncompleteStatement(string text, IStatement stmt, CodePosition end)
        {
            this.text = text;
            this.statement = stmt;
            // stmt is dereferenced here, so it must not be null. Text is not derived from the
            // statement; it stays the text passed in.
            CodeRange range = new CodeRange(stmt.Range.Start, end);
            this.range = range;
        }

        /// <summary>
        /// statement全て
        /// </summary>
        public IStatement Statement
        {
            get { return this.statement; }
        }

        public override string Text
        {
            get { return this.text; }
        }

        /// <summary>
        /// 表示用の文字列
        /// </summary>
        public override string DisplayText
        {
            // Puts Strings.Common.nu in front of the base DisplayText, which is this phrase's
            // Text.
            get { return Strings.Common.nu + base.DisplayText; }
        }

        /// <summary>
        /// GenerateIncompleteのみ
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.GenerateIncomplete; }
        }

        public override CodeRange Range
        {
            get { return this.range; }
        }
    }
}
