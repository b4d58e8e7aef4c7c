namespace Landero
{
    /// <summary>
    /// メンバをスクリプト全体から名前だけで使える広域の種類であることを示します。
    /// </summary>
    public interface ILanderoGlobalClass : ILanderoClass
    {
    }
}
