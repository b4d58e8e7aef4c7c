/*
 * Extends 列部品 for combo-box columns. It manages the choice list, the drop-down size and sorting,
 * and the display and value member names used with a data source. 挟む and 消す take one-based
 * positions and subtract one for Items. SetBaseObject substitutes a new DataGridViewComboBoxColumn
 * for null and passes the same instance to the base and to the typed reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// コンボボックスを使用する列部品
    /// </summary>
    [対応型(typeof(DataGridViewComboBoxColumn))]
    [種類(DocUrl = "/data/grid/grid/comboboxcolumn.htm")]
    public class 選択リスト列部品 : 列部品
    {
        DataGridViewComboBoxColumn baseComboBoxColumn;

        [自分へ, 動詞("加える","追加")]
        public void 加える([を]string 内容)
        {
            // Column Items belong to the column's cell template rather than to a single cell,
            // unlike 選択リストセル部品.
            baseComboBoxColumn.Items.Add(内容);
        }

        [自分へ, 手順("一括追加")]
        public void 一括追加([を]string [] 一覧)
        {
            // Empty arrays return early; a null array throws NullReferenceException at the Length
            // check.
            if (一覧.Length == 0) return;
            baseComboBoxColumn.Items.AddRange(一覧);
        }

        [動詞("挟む")]
        public void 挟む([自分序数詞("番","へ")]int 番号,[を]string 項目)
        {
            // 番号 1 becomes index 0, the front of the list.
            baseComboBoxColumn.Items.Insert(番号-1,項目);
        }

        [自分から,動詞("消す")]
        public void 消す([を]string 項目)
        {
            baseComboBoxColumn.Items.Remove(項目);
        }

        [動詞("消す")]
        public void 消す([自分序数詞("番","を")]int 番号)
        {
            // 番号 3 removes index 2, the third choice.
            baseComboBoxColumn.Items.RemoveAt(番号 - 1);
        }

        [自分を,動詞("すべて消す","クリア")]
        public void すべて消す()
        {
            baseComboBoxColumn.Items.Clear();
        }

        /// <summary>
        /// コントロールの外観を取得または設定
        /// </summary>
        public FlatStyle 見た目
        {
            get { return this.baseComboBoxColumn.FlatStyle; }
            set { this.baseComboBoxColumn.FlatStyle = value; }
        }

        /// <summary>
        /// ドロップダウンリストで一度に表示できる項目の最大数を取得
        /// </summary>
        public int 最大表示項目数
        {
            get { return this.baseComboBoxColumn.MaxDropDownItems; }
            set { this.baseComboBoxColumn.MaxDropDownItems = value; }
        }

        /// <summary>
        /// ドロップダウンリスト部分の幅を取得
        /// </summary>
        public int 選択窓幅
        {
            get { return this.baseComboBoxColumn.DropDownWidth; }
            set { this.baseComboBoxColumn.DropDownWidth = value; }
        }

        /// <summary>
        /// 一覧を並び替えをするかどうかを示す値を設定する
        /// </summary>
        [設定項目("並べ替え", "並び替え")]
        public bool 並べ替え
        {
            get { return this.baseComboBoxColumn.Sorted; }
            set { this.baseComboBoxColumn.Sorted = value; }
        }

        [非生成]
        public int 個数
        {
            // Counts the same Items that 一覧 returns, so it always equals the length of that array.
            get { return this.baseComboBoxColumn.Items.Count; }
        }

        /// <summary>
        /// コンボボックスに現在含まれているすべての項目
        /// </summary>
        public string [] 一覧
        {
            get
            {
                string[] result = new string[baseComboBoxColumn.Items.Count];

                for (int i = 0; i < result.Length; i++)
                    result[i] = baseComboBoxColumn.Items[i].ToString();

                return result;
            }
            set 
            {
                // Clearing before AddRange makes the array replace the existing choices rather
                // than extend them.
                baseComboBoxColumn.Items.Clear();
                baseComboBoxColumn.Items.AddRange(value);
            }
        }

        /// <summary>
        /// アクティブなセルのみ表示するかどうかを指定
        /// </summary>
        public bool 選択セルのみ表示
        {
            // When true, the drop-down look is shown only on the current cell, and the other cells
            // in the column are drawn as plain values.
            get { return this.baseComboBoxColumn.DisplayStyleForCurrentCellOnly; }
            set { this.baseComboBoxColumn.DisplayStyleForCurrentCellOnly = value; }
        }

        /// <summary>
        /// 表示用の文字列 (System.String) として格納する元のデータの列の名前を設定します。
        /// </summary>
        public string 見出しデータ列名
        {
            // DisplayMember and ValueMember name members of the column's data source: the first is
            // the text shown in the drop-down, and the second is stored in the cell's 内容.
            get { return this.baseComboBoxColumn.DisplayMember; }
            set { this.baseComboBoxColumn.DisplayMember = value; }
        }

        /// <summary>
        /// コンボボックスセルに格納する値のデータソースの列の名前を設定します。
        /// </summary>
        public string 値データ列名
        {
            get { return this.baseComboBoxColumn.ValueMember; }
            set { this.baseComboBoxColumn.ValueMember = value; }
        }

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewComboBoxColumn();

            base.SetBaseObject(baseObject);
            this.baseComboBoxColumn = baseObject as DataGridViewComboBoxColumn;
        }
    }
}
