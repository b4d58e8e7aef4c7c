namespace Landero.Model.Statement
{
    /// <summary>
    /// 種類の中に書かれた「～に対応する」文 (対応する .NET の種類の宣言) を表します。
    /// </summary>
    public class CorrespondStatement : SpecialStatement
    {
        internal CorrespondStatement(Sentence sentence)
            : base(sentence)
        {
        }
    }
}
