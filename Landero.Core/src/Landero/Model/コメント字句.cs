/*
 * Token that holds a comment exactly as written, delimiters included. Text returns the whole
 * string, and RemarkText strips two characters from each end.
 */
using Landero.Model;

namespace Landero.Model
{
    /// <summary>
    /// コメント字句
    /// </summary>
    public class コメント字句 : Token
    {
        protected string text;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="c">コメント文字列</param>
        internal コメント字句(string c)
        {
            text = c;
        }

        /// <summary>
        /// 記述内容を取得
        /// </summary>
        public override string Text
        {
            get
            {
                return text;
            }
        }

        /// <summary>
        /// 前後の記号を除いたコメント本文を取得
        /// </summary>
        public string RemarkText
        {
            get
            {
                // Drops the first two and the last two characters. For example, a 7-character
                // comment gives the 3 characters from index 2. A text shorter than 4 characters
                // makes the length negative, and Substring then throws
                // ArgumentOutOfRangeException.
                return this.text.Substring(2, this.text.Length - 4);
            }
        }

        /// <summary>
        /// 句の属性を取得
        /// </summary>
        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.コメント字句;
            }
        }
    }
}
