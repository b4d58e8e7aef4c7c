namespace Landero
{
    /// <summary>
    /// スクリプトから種類として使える部品であることを示します。
    /// </summary>
    public interface ILanderoClass
    {

    }
}
