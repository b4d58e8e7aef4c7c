namespace Landero.Model
{
    /// <summary>
    /// スクリプトの手順の見出しに書かれた仮引数 (補語定義) を表します。見出しの句としても置かれます。
    /// </summary>
    public interface IUserParameter : IProcedureParameter, IPhraseContainer
    {
    }
}
