/*
 * Keeps a set of distinct values that Landero scripts reach through the attribute-marked methods;
 * the non-generic subclass fixes the element type to ILanderoValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Landero.CoreLibrary;
using Landero.Model;

namespace Landero.CoreLibrary
{
    [種類(DocUrl = "/core/stack.htm"), 説明("スタックのデータ構造を持ったオブジェクトです。")]
    public class 要素集合<T> : ILanderoClass
    {
        /// <summary>
        /// With set behaviour, adding an equal value again changes nothing, and 取り出す returns false
        /// when the value is absent.
        /// </summary>
        HashSet<T> 要素 = new HashSet<T>();

        [自分へ]
        public void 追加([を]T 内容)
        {
            要素.Add(内容);
        }

        [自分から]
        public bool 取り出す([を]T 内容)
        {
            return 要素.Remove(内容);
        }

        [自分へ]
        public bool 含む([を]T 内容)
        {
            return 要素.Contains(内容);
        }

        [自分を, 動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            要素.Clear();
        }

        public int 個数 => 要素.Count;
    }

    [種類(DocUrl = "/core/stack.htm"), 説明("スタックのデータ構造を持ったオブジェクトです。")]
    public class 要素集合 : 要素集合<ILanderoValue>
    {

    }
}
