/*
 * Wraps a plugin property as a 設定項目定義. The base class reads the name, value type and declaring
 * type through the Property override, which returns the object given to the internal constructor.
 */
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// プラグイン設定項目定義のクラスです。
    /// </summary>
    public class プラグイン設定項目定義 : 設定項目定義
    {
        PPropertyInfoPlugin ppropinfo;

        /// <summary>
        /// 新しくプラグイン設定項目定義のインスタンスを初期化します。
        /// </summary>
        internal プラグイン設定項目定義(PPropertyInfoPlugin a, WarpperCacheCollection b)
            : base(b)
        {
            ppropinfo = a;
        }

        internal override IPPropertyInfo Property { get { return ppropinfo; } }
    }
}
