/*
 * Wraps the WinForms CheckBox, mapping each property onto one inherited member and adding the
 * チェックされた event, which the CheckedChanged override raises ahead of the base handlers. The nested
 * 状態enum mirrors CheckState value for value, so a cast between the two keeps the meaning. チェック and
 * 状態 read the same underlying state, so setting 状態 to Indeterminate makes チェック read true.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    [DefaultEvent("チェックされた")]
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(CheckBox))]
    public class チェックボックス : CheckBox, ILanderoClass
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public チェックボックス()
        {
        }
        /// <summary>
        /// 状態enum
        /// </summary>
        [列挙体(typeof(CheckState))]
        public enum 状態enum
        {
            /// <summary>
            /// Each member takes the integer of its CheckState counterpart, so casting 状態enum.不確定
            /// to CheckState gives CheckState.Indeterminate.
            /// </summary>
            チェック = (int)CheckState.Checked,
            なし = (int)CheckState.Unchecked,
            不確定 = (int)CheckState.Indeterminate,
        }
        #region プロパティ
        /// <summary>
        /// チェックボックス位置
        /// </summary>
        public ContentAlignment チェックボックス位置
        {
            get { return CheckAlign; }
            set { CheckAlign = value; }
        }
        /// <summary>
        /// 状態
        /// </summary>
        public bool チェック
        {
            get { return Checked; }
            set { Checked = value; }
        }
        /// <summary>
        /// 中間状態を扱うか
        /// </summary>
        public bool 中間状態
        {
            // With ThreeState false, a click only toggles between checked and unchecked, though 状態
            // can still be set to Indeterminate from code.
            get { return ThreeState; }
            set { ThreeState = value; }
        }

        /// <summary>
        /// 状態
        /// </summary>
        public CheckState 状態
        {
            get { return CheckState; }
            set { CheckState = value; }
        }
        /// <summary>
        /// 文字揃え
        /// </summary>
        public ContentAlignment 文字配置
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }
        /// <summary>
        /// ボタン形状
        /// </summary>
        public bool ボタン形状
        {
            // Only Appearance.Button reads true, and every other Appearance value reads false;
            // setting false always writes Appearance.Normal.
            get { return Appearance == System.Windows.Forms.Appearance.Button; }//ボタン
            set { Appearance = (value) ? System.Windows.Forms.Appearance.Button : System.Windows.Forms.Appearance.Normal; }
        }
        /// <summary>
        /// 見た目
        /// </summary>
        public FlatStyle 見た目
        {
            get { return FlatStyle; }
            set { FlatStyle = value; }
        }
        #endregion
        #region イベント
        /// <summary>
        /// チェックされた
        /// </summary>
        public event EventHandler チェックされた;
        /// <summary>
        /// CheckedChanged時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // The null check skips raising when no handler is attached. The event follows
            // CheckedChanged, so it fires on unchecking as well as on checking, and its handlers
            // run before those attached to CheckedChanged.
            if (チェックされた != null)
            {
                チェックされた(this, e);
            }
            base.OnCheckedChanged(e);
        }
        #endregion
    }
}
