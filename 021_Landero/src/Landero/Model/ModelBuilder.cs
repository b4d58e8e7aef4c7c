using Landero.Model.Statement;

namespace Landero.Model
{
    /// <summary>
    /// コードを書き加えるときに使うコード要素 (改行、注釈、ブロックの終わり ...) を作ります。
    /// </summary>
    public class ModelBuilder
    {
        /// <summary>
        /// 改行の字句を作ります。
        /// </summary>
        public static 改行字句 NewLine()
        {
            return 改行字句.Create(System.Environment.NewLine);
        }

        /// <summary>
        /// 行末の注釈 (「ーー」で始まる注釈) の字句を作ります。
        /// </summary>
        public static InlineRemarkToken InlineRemark(string text)
        {
            return new InlineRemarkToken(null, text);
        }

        /// <summary>
        /// ブロックを閉じる「終わり」の文を作ります。
        /// </summary>
        public static ブロック終了文 BlockEnd(BlockTypes type)
        {
            return BlockEnd(type, null);
        }

        /// <summary>
        /// 指定した文 (手順、設定項目など) のブロックを閉じる「終わり」の文を作ります。
        /// </summary>
        public static ブロック終了文 BlockEnd(BlockTypes type, IStatementContainer container)
        {
            return new ブロック終了文(Words.終わり, type, container);
        }
    }
}
