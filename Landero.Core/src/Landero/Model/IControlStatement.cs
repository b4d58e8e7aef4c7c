namespace Landero.Model
{
    /// <summary>
    /// 制御文 (もし、繰り返し、分岐、対象限定、エラー監視など) を表します。
    /// デバッガはこの文の前では止まりません。
    /// </summary>
    public interface IControlStatement : IStatement
    {
    }
}
