/*
 * Wraps a plugin method as a 手順定義. The base class answers the complement, name, signature,
 * declaring type and receiver queries through Method, which returns the wrapped PMethodInfoPlugin.
 * 動詞 and メソッド情報 read straight from it, and instances are made only through the internal
 * constructor.
 */
using System.Reflection;
using Landero.TypeModel;
using System.Reflection.Emit;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// プラグイン手順定義のクラスです。
    /// </summary>
    public class プラグイン手順定義 : 手順定義
    {
        PMethodInfoPlugin pMethodInfo;

        /// <summary>
        /// 新しく手順定義のインスタンスを初期化します。
        /// </summary>
        /// <param name="pMethodInfo">プラグイン手順情報</param>
        /// <param name="cacheList">キャッシュリスト</param>
        internal プラグイン手順定義(PMethodInfoPlugin pMethodInfo, WarpperCacheCollection cacheList)
            : base(cacheList)
        {
            this.pMethodInfo = pMethodInfo;
        }

        /// <summary>
        /// 動詞を取得します。
        /// </summary>
        /// <value>動詞</value>
        public string 動詞
        {
            get { return pMethodInfo.Verb; }
        }

        /// <summary>
        /// メソッド情報を取得します。
        /// </summary>
        /// <value>メソッド情報</value>
        public System.Reflection.MethodInfo メソッド情報
        {
            get { return pMethodInfo.MethodInfo; }
        }


        /// <summary>
        /// Every base-class query goes through this property, so it must return the wrapped method.
        /// </summary>
        [非表示]
        internal override PMethodInfo Method
        {
            get { return pMethodInfo; }
        }
    }
}
