/*
 * Extends セル部品 for combo-box cells, adding, inserting, removing and listing the choices in the
 * cell's own Items collection, and setting drop-down size and sorting. Positions taken by 挟む and
 * 消す are one-based and are converted to the collection's zero-based index. The typed reference is
 * set in SetBaseObject and stays null when the cell is not a DataGridViewComboBoxCell.
 */
using System.Collections.Generic;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// コンボボックスを使用する表示コントロールに値が表示されるセル
    /// </summary>
    [対応型(typeof(DataGridViewComboBoxCell))]
    [種類(DocUrl = "/data/grid/grid/comboboxcell.htm")]
    public class 選択リストセル部品 : セル部品
    {
        DataGridViewComboBoxCell baseDataGridViewComboBoxCell;

        public override void SetBaseObject(object baseObject)
        {
            base.SetBaseObject(baseObject);
            this.baseDataGridViewComboBoxCell = baseObject as DataGridViewComboBoxCell;
        }

        [自分へ, 動詞("加える", "追加")]
        public void 加える([を]string 内容)
        {
            baseDataGridViewComboBoxCell.Items.Add(内容);
        }

        [自分へ, 手順("一括追加")]
        public void 一括追加([を]string[] 一覧)
        {
            // An empty array returns early without touching Items; a null array throws
            // NullReferenceException at the Length check.
            if (一覧.Length == 0) return;
            baseDataGridViewComboBoxCell.Items.AddRange(一覧);
        }

        [動詞("挟む")]
        public void 挟む([自分序数詞("番", "へ")] int 番号, [を] string 項目)
        {
            // 番号 1 inserts at the front (index 0), and 番号 2 inserts before the current second
            // item.
            baseDataGridViewComboBoxCell.Items.Insert(番号 - 1, 項目);
        }

        [自分から, 動詞("消す")]
        public void 消す([を]string 項目)
        {
            baseDataGridViewComboBoxCell.Items.Remove(項目);
        }

        [動詞("消す")]
        public void 消す([自分序数詞("番", "を")] int 番号)
        {
            // 番号 2 removes the second item, at index 1.
            baseDataGridViewComboBoxCell.Items.RemoveAt(番号 - 1);
        }

        [自分を, 動詞("すべて消す", "クリア")]
        public void すべて消す()
        {
            baseDataGridViewComboBoxCell.Items.Clear();
        }

        /// <summary>
        /// コントロールの外観を取得または設定
        /// </summary>
        public FlatStyle 見た目
        {
            get { return this.baseDataGridViewComboBoxCell.FlatStyle; }
            set { this.baseDataGridViewComboBoxCell.FlatStyle = value; }
        }

        /// <summary>
        /// ドロップダウンリストで一度に表示できる項目の最大数を取得
        /// </summary>
        public int 最大表示項目数
        {
            get { return this.baseDataGridViewComboBoxCell.MaxDropDownItems; }
            set { this.baseDataGridViewComboBoxCell.MaxDropDownItems = value; }
        }

        /// <summary>
        /// ドロップダウンリスト部分の幅を取得
        /// </summary>
        public int 選択窓幅
        {
            get { return this.baseDataGridViewComboBoxCell.DropDownWidth; }
            set { this.baseDataGridViewComboBoxCell.DropDownWidth = value; }
        }

        /// <summary>
        /// 一覧を並び替えをするかどうかを示す値を設定する
        /// </summary>
        [設定項目("並べ替え", "並び替え")]
        public bool 並べ替え
        {
            get { return this.baseDataGridViewComboBoxCell.Sorted; }
            // When Sorted is true, the items are kept in sorted order, so where an added item
            // lands depends on its text.
            set { this.baseDataGridViewComboBoxCell.Sorted = value; }
        }

        [非生成]
        public int 個数
        {
            get { return this.baseDataGridViewComboBoxCell.Items.Count; }
        }

        /// <summary>
        /// コンボボックスに現在含まれているすべての項目
        /// </summary>
        public string[] 一覧
        {
            get
            {
                string[] result = new string[baseDataGridViewComboBoxCell.Items.Count];

                // Each item is converted with ToString, so items that are not strings come back as
                // their text; the array length equals 個数.
                for (int i = 0; i < result.Length; i++)
                    result[i] = baseDataGridViewComboBoxCell.Items[i].ToString();

                return result;
            }
            set
            {
                // Clearing first makes the new array replace the old choices instead of being
                // appended to them.
                baseDataGridViewComboBoxCell.Items.Clear();
                baseDataGridViewComboBoxCell.Items.AddRange(value);
            }
        }
    }
}
