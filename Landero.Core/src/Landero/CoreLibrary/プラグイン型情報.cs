/*
 * Wraps a plugin PType as a 型情報. Both list methods walk the wrapped type's members, keep only
 * plugin-kind entries and turn each into a wrapper through the cache collection given to the
 * constructor. 名前 and 管理型 read straight from PType. Because the wrappers come from cacheList, each
 * array holds whatever bmt or bmx returns for the matching members.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// プラグイン型情報のクラスです。
    /// </summary>
    public class プラグイン型情報 : 型情報
    {
        /// <summary>
        /// The wrapped plugin type; PType returns it, so every member of this class reads from it.
        /// </summary>
        PTypePlugin ptype;

        /// <summary>
        /// 新しく型情報のインスタンスを初期化します。
        /// </summary>
        /// <param name="ptype">プラグイン型情報</param>
        /// <param name="cacheList">キャッシュリスト</param>
        public プラグイン型情報(PTypePlugin ptype, WarpperCacheCollection cacheList)
            : base(cacheList)
        {
            this.ptype = ptype;
        }

        /// <summary>
        /// この型で宣言されているプラグイン手順定義を全て取得します。
        /// </summary>
        /// <returns>プラグイン手順定義一覧</returns>
        [自分("から")]
        [手順名("手順一覧を", "取得")]
        public override 手順定義[] 手順一覧を取得()
        {
            var list = new List<プラグイン手順定義>();
            foreach (var o in ptype.Methods)
            {
                // Methods of other kinds are skipped, so the array can be shorter than Methods and
                // is empty when none match.
                if (o is PMethodInfoPlugin)
                {
                    list.Add(cacheList.bmt(o as PMethodInfoPlugin));
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// この型で宣言されているプラグイン設定項目定義を全て取得します。
        /// </summary>
        /// <returns>プラグイン設定項目定義一覧</returns>
        [自分("から")]
        [手順名("設定項目一覧を", "取得")]
        public override 設定項目定義[] 設定項目一覧を取得()
        {
            var list = new List<プラグイン設定項目定義>();
            foreach (var o in ptype.Properties.Values)
            {
                // Only the dictionary's values are walked, and entries that are not
                // PPropertyInfoPlugin are dropped.
                if (o is PPropertyInfoPlugin)
                {
                    list.Add(cacheList.bmx(o as PPropertyInfoPlugin));
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 型の名前を取得します。
        /// </summary>
        /// <value>表示名</value>
        public string 名前
        {
            get { return PType.Name; }
        }

        /// <summary>
        /// C#側の型情報を取得します。
        /// </summary>
        /// <value>型情報</value>
        public Type 管理型
        {
            get { return PType.ManagedType; }
        }

        //////////////////
        //  以下、プライベート
        /////////////////

        [非表示]
        public override PType PType
        {
            get { return ptype; }
        }
    }
}
