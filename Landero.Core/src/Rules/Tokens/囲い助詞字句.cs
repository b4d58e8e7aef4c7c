/*
 * A particle token that passes the bracketed text and range to its base and overrides ActualText
 * with the inner name, so matching uses the name.
 */
namespace Landero.Model
{
    /// <summary>
    /// 括弧で囲んで書いた助詞の字句です。照合には括弧の中の名前を使います。
    /// </summary>
    public class 囲い助詞字句 : 助詞字句
    {
        private readonly string name;

        internal 囲い助詞字句(string name, string text, CodeRange range) : base(text, range)
        {
            this.name = name;
        }

        public override string ActualText
        {
            get { return name; }
        }
    }
}
