using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Parser
{
    /// <summary>
    /// 演算子、助詞のいずれかを表わす字句です。
    /// </summary>
    public abstract class SymbolCharsToken : Token, ISymbolToken
    {
        /// <summary>
        /// 文字列の中でのこの字句の位置を表す整数。
        /// </summary>
        protected readonly int index;

        /// <summary>
        /// 指定した位置の文字を取得します。
        /// </summary>
        public abstract char this[int index] { get; }

        /// <summary>
        /// <see cref="SymbolCharsToken"/>クラスのインスタンスに初期値を与えます。
        /// </summary>
        /// <param name="index">
        /// 新しいインスタンスに関連付ける位置。
        /// </param>
        protected SymbolCharsToken(int index)
        {
            this.index = index;
        }

        /// <summary>
        /// 字句によって表わされる文字列をそのまま取得します。
        /// </summary>
        public override string Text
        {
            // The character is read at the stored index, and the text is always one character.
            get { return this[index].ToString(); }
        }

        /// <inheritdoc />
        public override int TextLength
        {
            get { return 1; }
        }

        /// <inheritdoc />
        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.SymbolChars; }
        }
    }
}
