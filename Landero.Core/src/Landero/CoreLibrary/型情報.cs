/*
 * Abstract base for type wrappers. Subclasses supply the procedure list, the setting list and the
 * PType they wrap, and they use the cache collection stored at construction to build wrappers for
 * members.
 */
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 型情報のクラスです。
    /// </summary>
    public abstract class 型情報 : ILanderoClass
    {

        protected WarpperCacheCollection cacheList;

        /// <summary>
        /// 新しく型情報のインスタンスを初期化します。
        /// </summary>
        /// <param name="cacheList">キャッシュリスト</param>
        public 型情報(WarpperCacheCollection cacheList)
        {
            this.cacheList = cacheList;
        }

        /// <summary>
        /// この型で宣言されている手順定義を全て取得します。
        /// </summary>
        /// <returns>手順定義一覧</returns>
        [ 自分("から") ]
        [手順名("手順一覧を", "取得")]
        public abstract 手順定義[] 手順一覧を取得();

        /// <summary>
        /// この型で宣言されている設定項目定義を全て取得します。
        /// </summary>
        /// <returns>設定項目定義一覧</returns>
        [自分("から")]
        [手順名("設定項目一覧を", "取得")]
        public abstract 設定項目定義[] 設定項目一覧を取得();

        /// <summary>
        /// Marked 非表示; subclasses return the PType they wrap.
        /// </summary>
        [非表示]
        abstract public PType PType { get; }
    }
}
