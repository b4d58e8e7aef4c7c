/*
 * Base for procedure wrappers. Every query goes through the abstract Method property, so a
 * subclass only has to supply the method. Complements come from Method.Complements, and the
 * declaring type, return type, receiver and complements are turned into wrappers through cacheList
 * on each read. Both complement queries keep only IParticleComplement entries, and the name and
 * signature come from the method's display and signature strings.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 手順定義のクラスです。
    /// </summary>
    public abstract class 手順定義 : ILanderoClass
    {
        protected WarpperCacheCollection cacheList;

        /// <summary>
        /// Subclasses return the method they wrap; every member below reads from it.
        /// </summary>
        [非表示]
        abstract internal PMethodInfo Method { get; }

        /// <summary>
        /// 新しく手順定義のインスタンスを初期化します。
        /// </summary>
        /// <param name="cacheList">キャッシュリスト</param>
        public 手順定義(WarpperCacheCollection cacheList)
        {
            this.cacheList = cacheList;
        }

        /// <summary>
        /// この手順定義から、指定した助詞に該当する補語定義を取得します。
        /// </summary>
        /// <param name="助詞">補語定義を取得する助詞</param>
        /// <returns>補語定義。一致する助詞がない場合はnull</returns>
        [自分("から")]
        [手順名("補語定義を", "取得")]
        public 補語定義 補語定義を取得([というAttribute]string 助詞)
        {
            補語定義 result = null;

            var complements = Method.Complements;
            // A null complement array makes 補語定義を取得 return null and 補語定義一覧を取得 return an empty
            // array.
            if (complements != null)
            {
                for (int i = 0; i < complements.Length; i++)
                {
                    // Scans in declaration order and stops at the first particle complement whose
                    // Particle contains the given text, so when several match only the first is
                    // returned; other complement kinds never match.
                    if ((complements[i] is IParticleComplement) && (complements[i] as IParticleComplement).Particle.Contains(助詞))
                    {
                        result = cacheList.bmw(complements[i] as IParticleComplement);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// この手順に存在する補語定義を全て取得します。
        /// </summary>
        /// <returns>補語定義一覧</returns>
        [手順名("補語定義一覧を", "取得")]
        [自分("から")]
        public 補語定義[] 補語定義一覧を取得()
        {
            var list = new List<補語定義>();

            //引数を得る
            var complements = Method.Complements;
            if (complements != null)
            {
                for (int i = 0; i < complements.Length; i++)
                {
                    // Other complement kinds are dropped, so the array can be shorter than
                    // Complements.
                    if (complements[i] is IParticleComplement)
                    {
                        var wp = cacheList.bmw(complements[i] as IParticleComplement);
                        list.Add(wp);
                    }
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 手順の名前を取得します。
        /// </summary>
        /// <value>名前</value>
        public virtual string 名前
        {
            get { return Method.GetDisplayString(); }
        }

        /// <summary>
        /// この手順が定義されている型を取得します。
        /// </summary>
        /// <value>型情報</value>
        public 型情報 定義型
        {
            // Looked up through cacheList.bmr on each read rather than stored.
            get { return cacheList.bmr(Method.DeclaringType); }
        }

        /// <summary>
        /// 手順の戻り値型を取得します。
        /// </summary>
        /// <value>型情報</value>
        public virtual 型情報 戻り値型
        {
            get { return cacheList.bmr(Method.ReturnValueType); }
            set { }
        }

        /// <summary>
        /// この手順のレシーバである補語定義を取得または設定します。
        /// </summary>
        /// <value>補語定義。</value>
        public virtual 補語定義 レシーバ補語
        {
            get
            {
                // The receiver comes from Method.cju; when that is null, the property yields null.
                if (Method.cju != null)
                    return cacheList.bmw(Method.cju);

                //設定側は今の所使われない
                return null; //手順定義では設定は必要ない
            }
            set { }
        }

        /// <summary>
        /// 手順のシグネチャを取得します。
        /// </summary>
        /// <value>シグネチャ。</value>
        public string シグネチャ { get { return Method.GetSignature(false); } }
    }
}
