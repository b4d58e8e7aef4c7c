/*
 * Wraps a WinForms DataGridViewRow so that a grid row's size, header text, state, bound data and
 * cell values can be used through Japanese-named members. Simple properties forward to the wrapped
 * row, and 番号 is shifted to one-based. A few getters build their results: 見出し turns a null header
 * value into an empty string, データ行 unwraps the bound DataRowView, and 内容一覧 and セル一覧 copy the row's
 * cells into new arrays. SetBaseObject supplies a new, unattached DataGridViewRow when given null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// 表部品の行を表す種類です。
    /// </summary>
    [説明("表部品の行を表す種類です。")]
    [対応型(typeof(DataGridViewRow))]
    [種類(DocUrl = "/data/grid/gridrow.htm")]
    public class 行部品 : ClassWarpper<DataGridViewRow>
    {
        #region 人工言語
        public 行部品()
        {
        }

        public 行部品(DataGridViewRow baseObject)
        {
            // Stores the row directly without calling SetBaseObject, so null is kept here rather
            // than replaced by a new row.
            this.baseObject = baseObject;
        }

        [自分を]
        public void 選択()
        {
            baseObject.Selected = true;
        }
        #endregion

        #region プロパティー

        /// <summary>
        /// DataGridViewRow 行の高さを取得または設定します。この高さは、行のヘッダーの高さでもあります。
        /// </summary>
        public int 高さ
        {
            get { return baseObject.Height; }
            set { baseObject.Height = value; }
        }

        /// <summary>
        /// コンテンツ表示で行のサイズを変更できるように行の高さを取得または設定します
        /// </summary>
        public int 最小高さ
        {
            get { return baseObject.MinimumHeight; }
            set { baseObject.MinimumHeight = value; }
        }

        /// <summary>
        /// いまある表部品の行もしくは、空の新しい行に編集している行であることを示す値を取得します。
        /// </summary>
        public bool 新しい
        {
            // IsNewRow is true for the empty input row shown at the bottom of a grid that lets
            // users add rows.
            get { return baseObject.IsNewRow; }
        }

        /// <summary>
        /// 行に対する見出しセルの見出しを取得または設定します。
        /// </summary>
        public string 見出し
        {
            get 
            {
                // The header cell's Value may be any object or null. Null becomes an empty string,
                // and anything else goes through ToString, so the number 5 reads as "5".
                object v= baseObject.HeaderCell.Value;

                if (v != null) return v.ToString();
                else return string.Empty;
            }
            set { baseObject.HeaderCell.Value = value; }
        }

        /// <summary>
        /// 行見出しセルを取得または設定します
        /// </summary>
        public DataGridViewRowHeaderCell 見出しセル
        {
            get { return baseObject.HeaderCell; }
            set { baseObject.HeaderCell = value; }
        }

        /// <summary>
        /// コントロール内で行が選択されているかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 選択中
        {
            get { return baseObject.Selected; }
            set { baseObject.Selected = value; }
        }

        /// <summary>
        /// 行が固定されているかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 固定
        {
            get { return baseObject.Frozen; }
            set { baseObject.Frozen = value; }
        }

        /// <summary>
        /// 行が読み取り専用かどうかを取得または設定
        /// </summary>
        public bool 読み取り専用
        {
            get { return baseObject.ReadOnly; }
            set { baseObject.ReadOnly = value; }
        }

        /// <summary>
        /// このアイテムに割り当てられているエラーメッセージを取得または設定します
        /// </summary>
        public string エラーメッセージ
        {
            get { return baseObject.ErrorText; }
            set { baseObject.ErrorText = value; }
        }

        /// <summary>
        /// 行外観を制御する行の区分線の太さを取得
        /// </summary>
        public int 区分線太さ
        {
            get { return baseObject.DividerHeight; }
            set { baseObject.DividerHeight = value; }
        }

        /// <summary>
        ///  属する行のコレクションに関して、現在のコレクションのインデックスを取得します。
        /// </summary>
        public int 番号
        {
            // The first row gives 1; a shared row or a row not yet in a grid has Index -1, which
            // gives 0.
            get { return baseObject.Index + 1; }
        }

        /// <summary>
        /// 行が完全に表示されているかどうかを示す値を取得します。
        /// </summary>
        [自分("が"),]
        public bool 見える()
        {
            return baseObject.Displayed;
        }

        /// <summary>
        /// この行の DataGridViewRowCollection を装飾している DataGridView を取得します。
        /// </summary>
        public DataGridView 親表部品
        {
            get { return baseObject.DataGridView; }
        }

        /// <summary>
        /// コントロールに表示されるかどうかを示す値を取得または設定します。
        /// </summary>
        public bool 表示
        {
            get { return baseObject.Visible; }
            set { baseObject.Visible = value; }
        }

        /// <summary>
        /// コントロールに関する情報を格納するオブジェクトを取得または設定します。
        /// </summary>
        public object タグ
        {
            get { return baseObject.Tag; }
            set { baseObject.Tag = value; }
        }

        /// <summary>
        /// この行に関連付けられているデータ行を取得します
        /// </summary>
        public object データ行
        {
            get 
            {
                // This is a direct cast. An unbound row has a null DataBoundItem and returns null,
                // while a row bound to anything other than a DataRowView, such as an item of a
                // List, throws InvalidCastException.
                DataRowView drv = (DataRowView)(this.baseObject.DataBoundItem);
                if (drv == null) return null;
                // Returns the underlying DataRow of the DataTable rather than the view.
                return drv.Row;
            }
        }

        /// <summary>
        /// 行内のセルの内容を格納する配列を取得または設定する
        /// </summary>
        public object[] 内容一覧
        {
            get 
            {
                // Values are collected in the order of the Cells collection, which follows column
                // Index, not the on-screen DisplayIndex.
                DataGridViewCellCollection cs = this.baseObject.Cells;

                List<object> result = new List<object>();

                for (int i = 0; i < cs.Count; i++)
                {
                    result.Add(cs[i].Value);
                }

                return result.ToArray();
            }
            set
            {
                // SetValues fills the cells from the first onward. With fewer values, the
                // remaining cells keep their contents; values beyond the cell count are dropped.
                this.baseObject.SetValues(value);
            }
        }

        /// <summary>
        /// DataGridViewCell オブジェクトの配列を取得する
        /// </summary>
        public DataGridViewCell[] セル一覧
        {
            get 
            {
                DataGridViewCellCollection cs = this.baseObject.Cells;

                // A new array is built on each read. Its entries are the row's own cell objects,
                // so changing a cell through it changes the grid, but replacing array entries does
                // not.
                DataGridViewCell[] result = new DataGridViewCell[cs.Count];

                for (int i = 0; i < cs.Count; i++)
                {
                    result[i] = cs[i];
                }

                return result;
            }
        }
        #endregion

        public override void SetBaseObject(object baseObject)
        {
            // A row created here belongs to no grid, so 親表部品 is null and 番号 is 0 until the row is
            // added to a grid's Rows.
            if (baseObject == null) baseObject = new DataGridViewRow();

            base.SetBaseObject(baseObject);
        }
    }
}
