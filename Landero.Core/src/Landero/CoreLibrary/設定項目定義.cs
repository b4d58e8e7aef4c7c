/*
 * Base for setting-item wrappers. Subclasses supply the underlying property through Property, and
 * the name, value type and declaring type are all read from it. The two types are turned into 型情報
 * wrappers through cacheList on every read.
 */
using System;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 設定項目定義のクラスです。
    /// </summary>
    public abstract class 設定項目定義 : ILanderoClass
    {
        protected WarpperCacheCollection cacheList;

        /// <summary>
        /// Subclasses return the plugin or user property they wrap.
        /// </summary>
        abstract internal IPPropertyInfo Property { get; }

        /// <summary>
        /// 新しく設定項目定義のインスタンスを初期化します。
        /// </summary>
        /// <param name="cacheList">キャッシュリスト</param>
        public 設定項目定義(WarpperCacheCollection cacheList)
        {
            this.cacheList = cacheList;
        }

        /// <summary>
        /// 名前を取得します。
        /// </summary>
        /// <value>項目名</value>
        public virtual string 名前
        {
            get { return Property.Name; }
        }

        /// <summary>
        /// 値の型を取得します。
        /// </summary>
        /// <value>型情報</value>
        public 型情報 型
        {
            get { return cacheList.bmr(Property.ValueType); }
        }

        /// <summary>
        /// この設定項目が定義されている型を取得します。
        /// </summary>
        /// <value>型情報</value>
        public 型情報 定義型
        {
            get { return cacheList.bmr(Property.DeclaringType); }
        }
    }
}
