/*
 * Declares four theme choices under the 列挙体 attribute, numbered from zero in declaration order.
 */
namespace Landero.CoreLibrary
{
    [列挙体]
    /// <summary>
    /// テーマを定義します。
    /// </summary>
    public enum enumテーマ
    {
        自動,
        標準,
        Office2003,
        Office2007,
    }
}
