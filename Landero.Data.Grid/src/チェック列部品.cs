/*
 * Wraps a WinForms DataGridViewCheckBoxColumn as a column part. Its properties read and write the
 * column's three-state flag and its checked, unchecked and indeterminate cell values directly.
 * SetBaseObject must run first, since it sets the field they all use.
 */
using Landero;

namespace Landero.Data
{
    /// <summary>
    /// チェック列部品を定義します。
    /// </summary>
    [対応型(typeof(System.Windows.Forms.DataGridViewCheckBoxColumn))]
    public class チェック列部品 : 列部品
    {
        /// <summary>
        /// Wrapped column; null until SetBaseObject runs, so property access before then throws.
        /// </summary>
        System.Windows.Forms.DataGridViewCheckBoxColumn w;

        /// <summary>
        /// ３状態が付与されているかどうかを取得または設定する固有プロパティです
        /// </summary>
        public bool 中間状態
        {
            get { return w.ThreeState; }
            set { w.ThreeState = value; }
        }

        /// <summary>
        /// チェック状態時の内容を取得または設定する固有プロパティです
        /// </summary>
        public object チェック状態内容
        {
            get { return w.TrueValue; }
            set { w.TrueValue = value; }
        }

        /// <summary>
        /// 非チェック状態時の内容を取得または設定する固有プロパティです
        /// </summary>
        public object 非チェック状態内容
        {
            get { return w.FalseValue; }
            set { w.FalseValue = value; }
        }

        /// <summary>
        /// 中間状態時の内容を取得または設定する固有プロパティです
        /// </summary>
        public object 中間状態内容
        {
            get { return w.IndeterminateValue; }
            set { w.IndeterminateValue = value; }
        }

        /// <summary>
        /// 基部オブジェクトを設定します。
        /// </summary>
        /// <param name="baseObject">基部オブジェクト。</param>
        public override void SetBaseObject(object baseObject)
        {
            // With no object given, a new check box column is created and wrapped.
            if (baseObject == null) baseObject = new System.Windows.Forms.DataGridViewCheckBoxColumn();

            base.SetBaseObject(baseObject);

            // The as-cast leaves w null for any other type, though the base class still keeps that
            // object.
            w = baseObject as System.Windows.Forms.DataGridViewCheckBoxColumn;
        }
    }
}
