/*
 * Exposes a particle complement of a plugin procedure. 助詞 gives the particle text, and 型 gives the
 * value type as a 型情報, which cacheList.bmr looks up again on each read instead of storing it.
 */
using System;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    [種類(LoadMode = ClassLoadMode.Disable)]
    /// <summary>
    /// プラグイン実補語定義のクラスです。
    /// </summary>
    public class プラグイン実補語定義 : プラグイン補語定義
    {
        IParticleComplement parameter;
        protected WarpperCacheCollection cacheList;

        /// <summary>
        /// 新しく補語定義のインスタンスを初期化します。
        /// </summary>
        public プラグイン実補語定義(IParticleComplement parameter, WarpperCacheCollection cacheList)
            : base(parameter)
        {
            this.parameter = parameter;
            this.cacheList = cacheList;
        }

        /// <summary>
        /// 実引数の助詞を取得します。
        /// </summary>
        /// <value>助詞</value>
        public string 助詞
        {
            get { return parameter.Particle.Text; }
        }


        /// <summary>
        /// 型を取得します。
        /// </summary>
        /// <value>型情報</value>
        public 型情報 型
        {
            get { return cacheList.bmr(parameter.ValueType); }
        }
    }
}
