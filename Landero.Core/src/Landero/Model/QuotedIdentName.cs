/*
 * Identifier whose name and full text differ; it passes both, with the range, unchanged to
 * IdentName.
 */
namespace Landero.Model
{
    /// <summary>
    /// 括弧で囲んで書かれた識別子を表します。名前は括弧の中身、文字列は括弧を含めた全体です。
    /// </summary>
    public class QuotedIdentName : IdentName
    {
        public QuotedIdentName(string name, string text, CodeRange range)
            : base(name, text, range)
        {
        }
    }
}
