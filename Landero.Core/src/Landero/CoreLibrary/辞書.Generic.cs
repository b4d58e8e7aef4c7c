/*
 * Wraps a .NET Dictionary as a script-visible keyed collection that can be filled from an
 * IDictionary, from a dictionary-constant phrase evaluated in a ScriptScope, or from multi-line
 * key=value text. The script verbs and properties all read and write the shared Entries table, and
 * most writes go through the TKey indexer, which clones 配列形 values before storing them. The 内容
 * property both writes the entries out as text and parses text back in, so the string constructor
 * and String conversion share one format. ToManagedValue converts outward to a Hashtable, a
 * generic dictionary or that text, and GetInspectData builds the debugger tree.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Model;
using Landero.Debugger;
using System.Collections;
using Converters;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// キーと値の組み合わせを管理する辞書
    /// </summary>
    [変換器(typeof(辞書変換器))]
    public class 辞書<TKey, TValue> : PObjectPlugin, ILanderoClass
    {

        /// <summary>
        /// Every operation on the collection reads or writes this one table, which uses the default
        /// Dictionary key comparer for TKey.
        /// </summary>
        internal Dictionary<TKey, TValue> Entries = new Dictionary<TKey, TValue>();

        /// <summary>IDictionaryから辞書を作成する</summary>
        internal 辞書(IDictionary c)
            : this()
        {
            // Each key goes through PConverter.ToLanderoValue before the cast to TKey, while values are cast
            // directly. Entries.Add throws on a duplicate, so two source keys that convert to the
            // same TKey fail the whole construction.
            foreach (object key in c.Keys)
            {
                object value = c[key];
                TKey tkey = PConverter.CastTo<TKey>(PConverter.ToLanderoValue(key));
                TValue tvalue = PConverter.CastTo<TValue>(value);
                Entries.Add(tkey, tvalue);
            }
        }

        /// <summary>Hashtableから辞書を作成する</summary>
        internal 辞書(Hashtable c) : this((IDictionary)c) { }

        /// <summary>
        /// 辞書定数句から辞書を作成する
        /// </summary>
        internal 辞書(ScriptScope ctx, 辞書定数句 c)
            : this()
        {
            // A key comes from GetKeyString when it returns a name, wrapped as a 文字列, and
            // otherwise from evaluating the key expression. A failed evaluation returns early, so
            // the entries added before it stay in place.
            for (int i = 0; i < c.Values.Length; i++) {
                ILanderoValue key;
                string name = c.GetKeyString(i);
                if (name == null) {
                    if (!ctx.EvaluateValue(c.Keys[i], out key)) return;
                } else
                    key = new 文字列(name);

                TKey tkey = PConverter.CastTo<TKey>(key);
                // Values are evaluated through ctx before the cast, as in FromConstant. A failed
                // evaluation stops construction in the same way as a failed key.
                ILanderoValue value;
                if (!ctx.EvaluateValue(c.Values[i], out value)) return;
                TValue tvalue = PConverter.CastTo<TValue>(value);
                // Unlike the indexers, Add throws when two entries produce the same key after the
                // cast.
                Entries.Add(tkey, tvalue);
            }
        }

        /// <summary>
        /// 辞書定数句から辞書を作成する<br/>
        /// </summary>
        internal static 辞書 FromConstant(ScriptScope ctx, 辞書定数句 c) {
            // Unlike the constructor, a failed key or value evaluation here yields null rather
            // than a partly filled dictionary, and the evaluated values are stored without any
            // CastTo.
            辞書 dic = new 辞書();

            for (int i = 0; i < c.Values.Length; i++) {
                ILanderoValue key;
                string name = c.GetKeyString(i);
                if (name != null) {
                    key = new 文字列(name);
                } else if (!ctx.EvaluateValue(c.Keys[i], out key)) {
                    return null;
                }

                ILanderoValue value;
                if (!ctx.EvaluateValue(c.Values[i], out value)) {
                    return null;
                }

                dic.Entries.Add(key, value);
            }

            return dic;
        }


        /// <summary>辞書型</summary>
        protected 辞書(PType landeroType) { this.landeroType = landeroType; }

        /// <summary>未設定の変数</summary>
        public 辞書() { }

        /// <summary>文字列を辞書形に変換して生成する</summary>
        /// <param name="value"></param>
        public 辞書(string value)
            : this() { 内容 = value;}


        /// <summary>指定キーを消して上書きできるようにする</summary>
        [自分から]
        [動詞("消す/削除")]
        public void 削除([を] TKey キー)
        {
            // Remove on an absent key does nothing, so deleting a missing key raises no error.
            this.Entries.Remove(キー);
        }

        /// <summary>指定キーに結び付けられた値を返す</summary>
        [自分から]
        [動詞("取得")]
        public TValue 取得([を] TKey キー)
        {
            // Delegates to 得る, so a missing key throws here as well rather than giving a default.
            return 得る(キー);
        }

        /// <summary>指定キーに結び付けられた値を返す</summary>
        [自分から]
        [動詞("得る", よみ = "える")]
        public TValue 得る([を] TKey キー)
        {
            TValue value;
            if (this.Entries.TryGetValue(キー, out value))
            {
                return value;
            }
            // This is the strict lookup: the indexers return default(TValue) for a missing key,
            // while this raises IndexError.
            throw new LanderoException(Landero.Resource.PMessage.IndexError);
        }

        /// <summary>指定キーに値を割り当てる</summary>
        [自分へ]
        [動詞("設定")]
        public void 設定([として]TKey キー, [を]TValue 内容)
        {
            // Goes through the TKey indexer, so an existing key is overwritten and a 配列形 value is
            // cloned first.
            this[キー] = 内容;
        }

        /// <summary>指定したキーが登録済みかを調べる</summary>
        [自分へ]
        [手順("存在するか")]
        public bool 存在するか([が] TKey キー)
        {
            return this.Entries.ContainsKey(キー);
        }

        /// <summary>複数キーと値を一括で設定する</summary>
        [自分へ]
        [動詞("一括設定")]
        public void 一括設定([として]TKey[] キー一覧, [を]TValue[] 一覧)
        {
            // Keys and values are paired by position, and pairing stops at the shorter array. For
            // example, 3 keys with 2 values set only the first two keys and leave the third
            // untouched. A key that repeats in キー一覧 is overwritten by its later value.
            for(int i = 0; i < 一覧.Length && i < キー一覧.Length; i++)
                this[キー一覧[i]] = 一覧[i];
        }

        /// <summary>すべてのデータを消す</summary>
        [自分を]
        [動詞("すべて消す/クリア")]
        public void すべて消す()
        {
            this.Entries.Clear();
        }

        #region プロパティ

        /// <summary>要素の個数を返す</summary>
        [設定項目]
        public int 個数
        {
            get { return this.Entries.Count; }
        }

        /// <summary>キーの一覧を、文字列配列にして返す</summary>
        [設定項目]
        [非表示]
        public string[] 見出し
        {
            get
            {
                // Each key is converted with PConverter.ToString, in the Dictionary's enumeration
                // order; 見出し一覧 below returns the same keys uncast.
                string[] keys = new string[this.Entries.Count];
                int count = 0;
                foreach(KeyValuePair<TKey, TValue> kvp in this.Entries)
                    keys[count++] = PConverter.ToString(kvp.Key);
                return keys;
            }
        }

        /// <summary>キーの一覧を、キー型の配列にして返す</summary>
        [設定項目]
        public TKey[] 見出し一覧
        {
            get
            {
                TKey[] keys = new TKey[this.Entries.Count];
                int count = 0;
                foreach(KeyValuePair<TKey, TValue> kvp in this.Entries)
                    keys[count++] = kvp.Key;
                return keys;
            }
        }

        /// <summary>キーと値を対とした文字列を返す</summary>
        [設定項目]
        public String 内容
        {
            get
            {
                // Writes one key=value line per entry, with a newline added only between entries,
                // so there is no trailing newline. A newline inside a value becomes backslash-n so
                // each entry stays on one line, and a null value is written as a resource string.
                StringBuilder buf = new StringBuilder();
                foreach(KeyValuePair<TKey, TValue> kvp in this.Entries)
                {
                    if(buf.Length > 0)
                        buf.AppendLine();
                    TValue cont = kvp.Value;
                    string valuestr;
                    if(cont != null)
                    {
                        valuestr = PConverter.ToString(cont);
                        valuestr = valuestr.Replace(Environment.NewLine, "\\n");
                    }
                    else
                        valuestr = global::Resources.StringTable.GetString77();
                    buf.Append(PConverter.ToString(kvp.Key));
                    buf.Append("=");
                    buf.Append(valuestr);
                }
                return buf.ToString();
            }
            set
            {
                // Parses the same line format. Each line is split at its first '=', so "a=b=c"
                // gives key "a" and value "b=c". Lines with no '=' or with an empty key are
                // skipped. A value wrapped in square brackets is built as a 配列 from the text, and
                // any other value is cast from the string. Assignment goes through the indexer, so
                // keys already present are overwritten and keys absent from the text are kept.
                System.IO.StringReader reader = new System.IO.StringReader(value);
                while(true)
                {
                    string line = reader.ReadLine();
                    if(line == null)
                        break;
                    int posi = line.IndexOf('=');
                    if(posi != -1)
                    {
                        string krstr = line.Substring(0, posi);
                        if(!String.IsNullOrEmpty(krstr))
                        {
                            TKey tkey = PConverter.CastTo<TKey>(new 文字列(krstr));
                            string vstr = line.Substring(posi + 1);
                            if(vstr.StartsWith("[") && vstr.EndsWith("]"))
                                this[tkey] = PConverter.CastTo<TValue>(new 配列(vstr));
                            else
                                this[tkey] = PConverter.CastTo<TValue>(vstr);
                        }
                    }
                }
            }
        }

        /// <summary>キーと値を一組にセットしたオブジェクトを配列にして返す</summary>
        [設定項目]
        public 辞書組み合わせ<TKey, TValue>[] 一覧
        {
            get
            {
               // Each pair is copied into a 辞書組み合わせ, whose properties have only getters.
               List<辞書組み合わせ<TKey, TValue>> keys =
                    new List<辞書組み合わせ<TKey, TValue>>();
                foreach(KeyValuePair<TKey, TValue> kvp in this.Entries)
                    keys.Add(new 辞書組み合わせ<TKey, TValue>(kvp.Key, kvp.Value));
                return keys.ToArray();
            }
        }
        #endregion


        /// <summary>デバッガ向けのデータを作成する</summary>
        public IInspectData GetInspectData()
        {
            // Each entry becomes a child labelled "[key]=". An inspectable value whose inspect
            // data is a ListInspectData is wrapped in a VirtualInspectData labelled with the
            // list's name in braces. Any other inspectable value is nested under the prefix, and a
            // non-inspectable value is shown as text. The root label carries the entry count.
            List<IInspectData> 子 = new List<IInspectData>(this.Entries.Count);
            foreach(KeyValuePair<TKey, TValue> kvp in this.Entries)
            {
                string prefix = "[" + PConverter.ToString(kvp.Key) + "]=";
                if(kvp.Value is IInspectable)
                {
                    IInspectable ins = kvp.Value as IInspectable;
                    if(ins == null)
                        子.Add(new StringInspectData(prefix + "無"));
                    else
                    {
                        IInspectData inspd = ins.GetInspectData();
                        if(inspd is ListInspectData)
                        {
                            ListInspectData listIns = inspd as ListInspectData;
                            子.Add(new VirtualInspectData(global::Resources.StringTable.GetString77(), prefix + "{" + listIns.Name + "}", ins));
                        }
                        else
                            子.Add(new ListInspectData(prefix, inspd));
                    }
                }
                else
                    子.Add(new StringInspectData(prefix + PConverter.ToString(kvp.Value)));
            }
            return new ListInspectData("連想配列(" + Entries.Count.ToString() + ")", 子);
        }

        #region インデクサ (プロパティ)

        /// <summary>文字列のキーで値を読み書きする</summary>
        [設定項目]
        public TValue this[string key]
        {
            get
            {
                // A null key is rejected before CastTo. A missing key returns default(TValue)
                // instead of throwing.
                if (key == null)
                    throw new LanderoException(Landero.Resource.PMessage.NotNil);
                TKey tkey = PConverter.CastTo<TKey>(key);
                TValue value;
                Entries.TryGetValue(tkey, out value);
                return value;
            }
            set
            {
                // After casting the string, this setter writes to Entries directly, so 配列形 values
                // are not cloned on this path, unlike the TKey indexer.
                if(key == null)
                    throw new LanderoException(Landero.Resource.PMessage.ExpectedKey);
                TKey tkey = PConverter.CastTo<TKey>(key);
                Entries[tkey] = value;
            }
        }
        /// <summary>指定したキーに値を代入する</summary>
        [設定項目]
        public TValue this[TKey key]
        {
            get
            {
                if(key == null)
                    throw new LanderoException(Landero.Resource.PMessage.NotNil);
                TValue value;
                Entries.TryGetValue(key, out value);
                return value;
            }
            set
            {
                // Any 配列形 value is replaced by the result of its Clone before storing. This
                // happens ahead of the null-key check.
                if (value is 配列形)
                    value = (TValue)((配列形)(object)value).Clone();

                if(key == null)
                    throw new LanderoException(Landero.Resource.PMessage.ExpectedKey);

                // Indexer assignment adds a new key or overwrites an existing one, and never
                // throws on a duplicate.
                this.Entries[key] = value;
            }
        }
        #endregion

        #region PModel関連


        /// <summary>.NETの型に辞書変数を変換する</summary>
        /// <param name="managedType">変換対象の型</param>
        /// <param name="result">変換後の値</param>
        /// <returns>真: 変換成功</returns>
        public override bool ToManagedValue(Type managedType, out object result)
        {
            // Requesting ILanderoValue hands back this instance itself, not a copy.
            if (WKTypes.ILanderoValue == managedType)
            {
                result = this;
            }
            else if (managedType == null || managedType == WKTypes.Object || managedType == typeof(Hashtable))
            {
                // A null type, Object and Hashtable all receive a non-generic Hashtable with keys
                // and values cast to object. Hashtable.Add throws if two keys cast to equal
                // objects.
                Hashtable t = new Hashtable();
                foreach (KeyValuePair<TKey, TValue> kvp in Entries)
                {
                    t.Add(PConverter.CastTo<object>(kvp.Key), PConverter.CastTo<object>(kvp.Value));
                }
                result = t;
            }
            else if (typeof(IDictionary).IsAssignableFrom(managedType) && managedType.IsGenericType)
            {
                // The target type is created through its parameterless constructor, and its first
                // and second generic arguments serve as the key and value types. For example,
                // Dictionary<string,int> casts every key to string and every value to int.
                IDictionary t = Activator.CreateInstance(managedType) as IDictionary;
                Type[] types = managedType.GetGenericArguments();

                foreach (KeyValuePair<TKey, TValue> kvp in Entries)
                {
                    t[PConverter.CastTo(kvp.Key, types[0])] = PConverter.CastTo(kvp.Value, types[1]);
                }
                result = t;
            }
            else if (managedType == WKTypes.String)
            {
                // String conversion reuses the 内容 text format.
                result = 内容;
            }
            else
            {
                // Any other target type reports failure and sets the result to null.
                result = null;
                return false;
            }
            return true;
        }

        #endregion

        #region 辞書組み合わせクラス

        /// <summary>
        /// 使用者が作成したクラスに渡される辞書からのキーと値の組み合わせのデータ型<br/>
        /// 値の変更はできない
        /// </summary>
        [種類(ClassLoadMode.DevelopersOnly)]
        public class 辞書組み合わせ<Tk, Tv> : ILanderoClass
        {
            /// <summary>
            /// Both fields are set once in the constructor and exposed only through getters.
            /// </summary>
            Tk key;
            Tv value;

            /// <summary>辞書クラスからブリッジャーが内部生成</summary>
            public 辞書組み合わせ(Tk key, Tv value)
            {
                this.key = key;
                this.value = value;
            }

            /// <summary>キーの値</summary>
            [設定項目]
            public Tk キー
            {
                get { return this.key; }
            }

            /// <summary>内容の値</summary>
            [設定項目]
            public Tv 内容
            {
                get { return this.value; }
            }

            /// <summary>ブリッジャー用の変換メソッド</summary>
            public bool ToManagedValue(Type managedType, out object result)
            {
                if (WKTypes.ILanderoValue == managedType)
                {
                    result = this;
                }
                else if (managedType == null || managedType == WKTypes.String)
                {
                    // The key and value are joined with '=' by plain concatenation, without the
                    // newline escaping that 内容 applies.
                    result = キー + "=" + 内容;
                }
                else
                {
                    result = null;
                    return false;
                }
                return true;
            }
        }
        #endregion
    }

}
