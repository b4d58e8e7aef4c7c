/*
 * Extends セル部品 for check-box cells by keeping a second reference of type DataGridViewCheckBoxCell.
 * That reference gives access to the three-state setting and to the values stored for the checked,
 * unchecked and indeterminate states. SetBaseObject fills it, so the properties here work only
 * after it has been called with a check-box cell.
 */
using System.Windows.Forms;


namespace Landero.Data
{
    /// <summary>
    /// チェックボックスで使用する表コントロールの値が表示されるセル
    /// </summary>
    [対応型(typeof(DataGridViewCheckBoxCell))]
    [種類(DocUrl = "/data/grid/grid/checkcell.htm")]
    public class チェックボックスセル部品 : セル部品
    {
        DataGridViewCheckBoxCell baseDataGridViewCheckBoxCell;

        /// <summary>
        /// 中間状態を識別する3ステート
        /// </summary>
        public bool 中間状態
        {
            get { return baseDataGridViewCheckBoxCell.ThreeState; }
            set { baseDataGridViewCheckBoxCell.ThreeState = value; }
        }

        /// <summary>
        ///  チェックボックスのチェック状態を格納値を設定
        /// </summary>
        public object チェック状態内容
        {
            // The value written into 内容 when the box is checked; 非チェック状態内容 and 中間状態内容 do the same
            // for the other two states.
            get { return baseDataGridViewCheckBoxCell.TrueValue; }
            set { baseDataGridViewCheckBoxCell.TrueValue = value; }
        }

        /// <summary>
        /// チェックボックスの非チェック状態を格納する値を設定
        /// </summary>
        public object 非チェック状態内容
        {
            get { return baseDataGridViewCheckBoxCell.FalseValue; }
            set { baseDataGridViewCheckBoxCell.FalseValue = value; }
        }

        /// <summary>
        /// チェックボックスの中間状態を格納する値を設定
        /// </summary>
        public object 中間状態内容
        {
            get { return baseDataGridViewCheckBoxCell.IndeterminateValue; }
            set { baseDataGridViewCheckBoxCell.IndeterminateValue = value; }
        }

        public override void SetBaseObject(object baseObject)
        {
            base.SetBaseObject(baseObject);
            // as yields null when the object is not a DataGridViewCheckBoxCell, and the properties
            // above then throw NullReferenceException.
            this.baseDataGridViewCheckBoxCell = baseObject as DataGridViewCheckBoxCell;
        }
    }
}
