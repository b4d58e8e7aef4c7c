/*
 * Wraps the WinForms RadioButton: properties map one to one onto inherited members, 選択 selects the
 * button from code, and the 選択された event fires only when the button becomes checked. In a group
 * with AutoCheck on, checking one button unchecks its siblings, which raises CheckedChanged on
 * them too, and the override filters those unchecking calls out.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    [DefaultEvent("選択された")]
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(RadioButton))]
    public class オプション : RadioButton, ILanderoClass
    {
        public オプション()
        {
        }
        #region メソッド
        /// <summary>
        /// 選択する
        /// </summary>
        [自分("を")]
        public void 選択()
        {
            // Setting Checked to true goes through OnCheckedChanged, so 選択された fires unless the
            // button was already checked, in which case nothing changes and no event is raised.
            Checked = true;
        }
        #endregion
        #region プロパティ

        /// <summary>
        /// 状態
        /// </summary>
        public bool 状態
        {
            get { return Checked; }
            set { Checked = value; }
        }
        /// <summary>
        /// チェックボックス
        /// </summary>
        public bool 自動チェック
        {
            // When AutoCheck is false, a click neither checks this button nor unchecks the others,
            // so only code such as 選択 changes the state.
            get { return AutoCheck; }
            set { AutoCheck = value; }
        }
        /// <summary>
        /// チェックボックス位置
        /// </summary>
        public ContentAlignment チェックボックス位置
        {
            get { return CheckAlign; }
            set { CheckAlign = value; }
        }

        /// <summary>
        /// ボタン形状
        /// </summary>
        public bool ボタン形状
        {
            // Only Appearance.Button reads true; setting false always writes Appearance.Normal.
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

        /// <summary>
        /// 絵
        /// </summary>
        [設定項目("画像", "絵")]
        public System.Drawing.Image 画像
        {
            get
            {
                return Image;
            }
            set
            {
                Image = value;
            }
        }
        /// <summary>
        /// 絵揃え実体
        /// </summary>
        public System.Drawing.ContentAlignment 画像配置
        {
            get { return ImageAlign; }
            set { ImageAlign = value; }
        }

        /// <summary>
        /// 文字揃え
        /// </summary>
        public System.Drawing.ContentAlignment 文字配置
        {
            get { return TextAlign; }
            set { TextAlign = value; }
        }

        #endregion
        #region イベント
        /// <summary>
        /// 選択された
        /// </summary>
        public event EventHandler 選択された;
        /// <summary>
        /// CheckedChanged時に発生
        /// </summary>
        /// <param name="e">システムから渡されます。</param>
        protected override void OnCheckedChanged(EventArgs e)
        {
            // Checked is read after the change, so only the move to checked raises 選択された and a
            // button losing its selection to a sibling stays silent. The event is raised before
            // base.OnCheckedChanged runs the CheckedChanged handlers.
            if (選択された != null && Checked)
            {
                選択された(this, e);
            }
            base.OnCheckedChanged(e);
        }
        #endregion
    }
}
