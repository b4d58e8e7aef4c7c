namespace Landero
{
    /// <summary>
    /// インスタンスを作らず、一つの静的な部品としてスクリプトから使う種類であることを示します。
    /// </summary>
    public interface ILanderoStaticClass : ILanderoClass
    {
    }
}
