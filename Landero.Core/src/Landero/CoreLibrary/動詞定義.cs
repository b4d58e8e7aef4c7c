/*
 * Wraps a verb so that the procedures sharing it, its particles and its display name can be
 * listed. The procedure list walks the verb's overloads and turns plugin methods and user
 * procedures into 手順定義 wrappers through the cache collection given to the constructor. Overloads
 * of any other kind are left out.
 */
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 動詞定義のクラスです。
    /// </summary>
    public class 動詞定義 : ILanderoClass
    {
        動詞語 pverb;
        WarpperCacheCollection cacheList;

        /// <summary>
        /// 新しく動詞定義のインスタンスを初期化します。
        /// </summary>
        /// <param name="verb">動詞</param>
        /// <param name="cacheList">キャッシュリスト</param>
        public 動詞定義(動詞語 verb, WarpperCacheCollection cacheList)
        {
            this.pverb = verb;
            this.cacheList = cacheList;
        }

        /// <summary>
        /// この動詞定義から、手順定義を全て取得します。
        /// </summary>
        /// <returns>手順定義一覧</returns>
        [自分("から")]
        [手順名("手順一覧を", "取得")]
        public 手順定義[] 手順一覧を取得()
        {
            var list = new List<手順定義>();

            foreach (var o in pverb.Overloads)
            {
                // Plugin methods are tested first. An overload of neither kind adds nothing, so
                // the array may be shorter than Overloads and is empty when none match.
                if (o is PMethodInfoPlugin)
                {
                    list.Add(cacheList.bmt(o as PMethodInfoPlugin));
                }
                else if (o is Procedure)        //手順を取得しよう
                {
                    list.Add(cacheList.bmt(o as Procedure));
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// この動詞定義から、助詞一覧を全て取得します。
        /// </summary>
        /// <returns>助詞リスト</returns>
        [自分("から")]
        [手順名("助詞一覧を", "取得")]
        public string[] 助詞一覧を取得()
        {
            var list = new List<string>();
            // EnumerateParticles fills the list in place, and ToArray returns a copy of what it
            // added.
            pverb.EnumerateParticles(list);//重複する事はない
            return list.ToArray();
        }

        /// <summary>
        /// 動詞の名前を取得します。
        /// </summary>
        /// <value>表示名</value>
        public string 名前
        {
            get { return pverb.DisplayName; }
        }
    }
}
