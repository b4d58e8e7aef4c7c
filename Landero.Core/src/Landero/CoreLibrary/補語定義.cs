/*
 * Abstract, stateless root of the complement wrappers, marked with LoadMode set to
 * ClassLoadMode.Disable.
 */
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    [種類(LoadMode = ClassLoadMode.Disable)]
    /// <summary>
    /// 補語定義のクラスです。
    /// </summary>
    public abstract class 補語定義 : ILanderoClass
    {
        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        protected 補語定義()
        {
        }
    }
}
