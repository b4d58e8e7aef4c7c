/*
 * Extends 列部品 for check-box columns, exposing the three-state setting and the stored state values
 * at column level. SetBaseObject substitutes a new DataGridViewCheckBoxColumn for null and keeps
 * that same instance as a typed reference. A column created without an argument therefore still
 * has a working check-box column behind it.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// チェックボックスを使用する列部品
    /// </summary>
    [対応型(typeof(DataGridViewCheckBoxColumn))]
    [種類(DocUrl = "/data/grid/grid/checkcolumn.htm")]
    public class チェックボックス列部品 : 列部品
    {
        DataGridViewCheckBoxColumn baseCheckBoxColumn;

        /// <summary>
        /// 中間状態を識別する3ステート
        /// </summary>
        public bool 中間状態
        {
            // At column level the setting goes to the column's cell template and to the cells
            // already in the column, not to a single cell as in チェックボックスセル部品.
            get { return this.baseCheckBoxColumn.ThreeState; }
            set { this.baseCheckBoxColumn.ThreeState = value; }
        }

        /// <summary>
        ///  チェックボックスのチェック状態を格納値を設定
        /// </summary>
        public object チェック状態内容
        {
            get { return this.baseCheckBoxColumn.TrueValue; }
            set { this.baseCheckBoxColumn.TrueValue = value; }
        }

        /// <summary>
        /// チェックボックスの非チェック状態を格納する値を設定
        /// </summary>
        public object 非チェック状態内容
        {
            get { return this.baseCheckBoxColumn.FalseValue; }
            set { this.baseCheckBoxColumn.FalseValue = value; }
        }

        /// <summary>
        /// チェックボックスの中間状態を格納する値を設定
        /// </summary>
        public object 中間状態内容
        {
            get { return this.baseCheckBoxColumn.IndeterminateValue; }
            set { this.baseCheckBoxColumn.IndeterminateValue = value; }
        }

        public override void SetBaseObject(object baseObject)
        {
            if (baseObject == null) baseObject = new DataGridViewCheckBoxColumn();

            base.SetBaseObject(baseObject);
            this.baseCheckBoxColumn = baseObject as DataGridViewCheckBoxColumn;
        }
    }
}
