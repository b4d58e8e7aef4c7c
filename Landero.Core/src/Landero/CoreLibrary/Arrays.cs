/*
 * Walks a 配列ベース with a cursor index that starts at 0. The movement methods only change that index,
 * 終わり and 始まり test it against 0 and the array's 個数, and 現在要素 reads the element at it. The array
 * comes in through the internal constructor, SetArray or the 配列 property, and all three replace it
 * without resetting the index.
 */
namespace Landero.CoreLibrary
{
    /// <summary>
    /// 配列を順に読み取る。
    /// </summary>
    public class 配列読取器 : ILanderoClass
    {
        配列ベース arr;
        int index = 0;

        /// <summary>
        /// 初期化
        /// </summary>
        public 配列読取器()
        {

        }

        internal 配列読取器(配列ベース array)
        {
            this.arr = array;
        }

        /// <summary>
        /// 次に移動する
        /// </summary>
        [手順名("次へ", "進める")]
        [自分を]
        public void 次へ進める()
        {
            // Advancing stops once the index has passed 個数. With 個数 3 the index goes 0, 1, 2, 3, 4
            // and then stays at 4, because 終わり is only true above 個数.
            if (this.終わり())
            {
                return;
            }
            ++this.index;
        }

        /// <summary>
        /// 前に戻る
        /// </summary>
        [自分を]
        [手順名("前へ", "戻す")]
        public void 前へ戻す()
        {
            // Index 0 is the lower bound, so stepping back from the start does nothing.
            if (index == 0)
            {
                return;
            }
            --index;
        }

        /// <summary>
        /// 先頭へ移動する
        /// </summary>
        [手順名("先頭へ", "移動")]
        [自分を]
        public void 先頭へ移動()
        {
            this.index = 0;
        }

        /// <summary>
        /// 末尾へ移動する
        /// </summary>
        [手順名("末尾へ", "移動")]
        [自分を]
        public void 末尾へ移動()
        {
            // The end position is 個数 itself, which 終わり does not yet treat as finished because it
            // needs an index above 個数.
            this.index = arr.個数;
        }

        /// <summary>
        /// 配列を与える
        /// </summary>
        /// <param name="array">配列</param>
        [手順("あげる")]
        [自分へ]
        internal void SetArray([を] 配列ベース array)
        {
            this.arr = array;
        }

        /// <summary>
        /// 終わりかどうか
        /// </summary>
        /// <returns>終わりならtrue</returns>
        [自分が]
        [手順("終わり")]
        public bool 終わり()
        {
            return this.index > arr.個数;
        }

        /// <summary>
        /// 始まりかどうか
        /// </summary>
        /// <returns>始まりならtrue</returns>
        [手順("始まり")]
        [自分が]
        public bool 始まり()
        {
            return this.index == 0;
        }

        /// <summary>
        /// 読み取り中の要素
        /// </summary>
        public ILanderoValue 現在要素
        {
            get
            {
                return this.arr[this.index];
            }
        }

        /// <summary>
        /// 配列
        /// </summary>
        [設定項目("配列")]
        public 配列ベース 配列
        {
            set
            {
                this.arr = value;
            }
            get
            {
                return this.arr;
            }
        }
    }
}
