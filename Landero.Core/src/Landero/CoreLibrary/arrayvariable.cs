/*
 * Wraps a rectangular System.Array of ILanderoValue elements and exposes it to Landero code with
 * 1-based positions; the array's shape is fixed when it is constructed. The int[] indexer checks
 * each position against its dimension, shifts it to 0-based, and reports out-of-range access as
 * LanderoException 123. FormatIndex and GetMaxIndexText build the position texts used in that
 * error and in the inspector. GetInspectData, CopyToArray and CopyFromArray all walk the elements
 * with the same row-major index counter, so the flat order used for conversion matches the
 * inspector order. The inspectNesting counter lets GetInspectData cut off recursive inspection.
 */
using System.Collections;
using System.Collections.Generic;
using Landero.Debugger;
using Landero.TypeModel;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// 多次元固定長配列は、2つ以上の順序を持ち、大きさを変更できない配列です。
    /// </summary>
    public class 多次元固定長配列 : 配列基礎
    {
        /// <summary>
        /// Backing store whose rank and lengths come from the constructor. Its element type is
        /// ILanderoValue in both constructors, and every slot starts as null.
        /// </summary>
        System.Array values;

        /// <summary>
        /// Depth of GetInspectData calls currently in progress on this instance. The method only
        /// ever moves it between 0 and 1.
        /// </summary>
        int inspectNesting;

        /// <summary>
        /// <see cref="Landero.ILanderoValue"/>型の<see cref="Array.Type.System.Object"/>型配列を、指定した長さで初期化して、<see cref="T:Landero.CoreLibrary.多次元固定長配列"/>クラスの新しいインスタンスを作成します。
        /// </summary>
        /// <param name="lengths">各要素の要素数。</param>
        public 多次元固定長配列(int[] lengths)
        {
            // CreateInstance makes one zero-based dimension per entry of lengths. For example, {
            // 2, 3 } gives 6 null slots.
            this.values = System.Array.CreateInstance(WKTypes.ILanderoValue, lengths);
        }

        /// <summary>
        /// 指定した長さで初期化して、<see cref="T:Landero.CoreLibrary.多次元固定長配列"/>クラスの新しいインスタンスを作成します。要素型は常に<see cref="Landero.ILanderoValue"/>です。
        /// </summary>
        /// <param name="elementType"></param>
        /// <param name="lengths"></param>
        public 多次元固定長配列(System.Type elementType, int[] lengths)
        {
            // elementType is ignored; the element type is always ILanderoValue, the same as the
            // other constructor.
            this.values = System.Array.CreateInstance(WKTypes.ILanderoValue, lengths);
        }

        /// <summary>
        /// 指定した順序の要素を取得または設定します。
        /// </summary>
        /// <param name="index1">配列の1次元目の順序。1以上の整数。</param>
        /// <returns>指定した順序にある要素。</returns>
        [設定項目]
        public ILanderoValue this[int index1]
        {
            get
            {
                // Shifts the 1-based position to 0-based and does no range check of its own. Any
                // error therefore comes from System.Array rather than from LanderoException 123.
                return this.values.GetValue(index1 - 1) as ILanderoValue;
            }
            set
            {
                this.values.SetValue(value, index1 - 1);
            }
        }

        /// <summary>
        /// 指定した、各次元の順序にある要素を取得または設定します。
        /// </summary>
        /// <param name="indices">1以上の要素を持つ<see cref="Array.Type.System.Int32"/>配列で、取得する要素の各次元の順序。</param>
        /// <returns>指定した、各次元の順序にある要素。</returns>
        public override ILanderoValue this[int[] indices]
        {
            get
            {
                // The positions are decremented in place below, so the method works on a copy and
                // the caller's array is left unchanged.
                indices = (int[])indices.Clone();
                for (int i = 0; i < indices.Length; i++)
                {
                    // Each position must lie in 1..GetLength(i). On a 2x3 array, (2,4) fails in
                    // the second dimension and reports the maximum as "(2,3)".
                    if (indices[i] < 1 || indices[i] > this.values.GetLength(i))
                        throw new LanderoException(123, FormatIndex(indices), GetMaxIndexText());
                    // Landeroの順序は基本的に1スタートなので、システム配列に寄せる
                    indices[i]--;
                }
                return this.values.GetValue(indices) as ILanderoValue;
            }
            set
            {
                // Same check and 0-based shift, on a copy, as the getter. For example, (2,3) on a
                // 2x3 array becomes (1,2).
                indices = (int[])indices.Clone();
                for (int i = 0; i < indices.Length; i++)
                {
                    if (indices[i] < 1 || indices[i] > this.values.GetLength(i))
                        throw new LanderoException(123, FormatIndex(indices), GetMaxIndexText());
                    // Landeroの順序は基本的に1スタートなので、システム配列に寄せる
                    indices[i]--;
                }
                this.values.SetValue(value, indices);
            }
        }

        /// <summary>
        /// 要素数を取得します。
        /// </summary>
        public override int 個数
        {
            get
            {
                // This is the total number of elements across all dimensions, not the first
                // dimension's length. A 2x3 array gives 6.
                return this.values.Length;
            }
        }

        /// <summary>
        /// 複製します。
        /// 要素の複製ではなく、配列の複製です。
        /// 配列オブジェクトは、<see cref="Array.Type.System.Object"/>型で返されるので、適切な型にキャストしてご利用ください。
        /// </summary>
        /// <returns>複製した配列。</returns>
        public override object Clone()
        {
            // Array.Clone makes a shallow copy. The elements are shared with this array, and the
            // result is the raw System.Array rather than a 多次元固定長配列.
            return this.values.Clone();
        }

        /// <summary>
        /// 指定した配列を列挙するために使用できる列挙子を返します。
        /// </summary>
        /// <returns>配列を順に反復処理するために使用できる列挙子。</returns>
        [除外]
        public override IEnumerator<ILanderoValue> GetEnumerator()
        {
            // Elements are copied into a list first, so the enumerator sees a snapshot. Foreach
            // over a multidimensional array yields row-major order.
            List<ILanderoValue> list = new List<ILanderoValue>();
            foreach (object item in values)
            {
                list.Add(item as ILanderoValue);
            }
            return list.GetEnumerator();
        }

        /// <summary>
        /// デバッグ情報を取得します。
        /// </summary>
        /// <returns></returns>
        [除外]
        public override IInspectData GetInspectData()
        {
            // A nested request made while the outer inspection is still building its list gets a
            // placeholder string instead of recursing again.
            if (this.inspectNesting == 1)
                return new StringInspectData("[循環するため省略](" + this.landeroType.Name + ")");
            inspectNesting++;
            List<IInspectData> list = new List<IInspectData>(this.values.Length);
            int rank = this.values.Rank;
            int[] index = new int[rank];
            for (int i = 0, len = this.values.Length; i < len; i++)
            {
                ILanderoValue value = this.values.GetValue(index) as ILanderoValue;
                string indexText = FormatIndex(index);
                // Strings and numbers are formatted the same way as the final fallback. Only
                // IInspectable values get an expandable VirtualInspectData entry.
                if (value is 文字列 || value is 数値)
                {
                    list.Add(new StringInspectData(indexText + PConverter.ToString(value)));
                }
                else if (value is IInspectable)
                {
                    IInspectable iv = value as IInspectable;
                    list.Add(new VirtualInspectData(indexText, value.LanderoType.Name, iv));
                }
                else
                {
                    list.Add(new StringInspectData(indexText + PConverter.ToString(value)));
                }
                // 次の index
                for (int j = rank; j > 0; j--)
                {
                    index[j - 1] += 1;
                    if (index[j - 1] < this.values.GetLength(j - 1))
                        break;
                    index[j - 1] = 0;
                }
            }
            // Restores the counter so that a later inspection is not treated as recursive.
            this.inspectNesting--;
            return new ListInspectData("多次元固定長配列 [" + this.values.Length + "]", list);
        }

        /// <summary>
        /// 最大のindex値を取得する（1-index）
        /// "(3,5,1)"のように文字列で取得する。1-index
        /// </summary>
        string GetMaxIndexText()
        {
            int[] index = new int[this.values.Rank];
            for (int i = 0; i < index.Length; i++)
            {
                // Stores each dimension's length minus one, because FormatIndex adds one back. A
                // 3x5x1 array yields "(3,5,1)".
                index[i] = this.values.GetLength(i) - 1;
            }
            return FormatIndex(index);
        }

        /// <summary>
        /// indexをLandero用に文字列化する。
        /// "(1,2,1)"のようにする。
        /// 文字列化するのでindexは-1されない
        /// </summary>
        static string FormatIndex(int[] index)
        {
            string idxp = "(";
            for (int i = 0; i < index.Length; i++)
            {
                if (i > 0)
                    idxp += ",";
                // Input positions are 0-based and are shown 1-based, so { 0, 2 } becomes "(1,3)".
                idxp += (index[i] + 1).ToString();
            }
            idxp += ")";
            return idxp;
        }

        /// <summary>
        /// マネージ値への変換は行わず、常に<c>false</c>を返します。
        /// </summary>
        /// <param name="managedType"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override bool ToManagedValue(System.Type managedType, out object result)
        {
            result = null;
            return false;
        }

        /// <summary>
        /// 何も行いません。
        /// </summary>
        public override void 適当に並べ替える()
        {
        }

        /// <summary>
        /// 内部の配列を、指定した要素型のC#配列に変換する
        /// </summary>
        internal override T[] CopyToArray<T>()
        {
            // Flattens the array into row-major order using the same counter as GetInspectData. A
            // 2x3 array maps element (1,0) to array2[3].
            T[] array2 = new T[values.Length];
            int rank = this.values.Rank;
            int[] index = new int[rank];
            for (int i = 0, len = this.values.Length; i < len; i++)
            {
                // An element that is not IPConvertable reaches PConverter.uf<T> as null.
                array2[i] = PConverter.uf<T>(this.values.GetValue(index) as IPConvertable);
                // 次の index
                for (int j = rank; j > 0; j--)
                {
                    index[j - 1] += 1;
                    if (index[j - 1] < this.values.GetLength(j - 1))
                        break;
                    index[j - 1] = 0;
                }
            }
            return array2;
        }

        /// <summary>
        /// 外部用C#配列を、内部用Landero配列に変換する
        /// </summary>
        internal override void CopyFromArray<T>(T[] array)
        {
            int rank = this.values.Rank;
            int[] index = new int[rank];
            for (int i = 0, len = this.values.Length; i < len; i++)
            {
                // Reads array in the same row-major order that CopyToArray writes. The array must
                // hold at least as many items as this array has elements, or array[i] throws.
                this.values.SetValue(PConverter.uk(array[i]), index);
                // 次の index
                for (int j = rank; j > 0; j--)
                {
                    index[j - 1] += 1;
                    if (index[j - 1] < this.values.GetLength(j - 1))
                        break;
                    index[j - 1] = 0;
                }
            }
        }

        /// <summary>
        /// インデクサ・プロパティを取得します。プラグインから利用可能です。
        /// </summary>
        /// <param name="index1">1次元目の順序。</param>
        /// <returns>インデクサ。</returns>
        public override ILanderoValue GetPItem(int index1)
        {
            // Plugins get the same unchecked 1-based single-position access as the int indexer.
            return this[index1];
        }

        /// <summary>
        /// インデクサ・プロパティを設定します。プラグインから利用可能です。
        /// </summary>
        /// <param name="index1">1次元目の順序。</param>
        /// <param name="value">値。</param>
        public override void SetPItem(int index1, ILanderoValue value)
        {
            this[index1] = value;
        }

    }
}
