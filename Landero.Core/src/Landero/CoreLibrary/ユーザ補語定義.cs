/*
 * Abstract base for the user-side complement wrappers, marked with LoadMode set to
 * ClassLoadMode.Disable; it stores nothing.
 */
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    [種類(LoadMode = ClassLoadMode.Disable)]
    /// <summary>
    /// ユーザ補語定義のクラスです。
    /// </summary>
    public abstract class ユーザ補語定義 : 補語定義
    {
        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        protected ユーザ補語定義(IUserComplement parameter)
        {
        }
    }
}
