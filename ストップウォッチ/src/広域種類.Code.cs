namespace ストップウォッチ
{
using Landero;

internal partial class 広域種類
{
    /// <summary>
    /// Filled by the static constructor from the binder; null before it runs.
    /// </summary>
    internal static Landero.CoreLibrary.数学関数 数学関数;
    internal static Landero.CoreLibrary.基本 基本;
}
} // end of namespace ストップウォッチ
