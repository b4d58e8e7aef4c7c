/*
 * Abstract base for plugin complement wrappers, marked with LoadMode set to ClassLoadMode.Disable;
 * it stores nothing.
 */
using Landero.TypeModel;
using Landero.Model;
namespace Landero.CoreLibrary
{
    [種類(LoadMode = ClassLoadMode.Disable)]
    /// <summary>
    /// プラグイン補語定義のクラスです。
    /// </summary>
    public abstract class プラグイン補語定義 : 補語定義
    {
        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        protected プラグイン補語定義(IComplement parameter)
        {
        }
    }
}
