/*
 * Implements a growable array for the Landero runtime on top of a .NET List<T>, with 1-based
 * positions for scripts. The generic class keeps the elements in rawList and routes every write
 * through CastValue and SetPItem. The non-generic subclass fixes T to ILanderoValue and sends
 * casts to CastPValue. Reads past the end give default or null, and writes past the end pad the
 * gap. The methods whose names end in したもの work on a copy and leave this array unchanged. Text
 * assigned to 内容 is split by ParseContent, ParseRow and ParseBlock into 文字列 values, nested arrays
 * or rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Runtime.CompilerServices;
using Landero.TypeModel;
using Landero.Debugger;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 値の配列を表すクラスです。
    /// </summary>
    [種類(ClassLoadMode.Standard, DocUrl = "/primitive/array.htm")]
    [対応型(typeof(List<object>))]
    [変換型(typeof(ArrayList))]
    public class 可変長配列 : 可変長配列<ILanderoValue>
    {
        #region コンストラクタ

        /// <summary>
        /// <see cref="可変長配列"/> クラスのインスタンスを初期化します。
        /// </summary>
        public 可変長配列()
        {
        }

        /// <summary>
        /// Chains through the parameterless constructors, so rawList already holds an empty list
        /// when 内容 is assigned. In this class that setter parses the text directly into rawList.
        /// </summary>
        internal 可変長配列(string value) : this()
        {
            this.内容 = value;
        }
        /// <summary>
        /// <see cref="可変長配列"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="value">整数の配列を初期値として設定します。</param>
        public 可変長配列(params int[] value) : this()
        {
            // The ints are wrapped as Landero values and stored one by one through SetPItem,
            // starting at position 1.
            this.SetList(value);
        }
        /// <summary>
        /// <see cref="可変長配列"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="value">小数の配列を初期値として設定します。</param>
        public 可変長配列(params float[] value) : this()
        {
            this.SetList(value);
        }

        /// <summary>
        /// <see cref="可変長配列"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="value">P式の値の配列を初期値として設定します。</param>
        public 可変長配列(object[] value) : base(value)
        {
        }
        #endregion
        /// <summary>
        /// Wraps the given list without copying it, so the caller and this array share storage.
        /// ParseContent relies on this to turn each parsed row or block into a nested array.
        /// </summary>
        internal 可変長配列(List<ILanderoValue> list) : base(list)
        {
        }
        /// <summary>
        /// 指定した位置にある項目を、<see cref="ILanderoValue"/> 型の値として返します。
        /// </summary>
        /// <param name="index1o">1 からはじまるインデックスです。</param>
        public override ILanderoValue GetPItem(int index1o)
        {
            // Goes through the int indexer, so a position past the end returns null instead of
            // throwing, and a position below 1 throws.
            return this[index1o];
        }
        /// <summary>
        /// 指定した位置の項目に <see cref="ILanderoValue"/> 型の値を設定します。
        /// </summary>
        /// <param name="index1o">1 からはじまるインデックスです。</param>
        /// <param name="value">設定する値です。</param>
        public override void SetPItem(int index1o, ILanderoValue value)
        {
            this[index1o] = value;
        }
        /// <summary>
        /// 指定した値のキャストを行います。
        /// </summary>
        /// <param name="value">キャストする値です。</param>
        /// <returns>キャスト後の値を返します。</returns>
        protected override bool CastValue(ref ILanderoValue value)
        {
            // Add, insert and set paths call CastValue, so in this class each incoming element is
            // checked or converted by CastPValue. The generic base accepts any value unchanged.
            return CastPValue(ref value);
        }
        /// <summary>
        /// 反復処理に用いる列挙子を取得します。
        /// </summary>
        [除外]
        public override IEnumerator<ILanderoValue> GetEnumerator()
        {
            // The enumerator is the List<T> one, so it throws if the array is changed during
            // iteration.
            return ((List<ILanderoValue>)rawList).GetEnumerator();
        }

        /// <summary>
        /// 配列の内容を区切り文字列で取得または設定します。
        /// <para>設定は、コロンで区切りカンマでJSON形式を解析します。</para>
        /// </summary>
        [設定項目]
        public override string 内容
        {
            get
            {
                return base.内容;
            }
            set
            {
                // Scanning starts at position 0 of the assigned text.
                StringScanner scanner = new StringScanner(value, 0);
                // Clearing first makes the assignment replace the contents instead of appending to
                // them. The parsed values go straight into rawList, so they skip SetList and
                // CastPValue, unlike in the generic setter.
                rawList.Clear();
                ParseContent(scanner, rawList);
            }
        }

        /// <summary>
        /// 指定した 1 からはじまる位置の値を取得します。
        /// </summary>
        [設定項目]
        public override ILanderoValue this[番目 ordinal]
        {
            get
            {
                int index = ordinal.Index;
                // Only positions below 1 are errors. A position past the end yields null below and
                // never pads the array.
                if (index < 1)
                {
                    throw new LanderoException(PErrors.配列添字範囲エラー, "配列の添字", index);
                }
                if (index > this.個数)
                {
                    return null;
                }

                return this.GetPItem(index);
            }
        }
        /// <summary>
        /// 指定した要素番目の項目を取得します。
        /// </summary>
        [設定項目]
        public override ILanderoValue[] this[列目 ordinal]
        {
            get
            {
                // Extracts column l from the rows. For each element that is itself a 配列, its l-th
                // item goes into the slot at the same position. A non-array element leaves its
                // slot null. For example, [[1,2],[3],5] with l = 2 gives [2, null, null]. The
                // result always has 個数 slots.
                int l = ordinal.Index;
                ILanderoValue[] a = new ILanderoValue[this.個数];
                for (int i = 1; i < this.個数 + 1; i++)
                {
                    ILanderoValue? h = GetPItem(i);
                    if (h is 配列 arr)
                    {
                        if (l > arr.個数)
                        {
                            a[i - 1] = null;
                            continue;
                        }

                        a[i - 1] = arr.GetPItem(l);
                    }
                }
                return a;

            }
        }

        internal static 配列 CreateArray(PTypeArray type)
        {
            // If the array type has no element type, the result is an untyped 可変長配列.
            if (type.ElementPType == null)
            {
                return new 可変長配列();
            }
            
            // An abstract managed type cannot be created by Activator, so it is swapped for the
            // type that GetFlexType returns.
            if (type.ManagedType.IsAbstract)
            {
                type = type.GetFlexType();
            }

            return (配列)Activator.CreateInstance(type.ManagedType);
        }
    }

    /// <summary>
    /// .NETのジェネリック型 <see cref="可変長配列"/> のラッパークラスです。
    /// </summary>
    /// <typeparam name="T">格納する値の型です。</typeparam>
    [種類(ClassLoadMode.Standard, DocUrl = "/primitive/array.htm")]
    public class 可変長配列<T> : 配列<T>, IEnumerable
    {
        #region フィールド値とコンストラクタ系
        /// <summary>
        /// この配列の内部値
        /// </summary>
        protected List<T> rawList;

        /// <summary>
        /// <see cref="可変長配列{T}"/> クラスのインスタンスを初期化します。
        /// </summary>
        public 可変長配列() : this(new List<T>())
        {
        }
        internal 可変長配列(List<T> list)
        {
            this.rawList = list;
        }

        /// <summary>
        /// <see cref="可変長配列{T}"/> クラスのインスタンスを初期化します。
        /// </summary>
        public 可変長配列(T[] values) : this()
        {
            // Each value is converted and stored in order through SetPItem, so it passes the same
            // element cast as any other write.
            this.SetList(values);
        }
        internal 可変長配列(string value) : this()
        {
            // Here the 内容 setter parses into a temporary list and then calls SetList, so the
            // parsed values do go through CastPValue and conversion to T.
            this.内容 = value;
        }

        /// <summary>
        /// <see cref="可変長配列{T}"/> クラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="value"></param>
        public 可変長配列(object[] value) : this()
        {
            this.SetList(value);
        }
        #endregion

        #region 重複を消すから小さい順に並べ替える
        /// <summary>
        /// 配列から重複を除きます。
        /// </summary>
        [手順名("重複を","消す")]
        [自分から]
        public T[] 重複を消す()
        {
            // The dictionary maps each distinct element to the order in which it was first seen.
            // The array is then filled by that order, so first occurrences keep their original
            // order. For example, [3,1,3,2] gives {3:0, 1:1, 2:2}, which becomes [3,1,2]. rawList
            // itself is not changed. Dictionary rejects null keys, so a null element makes this
            // throw.
            int capacity = rawList.Count;
            Dictionary<T, int> hash = new Dictionary<T, int>(capacity);
            int count = 0;
            for (int i = 0; i < capacity; i++)
            {
                T key = rawList[i];
                if (!hash.ContainsKey(key))
                {
                    hash.Add(key, count++);
                }
            }

            T[] array = new T[hash.Count];
            foreach (KeyValuePair<T, int> pair in hash)
            {
                array[pair.Value] = pair.Key;
            }
            return array;
        }

        /// <summary>
        /// 配列を適当に並べ替えます。
        /// </summary>
        [並べ替える動詞]
        [自分を]
        [補語("適当に")]
        public override void 適当に並べ替える()
        {
            // The order comes entirely from PComparer<T>, and the list is sorted in place.
            rawList.Sort(new PComparer<T>());
        }

        /// <summary>
        /// 配列を小さい順に並べ替えます。
        /// </summary>
        [補語("小さい順に")]
        [並べ替える動詞]
        [自分を]
        public override void 小さい順に並べ替える()
        {
            // For string and ILanderoValue element types, the items are sorted as numbers: they
            // go through ToArray<double>, Array.Sort and SetList. Items that do not convert to
            // double fail here, and the list is rewritten as converted values, not the original
            // objects.
            if (typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue)
            {
                // uwp でなぜかで文字列同士の Sort ができないので、回避する。
                double[] array = this.ToArray<double>();
                Array.Sort(array);
                this.SetList(array);
                return;
            }
            // List.Sort with the default comparer throws InvalidOperationException when T has no
            // IComparable implementation.
            rawList.Sort();
        }

        /// <summary>
        /// 配列を大きい順に並べ替えます。
        /// </summary>
        [並べ替える動詞]
        [補語("大きい順に")]
        [自分を]
        public override void 大きい順に並べ替える()
        {
            // This is the same numeric path as 小さい順に並べ替える, except that the comparison comes from
            // Compare<double>.Comparer instead of the default order. The list ends up holding the
            // converted doubles.
            if (typeof(T) == WKTypes.String || typeof(T) == WKTypes.ILanderoValue)
            {
                // uwp でなぜかで文字列同士の Sort ができないので、回避する。
                double[] array = this.ToArray<double>();
                Array.Sort(array, Compare<double>.Comparer);
                this.SetList(array);
                return;
            }
            // Other element types are sorted in place with Compare<T>.Comparer, without any
            // numeric conversion.
            rawList.Sort(Compare<T>.Comparer);
        }

        /// <summary>
        /// 配列を昇順に並べ替えます。
        /// </summary>
        [補語("昇順に")]
        [並べ替える動詞]
        [自分を]
        public override void 昇順に並べ替える()
        {
            // Sorts the raw elements with the default comparer, with no numeric conversion. For
            // string elements this is a text order, so "10" sorts before "9".
            this.rawList.Sort();
        }

        /// <summary>
        /// 配列を降順に並べ替えます。
        /// </summary>
        [補語("降順に")]
        [自分を]
        [並べ替える動詞]
        public override void 降順に並べ替える()
        {
            this.rawList.Sort(Compare<T>.Comparer);
        }

        /// <summary>
        /// 配列を逆に並べ替えます。
        /// </summary>
        [補語("逆に")]
        [並べ替える動詞]
        [自分を]
        public void 逆に並べ替える()
        {
            // Reverses the current order in place. No comparison is made.
            this.rawList.Reverse();
        }

        /// <summary>
        /// 指定した比較手順を使用して配列を並べ替えます。
        /// </summary>
        /// <param name="比較手順">
        /// 順序を決定する2つの値を比較するための指示を含むデリゲートです。
        /// 結果は、次の値となるように指定します。
        /// 
        /// * 手順Aが手順Bより小さいと比較したときはマイナスの数
        /// * 手順Aが手順Bと同じと比較したときは0
        /// * 手順Bが手順Aより大きいと比較したときは正の数
        /// </param>
        [並べ替える動詞]
        [自分を]
        public override void 並べ替える([で] PDelegate 比較手順, IScope scope)
        {
            // The script delegate and its scope are wrapped as an IComparer<T>. Because U equals
            // T, __sort takes its branch that sorts rawList in place.
            __sort(new RdrCustomComparer<T>(比較手順, scope));
        }
        #endregion

        #region 追加から一括挿入
        /// <summary>
        /// 値を配列の末尾に追加します。
        /// </summary>
        /// <param name="値">末尾に追加する値です。</param>
        [動詞("追加", "加える")]
        [自分へ]
        public void 追加([を] T 値)
        {
            // Shares the helper with 追加したもの, so both apply the element cast and throw on a
            // rejected value.
            追加(rawList, 値);
        }

        /// <summary>
        /// 値を配列の末尾に追加したものを取得します。
        /// </summary>
        /// <param name="値">末尾に追加する値です。</param>
        [動詞("追加したもの", "加えたもの")]
        [自分へ]
        public List<T> 追加したもの([を] T 値)
        {
            // Works on a copy, so this array is unchanged. The result is a plain List<T>, not a
            // 可変長配列.
            List<T> ret = new List<T>(this.rawList);
            追加(ret, 値);
            return ret;
        }
        void 追加(List<T> list, T value)
        {
            // CastValue may replace value with its converted form before it is added. A false
            // return rejects the value.
            if (!CastValue(ref value))
            {
                throw new LanderoException("配列の要素型と違う型の値は、追加できません。");
            }
            list.Add(value);
        }

        /// <summary>
        /// 配列を指定した値を一括で末尾に追加します。
        /// </summary>
        /// <param name="一覧">追加する値所得の配列です。</param>
        [動詞("一括追加")]
        [自分へ]
        public void 一括追加([を] T[] 一覧)
        {
            一括追加(this.rawList, 一覧);
        }

        /// <summary>
        /// 配列に指定した値を一括で末尾に追加したものを取得します。
        /// </summary>
        /// <param name="一覧">追加する値所得の配列です。</param>
        [動詞("一括追加したもの")]
        [自分へ]
        public List<T> 一括追加したもの([を] T[] 一覧)
        {
            List<T> ret = new List<T>(this.rawList);
            一括追加(ret, 一覧);
            return ret;
        }

        void 一括追加(List<T> list, T[] values)
        {
            int length = values.Length;
            for (int i = 0; i < length; i++)
            {
                // values[i] is passed by ref, so the caller's array is rewritten with the cast
                // values. Every item is checked before AddRange, so a rejected item leaves the
                // list unchanged.
                if (!CastValue(ref values[i]))
                {
                    throw new LanderoException("配列の要素型と違う型の値は、追加できません。");
                }
            }
            list.AddRange(values);
        }

        /// <summary>
        /// 配列の指定した位置に値を挿入します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="値">挿入する値です。</param>
        [動詞("挿入")]
        public void へ挿入([へ]int 番号, [を]T 値)
        {
            // 番号 is 1-based. Positions beyond the end append without padding.
            InsertItem(this, 値, 番号);
        }

        /// <summary>
        /// 配列の指定した位置に値を挿入します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="値">挿入する値です。</param>
        [動詞("挿入")]
        public void 番目へ挿入([自分序数詞("番","へ")]int 番号, [を]T 値)
        {
            InsertItem(this, 値, 番号);
        }

        /// <summary>
        /// 配列の指定した位置に値を挿入したものを取得します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="値">挿入する値です。</param>
        [動詞("挿入したもの")]
        public 可変長配列<T> へ挿入したもの([へ]int 番号, [を]T 値)
        {
            // The copy is a plain 可変長配列<T>, so the original is unchanged. Its own CastValue
            // accepts anything, but InsertItem still casts with this array's CastValue.
            可変長配列<T> ret = new 可変長配列<T>(new List<T>(this.rawList));
            InsertItem(ret, 値, 番号);
            return ret;
        }

        /// <summary>
        /// 配列の指定した位置に値を挿入したものを取得します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="値">挿入する値です。</param>
        [動詞("挿入したもの")]
        public 可変長配列<T> 番目へ挿入したもの([自分序数詞("番","へ")]int 番号, [を]T 値)
        {
            可変長配列<T> ret = new 可変長配列<T>(new List<T>(this.rawList));
            InsertItem(ret, 値, 番号);
            return ret;
        }
        void InsertItem(可変長配列<T> list, T value, int index1o)
        {
            // Converts the 1-based position to a 0-based index. Anything below 1 is rejected.
            int index = index1o - 1;
            if (index < 0)
            {
                throw new LanderoException(PErrors.配列添字範囲エラー, "挿入位置", index1o);
            }

            // The result of the cast is not checked here, unlike in 追加.
            CastValue(ref value);
            int count = list.個数;
            // When the index equals the count, List.Insert adds at the end. When it is larger, the
            // value is appended through 追加, which casts again. For example, with 3 items, 番号 4
            // inserts at index 3 and 番号 10 appends. Neither case pads the list.
            if (index >= count + 1)
            {
                list.追加(value);
                return;
            }
            list.rawList.Insert(index, value);
        }

        /// <summary>
        /// 値の配列を指定した位置に挿入したものを取得します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="一覧">挿入する値の配列です。</param>
        [動詞("一括挿入")]
        public List<T> 番目へ一括挿入([自分序数詞("番","へ")]int 番号, [を]T[] 一覧)
        {
            
            // Works on a copy and returns it, so this array is not changed.
            List<T> ret = new List<T>(this.rawList);
            InsertItems(ret, 一覧, 番号);
            return ret;
        }

        /// <summary>
        /// 値の配列を指定した位置に挿入したものを取得します。
        /// </summary>
        /// <param name="番号">配列の番目を表す1からはじまる位置を指定します。</param>
        /// <param name="一覧">挿入する値の配列です。</param>
        [動詞("一括挿入したもの")]
        public List<T> 番目へ一括挿入したもの([自分序数詞("番","へ")]int 番号, [を]T[] 一覧)
        {
            List<T> ret = new List<T>(this.rawList);
            InsertItems(ret, 一覧, 番号);
            return ret;
        }
        void InsertItems(List<T> list, T[] values, int index1o)
        {
            int index = index1o - 1;
            if (index < 0)
            {
                throw new LanderoException(PErrors.配列添字範囲エラー, "挿入位置", index1o);
            }
            // The position is checked before values, so a bad position is reported even when
            // values is null.
            if (values == null)
            {
                throw new LanderoException("配列に一括挿入する配列を指定してください。");
            }
            int count = values.Length;
            for (int i = 0; i < count; i++)
            {
                // Casts in place in the caller's array, and the results are ignored.
                CastValue(ref values[i]);
            }

            // Uses the same append rule as InsertItem. For example, with 2 items, 番号 3 gives index
            // 2, and InsertRange at the count appends.
            if (index >= list.Count + 1)
            {
                list.AddRange(values);
                return;
            }
            list.InsertRange(index, values);
        }
        #endregion

        #region 消したものから消す

        /// <summary>
        /// 配列の時自分の番目を消したものを取得します。
        /// </summary>
        [動詞("削除したもの", "消したもの")]
        public 可変長配列<T> 自分の番目を消したもの([自分序数詞("番","を")]int 番号)
        {
            return 消したもの(番号);
        }

        /// <summary>
        /// 配列の番目を消したものを取得します。
        /// </summary>
        [動詞("削除したもの", "消したもの")]
        [自分から]
        public 可変長配列<T> 番目を消したもの([序数詞("番","を")]int 番号)
        {
            return 消したもの(番号);
        }

        /// <summary>
        /// 配列の指定した番目の値を取得します。
        /// </summary>
        [自分から]
        [動詞("削除したもの", "消したもの")]
        public 可変長配列<T> 消したもの([を]int 番号)
        {
            // Converts to a 0-based index before the range check. The error adds 1 back so that it
            // reports the position the caller gave.
            番号 -= 1;
            if (番号 < 0 || rawList.Count <= 番号)
            {
                throw new LanderoException(PErrors.配列添字範囲エラー, "指定した要素", 番号 + 1);
            }

            // Removes from a copy. For example, 番号 1 on [a,b] gives a new array [b], and this
            // array keeps both items.
            List<T> list2 = new List<T>(this.rawList);
            list2.RemoveAt(番号);
            return new 可変長配列<T>(list2);
        }

        /// <summary>
        /// 配列の番目を消します。
        /// </summary>
        [動詞("削除", "消す")]
        public void 自分の番目を消す([自分序数詞("番","を")]int 番号)
        {
            消す(番号);
        }

        /// <summary>
        /// 配列の番目を消します。
        /// </summary>
        [自分から]
        [動詞("削除", "消す")]
        public void 番目を消す([序数詞("番","を")]int 番号)
        {
            消す(番号);
        }

        /// <summary>
        /// 配列の指定した番目の値を消します。
        /// </summary>
        [動詞("削除", "消す")]
        [自分から]
        public void 消す([を]int 番号)
        {
            // Checks the 1-based position first and then decrements. Unlike reads, a position past
            // the end throws here.
            if (番号 < 1 || rawList.Count < 番号)
            {
                throw new LanderoException(PErrors.配列添字範囲エラー, "指定した要素", 番号);
            }
            番号--;

            rawList.RemoveAt(番号);
        }

        /// <summary>
        /// 配列をクリアし、すべての要素を消します。
        /// </summary>
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            rawList.Clear();
        }

        /// <summary>
        /// 配列をテーブルに変換します。
        /// </summary>
        [自分を]
        [動詞("テーブル化", "表配列化")]
        public 表配列 テーブル化()
        {
            // Each element becomes one row of the table, in the original order.
            List<可変長配列> ret = new List<可変長配列>(rawList.Count);
            foreach (T item in this.rawList)
            {
                // This assumes every element is an ILanderoValue. The cast throws for other T.
                // Nested arrays become rows as clones, and any other value becomes a one-item row.
                ILanderoValue pv = (ILanderoValue)(object)item;
                if (pv is 可変長配列 arr)
                {
                    ret.Add((可変長配列)arr.クローン);
                }
                else
                {
                    可変長配列 r = new 可変長配列();
                    r.追加(pv);
                    ret.Add(r);
                }
            }
            // The collected rows are passed to the 表配列 constructor as they are.
            return new 表配列(ret);
        }
        #endregion


        /// <summary>
        /// 配列の先頭の値を取得します。
        /// </summary>
        [設定項目]
        public T 先頭 { get { if (rawList.Count > 0) return rawList[0]; throw new LanderoException("この配列には、要素が一つもありません。"); } }

        /// <summary>
        /// 配列の末尾の値を取得します。
        /// </summary>
        [設定項目]
        public T 末尾 { get { if (rawList.Count > 0) return rawList[rawList.Count - 1]; throw new LanderoException("この配列には、要素が一つもありません。"); } }

        /// <summary>
        /// 配列の内容を区切り文字列で取得または設定します。
        /// <para>設定はJSON形式です。</para>
        /// </summary>
        [設定項目]
        public override string 内容
        {
            get
            {
                return base.内容;
            }
            set
            {
                StringScanner scanner = new StringScanner(value, 0);
                // Parses into a separate list first. SetList then clears rawList and converts each
                // parsed value to T.
                List<ILanderoValue> list = new List<ILanderoValue>();
                ParseContent(scanner, list);
                SetList(list);
            }
        }
        /// <summary>
        /// 配列の全ての要素を、指定した一覧にある要素に変更します。
        /// </summary>
        /// <param name="list">一覧です。</param>
        public void SetList(IList<ILanderoValue> list)
        {
            // The variable index1o holds the number of items, not a position.
            int index1o = list.Count;
            // Items are written at positions 1..n in order, so each SetPItem appends at the end
            // and no padding occurs. The result of CastPValue is ignored, and value may be
            // replaced.
            rawList.Clear();

            for (int i = 0; i < index1o; i++)
            {
                var value = list[i];
                CastPValue(ref value);
                SetPItem(i + 1, value);
            }

        }
        /// <summary>
        /// 配列の全ての要素を、指定した一覧にある要素に変更します。
        /// </summary>
        /// <param name="list">一覧です。</param>
        public void SetList(IEnumerable list)
        {
            // i is the 1-based position for the next write, and each write appends in order.
            int i = 1;
            rawList.Clear();

            foreach (var value in list)
            {
                SetPItem(i, PConverter.ToLanderoValue(value));
                i++;
            }

        }


        #region プロパティ


        /// <summary>
        /// 配列の要素の個数を取得します。
        /// </summary>
        [設定項目]
        public override int 個数
        {
            get
            {
                return this.rawList.Count;
            }
        }

        /// <summary>
        /// 指定した位置にある項目を取得します。
        /// </summary>
        /// <param name="index">配列のインデックスです。</param>
        [設定項目]
        public override T this[int index]
        {
            get
            {
                // A position below 1 throws. The error differs for an empty array and a non-empty
                // one.
                if (index < 1)
                {
                    if (this.個数 == 0)
                    {
                        throw new LanderoException(PErrors.配列の添字要素なし);
                    }
                    throw new LanderoException(PErrors.配列添字範囲外, index, 個数);
                }
                // A position past the end returns default(T) instead of throwing. That is null for
                // reference types and 0 for ints.
                if (this.rawList.Count < index)
                {
                    return default(T);
                }
                index--;   // 可変リストは 1 からはじまる
                return this.rawList[index];
            }
            set
            {
                // Converts to a 0-based index first. All later checks use the 0-based value.
                --index;   // 可変リストは 1 からはじまる
                // A nested array is stored as a clone, so later changes to the caller's array do
                // not show through this one. This applies to 可変長配列 values inside an ILanderoValue
                // array.
                if (value is 可変長配列<T> vl)
                {
                    value = (T)vl.Clone();
                }

                if (index < 0)
                {
                    throw new LanderoException(PErrors.配列添字範囲外, index, this.個数);
                }

                CastValue(ref value);

                // A position inside the current range is overwritten in place.
                if (index < this.rawList.Count)
                {
                    this.rawList[index] = value;
                    return;
                }

                // The padding value is default(T), passed through the same cast as real elements.
                // For example, with 2 items, setting position 5 gives index 4. Padding goes to
                // indexes 2 and 3, the value goes to index 4, and the count becomes 5.
                T dummy = default(T);
                CastValue(ref dummy);
                // 一杯に満たす
                for (int i = this.rawList.Count; i < index; i++)
                {
                    this.rawList.Add(dummy);
                }
                this.rawList.Add(value);
            }


        }
        /// <summary>
        /// 指定した位置の項目を取得します。
        /// </summary>
        [設定項目]
        public override T this[long index]
        {
            get
            {
                // The long is narrowed to int and then handled by the int indexer.
                return this[(int)index];
            }
            set
            {
                this[(int)index] = value;
            }
        }

        /// <summary>
        /// 範囲型で添字を指定し、範囲に合致した配列を取得します。
        /// </summary>
        /// <param name="range">「1から5」や「3から末尾まで」を入れます。</param>
        [設定項目]
        public  T[] this[範囲型 range]
        {
            get
            {
                // The result always has ed - start + 1 slots. Slots past the end of the list stay
                // default. For example, 2 to 5 on 3 items copies items 2 and 3 into sub[0] and
                // sub[1], and leaves sub[2] and sub[3] default.
                int start = range.開始値;
                int ed = range.終了値;
                T[] sub = new T[ed - start + 1];
                for (int i = start - 1; i < ed && i < rawList.Count; i++)
                {
                    sub[i - start + 1] = rawList[i];
                }
                return sub;
            }
        }


        /// <summary>
        /// 配列の指定した番目の項目を取得します。
        /// </summary>
        [設定項目]
        public override T this[番目 ordinal]
        {
            get
            {
                // Uses the int indexer, so past-the-end reads give default(T) and positions below
                // 1 throw.
                int index = ordinal.Index;
                return this[index];
            }
        }
        #endregion

        internal override void __sort<U>(IComparer<U> cp)
        {
            // あらゆる値に対して 
            if (typeof(T).IsAssignableFrom(typeof(U)))
            {
                rawList.Sort((IComparer<T>)cp);
                return;
            }
            // Otherwise the items are copied out as U, sorted as an array, and written back.
            // Afterwards the list holds values converted from U, not the original objects.
            var array = ToArray<U>();
            Array.Sort(array, cp);
            SetList(array);
        }

        internal override void SetList(Array array)
        {
            // Clears the list and sets its capacity to the array length. Each element is then
            // wrapped and written in order through SetPItem, so it is converted to T.
            int count = array.Length;
            rawList.Clear();
            rawList.Capacity = count;
            for (int i = 0; i < count; i++)
            {
                SetPItem(i + 1, PConverter.ToLanderoValue(array.GetValue(i)));
            }
        }

        internal override U[] ToArray<U>()
        {
            // When U is assignable to T, each raw element is cast directly. Otherwise each element
            // is first wrapped as an ILanderoValue through GetPItem, and it must implement
            // IPConvertable or the cast throws.
            bool directCast = typeof(T).IsAssignableFrom(typeof(U));
            int count = rawList.Count;
            U[] array = new U[count];
            // UがT型同じか、継承関係にあれば直接キャスト
            for (int i = 0; i < count; i++)
            {
                if (directCast)
                {
                    array[i] = PConverter.CastTo<U>(rawList[i]);
                }
                else
                {
                    array[i] = PConverter.ConvertTo<U>((IPConvertable)GetPItem(i + 1));
                }
            }
            return array;
        }


        internal override void SetList<U>(U[] array)
        {
            rawList.Clear();
            if (array == null)
            {
                return;
            }
            int length = array.Length;
            rawList.Capacity = length;

            // Each item is converted to the element type of this array before it is stored. A
            // value that is already an ILanderoValue is passed through without rewrapping.
            PType elementType = PTypeArray.GetElementType(landeroType);
            for (int i = 0; i < length; i++)
            {
                U val = array[i];

                ILanderoValue item;
                if (val is ILanderoValue value)
                {
                    item = value;
                }
                else
                {
                    item = PConverter.ToLanderoValue(val);
                }
                // The result of TryCast is ignored. item may be replaced with a value of the
                // element type or left as it was.
                PConverter.TryCast(elementType, ref item);
                SetPItem(i + 1, item);
            }
        }


        /// <summary>
        /// 指定した値のキャストを行います。
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        protected virtual bool CastValue(ref T t)
        {
            // The base class accepts every value unchanged. Subclasses override this to check or
            // convert elements.
            return true;
        }


        internal override IList<T> GetInnerList()
        {
            // Returns the backing list itself, so changes made through it are changes to this
            // array.
            return this.rawList;
        }

        /// <summary>
        /// 配列を指定した .NET の型の値へ変換します。型を指定しない場合は、要素型に合わせた配列を作成します。
        /// </summary>
        public override bool ToManagedValue(Type managedType, out object? result)
        {
            // With no target type, result is set to null, and the creation step at the end builds
            // a default array.
            if (managedType != null)
            {
                // A target that is a 配列 type gets a new array of that type, filled from this one.
                if (WKTypes.配列.IsAssignableFrom(managedType))
                {
                    PTypeArray arrayType = PTypeArray.GetInstance(managedType);
                    result = 配列.CreateFrom(arrayType, this);
                }
                else if (WKTypes.ILanderoValue.IsAssignableFrom(managedType))
                {
                    result = this;
                }
                else if (managedType == WKTypes.String)
                {
                    result = this.内容;
                }
                else
                {
                    IPConverter cp;
                    // A converter registered for this runtime type takes precedence over the plain
                    // .NET array and list cases below.
                    if (PConverter.CanConvert(GetType(), managedType, out cp))
                    {
                        result = cp.FromLanderoValue(this, managedType);
                    }
                    else if (managedType.IsArray)
                    {
                        // managedType が .NET の typeof(object[,,]) とかのとき
                        Type elementType = managedType.GetElementType();
                        // Sizes a multidimensional .NET array from the lengths that GetLengths
                        // collects. The lengths are stored in reverse order. For example, rank 2
                        // with lens [3,4] gives dimensions [4,3]. Extra lengths are ignored, and
                        // missing ones stay 0.
                        int rank = managedType.GetArrayRank();
                        int[] GetLengthsFunc = new int[rank];
                        List<int> lens = new List<int>();
                        GetLengths(lens, 0);
                        for (int i = 0; i < GetLengthsFunc.Length && i < lens.Count; i++)
                        {
                            GetLengthsFunc[rank - i - 1] = lens[i];
                        }

                        Array array = Array.CreateInstance(elementType, GetLengthsFunc);
                        int[] indexArray = new int[rank];
                        this.SetValues(array, elementType, indexArray, 0);
                        result = array;
                    }
                    else if (managedType == WKTypes.Object)
                    {
                        // An object target leaves result null, so the creation step below supplies
                        // an object array or a typed array.
                        result = null;
                    }
                    else if (managedType.IsAssignableFrom(WKTypes.ILanderoValue))
                    {
                        result = this;
                    }
                    else if (managedType.IsAssignableFrom(typeof(List<object>)))  // List<object>型の場合
                    {
                        result = new List<object>(this.ToArray<object>());
                    }
                    else
                    {
                        // The error names the Landero type when PluginManager maps the target, and
                        // the .NET type name otherwise.
                        PType? ptype = PluginManager.ConvertType(managedType);
                        if (ptype == null)
                        {
                            throw new LanderoException("配列を" + managedType.Name + "へ変換できませんでした。");
                        }
                        else
                        {
                            throw new LanderoException("配列を" + ptype.Name + "へ変換できませんでした。");
                        }
                    }
                }
            }
            else
            {

                result = null;
            }
            // null の場合、作成
            if (result == null)
            {
                // A result that is still null here gets a new array. If landeroType passes
                // IsAssignable against AnyArrayType, it is an object[]. Otherwise it is an array
                // of the element type's managed type, where null elements keep that type's
                // default.
                if (landeroType.IsAssignable(配列.AnyArrayType))
                {
                    result = this.ToArray<object>();
                }
                else
                {
                    Type elementManagedType = PTypeManaged.GetCorrespondType(((PTypeArray)landeroType).ElementPType);
                    var array = Array.CreateInstance(elementManagedType, this.rawList.Count);
                    for(int i =0; i < array.Length; i++)
                    {
                        ILanderoValue? v = this.GetPItem(i + 1);
                        if (v != null)
                        {
                            object? item = PConverter.ToManagedValue(v, elementManagedType);
                            array.SetValue(item, i);
                        }
                    }
                    result = array;
                }

            }
            // Every path that does not throw reports success.
            return true;
        }

        /// <summary>
        /// デバッグ情報を取得します。
        /// </summary>
        [除外]
        public override IInspectData GetInspectData()
        {
            // inspectDepth is 1 while this array's children are being inspected. Reaching the
            // array again during that pass, for example when it contains itself, gives a
            // placeholder instead of endless recursion.
            if (this.inspectDepth == 1)
            {
                return new StringInspectData("[循環するため省略](" + landeroType.Name + ")");
            }
            else
            {
                inspectDepth += 1;
                List<IInspectData> subs = new List<IInspectData>(rawList.Count);
                for (int i = 1; i <= rawList.Count; i++)
                {
                    ILanderoValue? v = this.GetPItem(i);
                    // Null items are left out of the list, but the tags keep their original
                    // positions. For example, with items 1 and 3 present, the tags are (1) and
                    // (3).
                    if (v != null)
                    {
                        string tag = "(" + i.ToString() + ")";
                        subs.Add(InspectData.GetInspectData(v, tag));
                    }
                }

                inspectDepth -= 1;

                // With 3 items, the name is "配列 [3]", prefixed with the element type's DisplayName
                // and "の" when the array has an element type.
                var name = "配列" + " [" + rawList.Count + "]";
                var type = ((PTypeArray)landeroType).ElementPType;
                if (type != null)
                {
                    name = type.DisplayName + "の" + name;
                }
                return new ListInspectData(name, subs);
            }
        }
        /// <summary>
        /// Recursion guard for GetInspectData. It is 0 when the array is not being inspected.
        /// </summary>
        private int inspectDepth = 0;
        /// <summary>
        /// 配列のコピーを作成します。
        /// </summary>
        public override object Clone()
        {
            // Items that implement ICloneable are cloned, and other items are shared with the
            // original. The result is always a plain 可変長配列<T>.
            List<T> list = new List<T>(rawList.Count);
            foreach (T item in rawList)
            {
                if (item is ICloneable cl)
                {
                    list.Add((T)cl.Clone());
                }
                else
                {
                    list.Add(item);
                }
            }
            return new 可変長配列<T>(list);
        }

        #region cs/js内では直接取得できない
        internal static void ParseContent(StringScanner scanner, List<ILanderoValue> list)
        {
            // Empty input adds nothing.
            if (scanner.Finished)
            {
                return;
            }

            // Text starting with '{' is read as a brace block, which may be nested. Anything else
            // is read as comma-separated rows.
            char str = scanner.Current;
            if (str == '{')
            {
                ParseBlock(scanner, list);
                return;
            }

            List<ILanderoValue> sub = new List<ILanderoValue>();
            ParseRow(scanner, sub);
            // If the first row stopped on a line break, every row becomes a nested 可変長配列. For
            // example, "a,b" newline "c" gives [[a,b],[c]], while "a,b" alone gives [a,b].
            if (!scanner.Finished && scanner.HasLF)
            {
                // 行末まで達していたら、2次元配列と考える。
                List<ILanderoValue> vs = new List<ILanderoValue>();
                vs.Add(new 可変長配列(sub));
                while (!scanner.Finished && scanner.HasLF)
                {
                    if (!scanner.NextToken())
                    {
                        break;
                    }
                    sub = new List<ILanderoValue>();
                    ParseRow(scanner, sub);
                    vs.Add(new 可変長配列(sub));
                }

                list.AddRange(vs);
            }
            else
            {
                list.AddRange(sub);
            }
        }
        static void ParseRow(StringScanner scanner, List<ILanderoValue> list)
        {
            while (!scanner.Finished)
            {
                // Skips leading whitespace but never a line break, because a line break ends the
                // row.
                while (!scanner.Finished && char.IsWhiteSpace(scanner.Current) && !scanner.HasLF)
                {
                    scanner.NextToken();
                }

                if (scanner.Finished)
                {
                    break;
                }
                bool inDoubleQuote = false;
                // An opening quote is not part of the value. Inside quotes, commas and line breaks
                // are kept.
                if (scanner.Current == '"')
                {
                    inDoubleQuote = true;
                    scanner.NextToken();
                }

                if (scanner.Finished)
                {
                    throw new LanderoException("配列化に失敗しました");
                }

                StringBuilder value = new StringBuilder();
                char t;
                while (!scanner.Finished)
                {
                    t = scanner.Current;
                    if (inDoubleQuote && t == '"')
                    {
                        scanner.NextToken();
                        // Inside quotes, a doubled quote is a literal quote, and a single quote
                        // closes the value. For example, "a""b",c gives a"b and c.
                        if (scanner.Finished || scanner.Current != '"')
                        {
                            break;
                        }
                        else
                        {
                            value.Append(t);
                        }
                    }
                    else if (!inDoubleQuote && t == ',')
                    {
                        break;
                    }
                    else
                    {
                        // Outside quotes, a line break ends the value and the row. Inside quotes,
                        // it is stored as a newline.
                        if (scanner.HasLF)
                        {
                            if (!inDoubleQuote)
                            {
                                break;
                            }
                            value.AppendLine();
                        }
                        else
                        {
                            value.Append(t);
                        }
                        scanner.NextToken();
                    }
                }

                // Every value is stored as a 文字列 and no number parsing happens. Trailing spaces of
                // unquoted values are kept, and leading ones are skipped.
                ILanderoValue sub = new 文字列(value.ToString()); ;
                list.Add(sub);
                // Stops at the end of input or on a line break, so that ParseContent can start the
                // next row.
                if (scanner.Finished || scanner.HasLF)
                {
                    break;
                }

                t = scanner.Current;
                if (t == ',')
                {
                    scanner.NextToken();
                }

            }
        }

        static void ParseBlock(StringScanner scanner, List<ILanderoValue> list)
        {
            // Skips the opening brace. Unlike ParseRow, whitespace skipping here also passes over
            // line breaks.
            scanner.NextToken();
            while (!scanner.Finished)
            {
                while (!scanner.Finished && char.IsWhiteSpace(scanner.Current))
                {
                    scanner.NextToken();
                }

                if (scanner.Finished)
                {
                    break;
                }

                ILanderoValue? sub = null;
                bool inDoubleQuote = false;

                char t = scanner.Current;
                switch (t)
                {
                    case '"':
                        inDoubleQuote = true;
                        scanner.NextToken();
                        break;
                    // A nested brace block is parsed recursively and stored as one 可変長配列. For
                    // example, {a,{b,c}} gives [a, [b,c]].
                    case '{':
                        var vs = new List<ILanderoValue>();
                        ParseBlock(scanner, vs);
                        sub = new 可変長配列(vs);
                        break;
                }

                // Input that ends right after an opening quote, or right after a nested block,
                // makes the parse fail.
                if (scanner.Finished)
                {
                    throw new LanderoException("配列化に失敗しました");
                }

                if (sub == null)
                {
                    StringBuilder value = new StringBuilder();
                    while (!scanner.Finished)
                    {
                        t = scanner.Current;
                        if (inDoubleQuote && t == '"')
                        {
                            scanner.NextToken();
                            if (scanner.Finished || scanner.Current != '"')
                            {
                                break;
                            }
                            value.Append(t);
                        }
                        else
                        {
                            // Outside quotes, a value ends at a comma or a closing brace, and
                            // neither character is consumed here.
                            if (!inDoubleQuote && (t == ',' || t == '}'))
                            {
                                break;
                            }
                            if (scanner.HasLF)
                            {
                                value.AppendLine();
                            }
                            else
                            {
                                value.Append(t);
                            }
                            scanner.NextToken();
                        }
                    }
                    sub = new 文字列(value.ToString());
                }

                list.Add(sub);
                if (scanner.Finished)
                {
                    break;
                }

                t = scanner.Current;
                if (t == ',')
                {
                    scanner.NextToken();
                }
                else if (t == '}')
                {
                    scanner.NextToken();
                    return;
                }
            }
        }

        #endregion
        /// <summary>
        /// 指定した位置の項目を、<see cref="ILanderoValue"/> 型の値として返します。
        /// </summary>
        /// <param name="index1o">1 からはじまるインデックスです。</param>
        public override ILanderoValue GetPItem(int index1o)
        {
            // Uses the int indexer and wraps the T element as an ILanderoValue. A position past
            // the end gives the wrapped default(T).
            return PConverter.ToLanderoValue(this[index1o]);
        }
        /// <summary>
        /// 指定した位置の項目に <see cref="ILanderoValue"/> 型の値を設定します。
        /// </summary>
        /// <param name="index1o">1 からはじまるインデックスです。</param>
        /// <param name="value">設定する値です。</param>
        public override void SetPItem(int index1o, ILanderoValue value)
        {
            // Every write goes through ToManagedValue to typeof(T) and then the int indexer. So
            // writing past the end pads the gap instead of failing, and an ILanderoValue that
            // does not convert to T ends up as null, or the cast throws.
            this[index1o] = (T)PConverter.ToManagedValue(value, typeof(T));
        }
        /// <summary>
        /// 反復子を使用して、コレクションに対し反復処理を行います。
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Yields raw elements by index and reads 個数 again on every step. Unlike the List<T>
            // enumerator, this loop does not throw if the array changes during iteration.
            for (int i = 0; i < this.個数; i++)
            {
                yield return this.rawList[i];
            }
        }
    }
}
