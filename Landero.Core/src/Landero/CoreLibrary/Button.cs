/*
 * Wraps the WinForms Button so that each property here reads and writes one inherited Button
 * member with no extra logic, and one method raises a click from code. The constructor sets the
 * flat style to System, so the control starts with the operating-system look until 見た目 is changed.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    [ToolboxItem(false)]
    [種類]
    [ToolboxBitmap(typeof(Button))]
    public class ボタン : Button, ILanderoClass
    {
        public ボタン()
        {
            // With FlatStyle.System the operating system draws the button, and the Image and
            // ImageAlign values exposed below are not displayed until 見た目 is set to another style.
            FlatStyle = FlatStyle.System;
        }
        /// <summary>
        /// 押す
        /// </summary>
        [自分("を")]
        public void クリック()
        {
            // PerformClick raises Click only when the button can be selected, so a disabled or
            // hidden button does nothing here.
            PerformClick();
        }
        #region プロパティ

        /// <summary>
        /// 見た目
        /// </summary>
        public FlatStyle 見た目
        {
            get
            {
                return FlatStyle;
            }
            set
            {
                FlatStyle = value;
            }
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
        /// <summary>
        /// アクセスキー表示
        /// </summary>
        public bool アクセスキー表示
        {
            get { return UseMnemonic; }
            set { UseMnemonic = value; }
        }
        #endregion
    }
}
