/*
 * Generic base for Landero array values: subclasses supply the storage through GetItems, the
 * indexers and クローン, and every operation here reads or writes the list GetItems returns.
 * Script-facing positions are 1-based, and searches return 0 when nothing is found. Element
 * matching goes through the virtual CompareValue, so subclasses can change what counts as equal.
 * Swapping in place and filling write into that list, while slicing, copying swaps, searches and
 * delegate-driven mapping build new arrays. Static parsers turn comma-separated or braced text
 * into 文字列 values and nested 配列 rows.
 */
using App.Delegates;
using Resources;
using System;
using System.Collections.Generic;
using System.Text;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// Landeroの配列値。
    /// 型を指定して、結果的にC#でいう配列になる。
    /// </summary>
    public abstract class 配列形<T> : 配列形, IEnumerable<T>
    {
        [設定項目]
        public abstract 配列形<T> クローン
        {
            get;
        }

        [設定項目]
        public abstract T this[int index]
        {
            get;
            set;
        }

        [設定項目]
        public abstract T this[long index]
        {
            get;
            set;
        }

        /// <summary>
        /// Every operation below reads the elements through this list; 交換 and 埋める also write into
        /// it, so their changes reach the array only when it hands back its own storage.
        /// </summary>
        internal abstract IList<T> GetItems();

        /// <summary>
        /// Removes duplicates while keeping first-occurrence order: the dictionary maps each new
        /// value to the slot it will take in the result, and the second loop writes each key back
        /// to that slot. For [3, 1, 3, 2] the map becomes 3→0, 1→1, 2→2, giving [3, 1, 2]. Equality
        /// here is the dictionary's default comparer, not CompareValue.
        /// </summary>
        [自分から]
        [手順名("重複を", "消す")]
        public T[] 重複を消す()
        {
            IList<T> arr = GetItems();
            int len = arr.Count;
            Dictionary<T, int> list = new Dictionary<T, int>(len);

            int cnt = 0;
            for (int i = 0; i < len; i++)
            {
                T value = arr[i];
                if (!list.ContainsKey(value))
                {
                    list.Add(value, cnt++);
                }
            }

            T[] result = new T[list.Count];
            foreach (var item in list)
            {
                result[item.Value] = item.Key;
            }
            return result;
        }

        /// <summary>
        /// 開始 is a 1-based position and 長さ a count, where the omitted value -1 means to the end;
        /// both are clamped so the copy loop stays inside the list.
        /// </summary>
        [動詞("切り出す")]
        public T[] 切り出す(
                [自分序数詞("番", "から")] int 開始,
                [助詞("個")][省略(-1)] int 長さ)
        {
            IList<T> arr = GetItems();
            //配列の開始インデックスと長さの値を調整。
            開始--;
            if (開始 < 0)
            {
                開始 = 0;
            }
            else if (開始 > arr.Count)
            {
                // A start past the end gives an empty result.
                開始 = arr.Count;
            }

            if (長さ < 0)
            {
                //配列の最後まで取得する。
                長さ = arr.Count - 開始;
            }
            else if (長さ > (arr.Count - 開始))
            {
                //配列の最後まで取得する。
                長さ = arr.Count - 開始;
            }

            // With 5 elements, 開始 2 and 長さ 10 become index 1 and length 4, returning elements 2 to
            // 5; a 開始 of 0 or below is treated as the first element.
            T[] texts = new T[長さ];
            int j = 開始;
            for (int i = 0; i < 長さ; i++)
            {
                texts[i] = arr[j];
                j++;
            }
            return texts;
        }
        /// <summary>
        /// Returns a swapped copy and leaves this array unchanged; it and 番目交換したもの differ only in
        /// how the script phrases the two positions.
        /// </summary>
        [自分("から")]
        [動詞("交換")]
        public T[] 交換したもの([と] int 番号1, [を] int 番号2)
        {
            return 番目交換したもの(番号1, 番号2);

        }
        [自分("から")]
        [動詞("交換")]
        public T[] 番目交換したもの([序数詞("番", "と")] int 番号1, [序数詞("番", "を")] int 番号2)
        {
            // Copying into a fresh array first is what keeps the original untouched; SwapElements
            // then works only on the copy.
            IList<T> arr = GetItems();
            T[] values = new T[arr.Count];
            arr.CopyTo(values, 0);
            SwapElements(番号1, 番号2, values);
            return values;

        }
        /// <summary>
        /// Swaps in place, writing straight into the list from GetItems.
        /// </summary>
        [自分("から")]
        [動詞("交換")]
        public void 交換([と] int 番号1, [を] int 番号2)
        {
            番目交換(番号1, 番号2);
        }
        [自分("から")]
        [動詞("交換")]
        public void 番目交換([序数詞("番", "と")] int 番号1, [序数詞("番", "を")] int 番号2)
        {
            IList<T> arr = GetItems();
            SwapElements(番号1, 番号2, arr);
        }
        /// <summary>
        /// Positions are 1-based. A position below 1 raises a Landero error that reports the
        /// position as given, while a position past the end makes the call do nothing, so swapping
        /// 2 and 9 in a 3-element array leaves it as it was.
        /// </summary>
        private void SwapElements(int index1, int index2, IList<T> rols)
        {
            index1--;
            if (index1 < 0)
            {
                throw new LanderoException(PErrors.Number減未満, 64, index1 + 1, index1 + 1);
            }

            index2--;
            if (index2 < 0)
            {
                throw new LanderoException(PErrors.Number減未満, 64, index2 + 1, index2 + 1);
            }

            int max = rols.Count;
            if (max <= index1 || max <= index2)
            {
                return;
            }

            var tmp = rols[index1];
            rols[index1] = rols[index2];
            rols[index2] = tmp;
        }

        /// <summary>
        /// 指定した値の個数を取得する。
        /// </summary>
        [自分から]
        [名詞手順("個数")]
        public int の個数([既定] T キーワード)
        {
            // Counts matches by collecting every matching position through 探す, so string arrays
            // use the base class's text search and other element types use CompareValue.
            return 探す(キーワード).Length;
        }
        /// <summary>
        /// 指定した値の場所を一つ探す。
        /// </summary>
        [自分から]
        [動詞("ひとつ探す")]
        public int ひとつ探す([を] T 対象)
        {
            // Starting at position 1 searches the whole array from the front.
            return ひとつ探す(1, 対象);
        }
        /// <summary>
        /// 指定した値の場所を一つ後方から探す。
        /// </summary>
        [自分から]
        [補語("後方から")]
        [動詞("ひとつ探す")]
        public int 後方からひとつ探す([を] T 対象)
        {
            // -1 is the sentinel that the two-argument overload turns into the last position.
            return 後方からひとつ探す(-1, 対象);
        }
        /// <summary>
        /// 指定した位置から値の場所を一つ探す。
        /// </summary>
        [動詞("ひとつ探す")]
        public int ひとつ探す([自分序数詞("番", "から")] int 開始位置, [を] T 対象)
        {
            IList<T> arr = GetItems();
            // The bound is 個数 rather than arr.Count; a start below 1 is raised to 1, so 0 and
            // negative starts search from the front.
            int cnt = this.個数;
            // The result is a 1-based position, and 0 means not found; 開始位置 is 1-based too.
            for (int i = Math.Max(開始位置, 1) - 1; i < cnt; i++)
            {
                if (CompareValue(arr[i], 対象))
                {
                    //該当項目が見つかった場合
                    return i + 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// 指定した値の場所を一つ後方から探す。
        /// </summary>
        [補語("後方から")]
        [動詞("ひとつ探す")]
        public int 後方からひとつ探す([自分序数詞("番", "から")] int 開始位置, [を] T 対象)
        {
            IList<T> arr = GetItems();

            int cnt = this.個数;
            // -1 selects the last position; any other value is used as the 1-based position to
            // start from, walking toward the front. For [a, b, a] searching a from -1, the scan
            // starts at index 2 and returns 3.
            if (開始位置 == -1)
            {
                開始位置 = cnt;
            }

            for (int i = 開始位置 - 1; i > -1; i--)
            {
                if (CompareValue(arr[i], 対象))
                {
                    //該当項目が見つかった場合
                    return i + 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// 指定した値の場所を探す。
        /// </summary>

        [自分から]
        [動詞("探す", "検索")]
        public int[] 探す([を] T 対象)
        {
            // For string element types the search is handed to the base class's 探す with the text
            // of 対象, so CompareValue is not used in that case.
            if (typeof(T) == WKTypes.String)
            {
                return base.探す(対象.ToString());
            }
            // Otherwise every matching 1-based position is collected in order: searching 2 in [2,
            // 5, 2] gives [1, 3], and no match gives an empty array.
            var result = new List<int>();

            IList<T> arr = GetItems();

            int cnt = arr.Count;
            for (int i = 0; i < cnt; i++)
            {
                if (CompareValue(arr[i], 対象))
                {
                    //該当項目が見つかった場合
                    result.Add(i + 1);
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// 指定した値があるかどうかをチェックする。
        /// </summary>
        /// <param name="対象">チェックしたい値</param>
        /// <returns>指定した値があるかどうか。</returns>
        [自分へ]
        [動詞("存在")]
        public bool 存在([が] T 対象)
        {
            // Stops at the first match; an empty array gives false.
            IList<T> arr = GetItems();

            int len = 個数;
            for (int i = 0; i < len; i++)
            {
                if (CompareValue(arr[i], 対象))
                {
                    //該当項目が見つかった場合
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 指定したキーワードを含んだ文字列がある場合に真を返す。
        /// </summary>
        /// <param name="キーワード">含まれているかチェックする文字列。</param>
        /// <returns>真偽値。</returns>
        [自分("には")]
        [手順("含まれている")]
        public bool 含まれている([が] T キーワード)
        {
            // Same scan as 存在, but bounded by the list's own count instead of 個数.
            IList<T> arr = GetItems();
            int len = arr.Count;
            for (int i = 0; i < len; i++)
            {
                //該当項目が見つかった場合
                if (CompareValue(arr[i], キーワード))
                {
                    return true;
                }
            }
            return false;
        }
        [自分を]
        [動詞("埋める")]
        public void 埋める([で] T 値)
        {
            // Overwrites each of the first 個数 positions in place with the same value.
            IList<T> arr = GetItems();

            int len = 個数;
            for (int i = 0; i < len; i++)
            {
                arr[i] = 値;
            }
        }
        [自分("のすべての")]
        [動詞("処理")]
        public ILanderoValue[] 処理([助詞("について")] PLiteral 変数, [を] PDelegate 処理)
        {
            // Maps each element through the script delegate: one dictionary is reused, the loop
            // variable name is rebound to the current element before each call, and result i holds
            // the delegate's value for element i.
            IList<T> arr = GetItems();

            ILanderoValue[] result = new ILanderoValue[arr.Count];
            var values = new Dictionary<string, object>();
            for (int i = 0; i < arr.Count; i++)
            {
                values[変数] = arr[i];
                result[i] = 処理.Invoke<ILanderoValue>(values);
            }
            return result;
        }
        [自分("のすべての")]
        [動詞("選別")]
        public T[] 選別([を] PLiteral 変数, [助詞("ことで")] PDelegate 処理)
        {
            // Keeps, in order, each element for which the delegate returns true; the elements
            // themselves, not delegate results, go into the result.
            var result = new List<T>();

            var values = new Dictionary<string, object>();
            IList<T> arr = GetItems();

            for (int i = 0; i < arr.Count; i++)
            {
                values[変数] = arr[i];

                if (処理.Invoke<bool>(values))
                {
                    result.Add(arr[i]);
                }
            }
            return result.ToArray();
        }
        [自分("のすべての")]
        [動詞("集約")]
        public T[] 集約([助詞("について")] PLiteral 変数, [を] PDelegate 処理)
        {
            var result = new List<T>();

            IList<T> arr = GetItems();

            // An empty array returns an empty result before the delegate is ever invoked.
            if (arr.Count == 0)
            {
                return result.ToArray();
            }

            var values = new Dictionary<string, object>();
            var memo = this.GetPItem(1);
            for (int i = 0; i < arr.Count; i++)
            {
                values[変数] = arr[i];
                // Each delegate result is converted back to the element type with CastTo, so the
                // result has the same length and element type as this array.
                memo = 処理.Invoke<ILanderoValue>(values);
                result.Add(PConverter.CastTo<T>(memo));
            }
            return result.ToArray();
        }
        [自分("の")]
        [名詞手順("合計")]
        public 数値 合計()
        {
            // An empty array returns default(T) converted to a number; otherwise the sum starts
            // from the first element and adds each later one with Calc, so [1, 2, 3] goes 1, 3, 6.
            int count = 個数;
            if (count == 0)
            {
                return ValueConverter.ToNumber(default(T));
            }

            IList<T> arr = GetItems();

            数値 result = ValueConverter.ToNumber(arr[0], typeof(T));
            for (int i = 1; i < count; i++)
            {
                var val = ValueConverter.ToNumber(arr[i], typeof(T));
                result = result.Calc(OperatorTypes.Plus, val);
            }
            return result;
        }
        [自分("の")]
        [名詞手順("最大値")]
        public 数値 最大値()
        {
            int count = 個数;
            if (count == 0)
            {
                return ValueConverter.ToNumber(default(T));
            }

            IList<T> arr = GetItems();

            数値 result = ValueConverter.ToNumber(arr[0], typeof(T));
            // The loop starts at 0, so the first element is compared with itself once; a value
            // replaces result only when it compares strictly greater. For [4, 9, 2] the result
            // goes 4, 9 and stays 9.
            for (int i = 0; i < count; i++)
            {
                var val = ValueConverter.ToNumber(arr[i], typeof(T));
                if (result.Compare(val) < 0)
                {
                    result = val;
                }
            }
            return result;
        }
        [自分("の")]
        [名詞手順("最小値")]
        public 数値 最小値()
        {
            int count = 個数;
            if (count == 0)
            {
                return ValueConverter.ToNumber(default(T));
            }

            IList<T> arr = GetItems();

            数値 result = ValueConverter.ToNumber(arr[0], typeof(T));
            // Mirror of 最大値: a value replaces result only when result compares greater than it, so
            // [4, 9, 2] ends at 2. An empty array gives default(T) as a number.
            for (int i = 0; i < count; i++)
            {
                var val = ValueConverter.ToNumber(arr[i], typeof(T));
                if (result.Compare(val) > 0)
                {
                    result = val;
                }
            }
            return result;
        }

        [自分から]
        [動詞("選ぶ")]
        public T[] 選ぶ([を] T 対象)
        {
            // Returns the matching elements rather than their positions; since CompareValue may be
            // overridden, these can differ from 対象 itself.
            var result = new List<T>();

            IList<T> arr = GetItems();

            for (int i = 0; i < arr.Count; i++)
            {
                if (CompareValue(arr[i], 対象))
                {
                    result.Add(arr[i]);
                }
            }
            return result.ToArray();

        }
        /// <summary>
        /// 指定したキーワードとして一致する要素を取り出す。
        /// </summary>
        /// <param name="キーワード">取得したい文字列</param>
        /// <returns>一致した要素</returns>
        [自分から]
        [動詞("取り出す")]
        public T[] 取り出す([を] string キーワード)
        {
            // All three text lookups share FindByText and differ only in the flags: this one
            // passes 完全一致 false with case-sensitive comparison, 完全一致で取り出す passes true, and
            // 大小区別しないで取り出す passes false with case ignored.
            return FindByText(キーワード, false, StringComparison.CurrentCulture);
        }
        /// <summary>
        /// 指定したキーワードで完全一致した要素を取り出す。
        /// </summary>
        [自分から]
        [手順名("完全一致で", "取り出す")]
        public T[] 完全一致で取り出す([を] string キーワード)
        {
            return FindByText(キーワード, true, StringComparison.CurrentCulture);
        }
        /// <summary>
        /// 大文字、小文字を区別せずにキーワードに一致する要素を取り出す。
        /// </summary>

        [自分から]
        [手順名("大小区別しないで", "取り出す")]
        public T[] 大小区別しないで取り出す([を] string キーワード)
        {
            return FindByText(キーワード, false, StringComparison.CurrentCultureIgnoreCase);
        }

        private T[] FindByText(string キーワード, bool 完全一致, StringComparison cmpType)
        {
            int cnt = 個数;
            var result = new List<T>();
            IList<T> arr = GetItems();
            for (int i = 0; i < cnt; i++)
            {
                // The match is tested against the Landero value of the item at 1-based position i
                // + 1. The result, however, holds the raw element arr[i].
                var item = this.GetPItem(i + 1);
                if (CompareValue(item, キーワード, 完全一致, cmpType))
                {
                    result.Add(arr[i]);
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// 配列の先頭の値を取得する。
        /// </summary>
        /// <returns>配列の値</returns>
        [設定項目]
        public T 先頭
        {
            get
            {
                // Both 先頭 and 末尾 throw a Landero error on an empty array instead of returning
                // default(T).
                IList<T> arr = GetItems();
                if (arr.Count > 0)
                {
                    return arr[0];
                }
                throw new LanderoException(StringTable.LoadString1108());
            }
        }

        /// <summary>
        /// 配列の末尾の値を取得する。
        /// </summary>
        /// <returns>配列の値</returns>
        [設定項目]
        public T 末尾
        {
            get
            {
                IList<T> arr = GetItems();
                if (arr.Count > 0)
                {
                    return arr[arr.Count - 1];
                }
                throw new LanderoException(StringTable.LoadString1108());
            }
        }
        /// <summary>
        /// 要素を直接取得するインデックス指定
        /// </summary>
        /// <example>
        /// 変数(0番)(の個数)
        /// </example>
        [設定項目]
        public virtual T this[番目 ordinal]
        {
            get
            {

                // A position of 0 or below raises an out-of-range error, but a position past the
                // end returns default(T) without an error, so reading position 5 of a 3-element
                // array gives default(T).
                int index = ordinal.Index;
                if (1 > index)
                {
                    throw new LanderoException(PErrors.n範囲外の数値, StringTable.GetString77(), index);
                }

                if (index > this.個数)
                {
                    return default(T);
                }

                IList<T> arr = GetItems();
                return arr[index - 1];
            }
        }
        /// <summary>
        /// 要素を直接取得するインデックス指定
        /// </summary>
        /// <example>
        /// 変数(0番)(の個数)
        /// </example>
        [設定項目]
        public virtual T[] this[列目 ordinal]
        {
            get
            {
                // Reads one column from an array of rows: for each row that is itself a 配列形<T>,
                // the result takes that row's element at ordinal.Index. Rows that are not 配列形<T>,
                // or are shorter than the index, leave default(T) in their slot, so rows {a, b}
                // and {c} with column 2 give [b, default].
                int count = 個数;
                T[] results = new T[count];
                for (int i = 1; i < count + 1; i++)
                {
                    var item = this.GetPItem(i);
                    if (item is 配列形<T>)
                    {
                        var arr = (item as 配列形<T>);
                        int index = ordinal.Index;
                        if (index > arr.個数)
                        {
                            results[i - 1] = default(T);
                        }
                        else
                        {
                            IList<T> values = arr.GetItems();
                            results[i - 1] = values[index - 1];
                        }
                    }
                }
                return results;


            }
        }
        /// <summary>
        /// 要素を直接取得するインデックス指定
        /// </summary>
        /// <example>
        /// 変数(0番)(の個数)
        /// </example>
        [設定項目]
        public T[] this[範囲型 range]
        {
            get
            {
                // The range is 1-based and inclusive, and the result always has end − start + 1
                // slots; positions past the list stay default(T). With 3 elements, range 2 to 5
                // gives [x2, x3, default, default].
                int start = range.開始値;
                int end = range.終了値;

                T[] result = new T[end - start + 1];
                IList<T> arr = GetItems();
                for (int i = start - 1; i < end; i++)
                {
                    if (i >= arr.Count)
                    {
                        break;
                    }
                    result[i - start + 1] = arr[i];

                }
                return result;
            }
        }

        IEnumerator<T> GetEnumerator2()
        {
            // Enumeration runs directly over the GetItems list, in list order.
            IList<T> arr = GetItems();
            return arr.GetEnumerator();
        }
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator2();
        }

        /// <summary>
        /// Default hook that accepts every value unchanged; subclasses may override it.
        /// </summary>
        protected virtual bool CastValue(ref T t)
        {
            return true;
        }

        protected virtual bool CompareValue(T valueA, T valueB)
        {
            // Null matches only null. Two Landero values are compared with ComparePValue, and
            // anything else falls back to Equals.
            if ((object)valueA == null)
            {
                return ((object)valueB == null);
            }
            else if (valueA is ILanderoValue && valueB is ILanderoValue)
            {
                return ComparePValue(valueA as ILanderoValue, valueB as ILanderoValue);
            }
            return valueA.Equals(valueB);
        }


        /// <summary>
        /// Parses text into values. Text starting with '{' is read as braced, possibly nested
        /// lists. Otherwise the first line is split at commas; if a line break follows, that line
        /// and each later one become separate 配列 rows, so "a,b" then "c" on the next line yields
        /// rows [a, b] and [c], while a single line "a,b" adds the two strings directly. Empty
        /// input adds nothing.
        /// </summary>
        internal static void ParseLines(TextCursor h, List<ILanderoValue> values)
        {
            if (h.IsAtEnd)
            {
                return;
            }

            if (h.CurrentChar == '{')
            {
                ParseBracedItems(h, values);
                return;
            }
            var tmp = new List<ILanderoValue>();
            ParseItems(h, tmp);

            if (!h.IsAtEnd)
            {

                if (h.IsLineBreak)
                {
                    List<ILanderoValue> rol = new List<ILanderoValue>();
                    rol.Add(new 配列(tmp));
                    while (!h.IsAtEnd && h.IsLineBreak)
                    {

                        // When the cursor cannot advance, row collection stops with the rows read
                        // so far.
                        if (!h.AdvanceLine())
                        {
                            break;
                        }

                        tmp = new List<ILanderoValue>();
                        ParseItems(h, tmp);

                        rol.Add(new 配列(tmp));
                    }
                    values.AddRange(rol);
                    return;
                }
            }

            values.AddRange(tmp);
            return;
        }

        /// <summary>
        /// Reads the comma-separated fields of one line as 文字列 values and leaves the cursor on the
        /// line break or at the end. Leading spaces are skipped; an unquoted field ends at a comma
        /// or line break and keeps any trailing spaces.
        /// </summary>
        private static void ParseItems(TextCursor h, List<ILanderoValue> values)
        {
            while (!h.IsAtEnd)
            {
                while (h.IsAtEnd == false && (Char.IsWhiteSpace(h.CurrentChar) && h.IsLineBreak == false))
                {
                    h.AdvanceLine();
                }
                //次の文字まで空白だった場合の処理
                if (h.IsAtEnd)
                {
                    break;
                }

                bool isEscape = false;
                // A double quote opens a quoted field, in which commas and line breaks are kept as
                // text and a doubled quote stands for one quote character: "a""b",c gives a"b and
                // c. A quote that is the last character raises a Landero error.
                if (h.CurrentChar == '"')
                {
                    isEscape = true;
                    h.AdvanceLine();
                }

                if (h.IsAtEnd)
                {
                    throw new LanderoException(StringTable.LoadString1109());
                }

                var sb = new StringBuilder();
                char c;
                while (!h.IsAtEnd)
                {
                    c = h.CurrentChar;
                    // One quote followed by anything but another quote closes the field.
                    if (isEscape && c == '\"')
                    {
                        h.AdvanceLine();
                        //次が閉じる場合
                        if (h.IsAtEnd || h.CurrentChar != '\"')
                        {
                            break;
                        }
                        sb.Append(c);
                        h.AdvanceLine();
                    }
                    else
                    {

                        if (isEscape == false && c == ',')
                        {
                            break;
                        }

                        // In a quoted field a line break is kept as a newline and reading goes on;
                        // in an unquoted one it ends the field.
                        if (h.IsLineBreak)
                        {
                            if (isEscape)
                            {
                                sb.AppendLine();
                                h.AdvanceLine();
                                continue;
                            }
                            break;
                        }

                        sb.Append(c);

                        h.AdvanceLine();
                    }
                }

                ILanderoValue value = new 文字列(sb.ToString());
                values.Add(value);

                // 終わっている場合
                if (h.IsAtEnd || h.IsLineBreak)
                {
                    break;
                }
                if (h.CurrentChar == ',')
                {
                    h.AdvanceLine();
                }
            }
        }

        /// <summary>
        /// Reads one braced level after its opening '{'. Unlike the line parser, all whitespace,
        /// line breaks included, is skipped before each item, and a nested '{' is read recursively
        /// into a 配列, so {a,{b,c}} gives [a, 配列[b, c]].
        /// </summary>
        private static void ParseBracedItems(TextCursor h, List<ILanderoValue> values)
        {
            //カッコ{を飛ばす。
            h.AdvanceLine();


            while (!h.IsAtEnd)
            {
                while (h.IsAtEnd == false && Char.IsWhiteSpace(h.CurrentChar))
                {
                    h.AdvanceLine();
                }
                //次の文字まで空白またはEOS。
                if (h.IsAtEnd)
                {
                    break;
                }

                ILanderoValue value = null;
                bool isEscape = false;
                char c = h.CurrentChar;
                if (c == '"')
                {
                    isEscape = true;
                    h.AdvanceLine();
                }
                else if (c == '{')
                {
                    var items = new List<ILanderoValue>();
                    ParseBracedItems(h, items);
                    value = new 配列(items);
                }
                if (h.IsAtEnd)
                {
                    throw new LanderoException(StringTable.LoadString1109());
                }

                if (value == null)
                {
                    var sb = new StringBuilder();
                    while (!h.IsAtEnd)
                    {
                        c = h.CurrentChar;
                        if (isEscape && c == '\"')
                        {
                            h.AdvanceLine();
                            //次が「\"」だった場合は。
                            if (h.IsAtEnd || h.CurrentChar != '\"')
                            {
                                break;
                            }
                            sb.Append(c);
                            h.AdvanceLine();
                        }
                        else
                        {
                            // An unquoted item ends at a comma or a closing brace, and line breaks
                            // inside it are kept as newlines.
                            if (isEscape == false && (c == ',' || c == '}'))
                            {
                                break;
                            }

                            if (h.IsLineBreak)
                            {
                                sb.AppendLine();
                            }
                            else
                            {

                                sb.Append(c);
                            }

                            h.AdvanceLine();
                        }
                    }

                    value = new 文字列(sb.ToString());
                }

                values.Add(value);

                if (h.IsAtEnd)
                {
                    break;
                }

                // A comma moves on to the next item, while a closing brace is consumed and ends
                // this level, returning control to the enclosing level or the caller.
                c = h.CurrentChar;
                if (c == ',')
                {
                    h.AdvanceLine();
                }
                else if (c == '}')
                {
                    h.AdvanceLine();
                    break;
                }
            }
        }


        /// <summary>
        /// Bridges to Landero values through the int indexer with the same index; callers in this
        /// file pass 1-based positions.
        /// </summary>
        public override ILanderoValue GetPItem(int index1)
        {
            return PConverter.ToLanderoValue(this[index1]);
        }
        public override void SetPItem(int index1, ILanderoValue value)
        {
            // The value is converted to T with PConverter before being stored through the int
            // indexer.
            this[index1] = (T)PConverter.ConvertTo(value, typeof(T));
        }
    }
}
