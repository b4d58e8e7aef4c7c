/*
 * Wraps a user procedure property as a 設定項目定義 and hands it to the base class through Property. The
 * constructor is private, so instances are made only through the internal Create factory.
 */
using Landero.TypeModel;
using Landero.Model;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// ユーザ設定項目定義のクラスです。
    /// </summary>
    public class ユーザ設定項目定義 : 設定項目定義
    {
        PPropertyInfoProcedure ppropinfo;

        private ユーザ設定項目定義(PPropertyInfoProcedure a, WarpperCacheCollection b)
            : base(b)
        {
            ppropinfo = a;
        }

        internal override IPPropertyInfo Property { get { return ppropinfo; } }


        internal static ユーザ設定項目定義 Create(PPropertyInfoProcedure a, WarpperCacheCollection b)
        {
            return new ユーザ設定項目定義(a, b);
        }
    }
}
