/*
 * Wraps the WinForms Label so that each property reads and writes one inherited Label member,
 * grouped into content and appearance settings. The constructor turns AutoSize on, so by default
 * the label resizes to fit its text instead of keeping a fixed size.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;

namespace Landero.WinControl
{
    [ToolboxItem(false)]
    [ToolboxBitmap(typeof(Label))]
    public class ラベル : Label, ILanderoClass
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ラベル()
        {
            // This is the same AutoSize value that 自動調整 exposes; while it is true the text always
            // fits, so 語尾省略 shows no ellipsis.
            base.AutoSize = true;
        }
        #region プロパティ
        /// <summary>
        /// 内容
        /// </summary>
        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(UITypeEditor))]
        public string 内容
        {
            // The Editor attribute gives this property the multiline string editor in a property
            // grid, so line breaks can be entered into the Label's Text.
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>
        /// フォント
        /// </summary>
        public System.Drawing.Font フォント
        {
            get { return Font; }
            set { Font = value; }
        }
        /// <summary>
        /// AutoEllipsis
        /// </summary>
        public bool 語尾省略
        {
            get { return AutoEllipsis; }
            set { AutoEllipsis = value; }
        }
        /// <summary>
        /// 自動調整AutoSize
        /// </summary>
        public bool 自動調整
        {
            get { return AutoSize; }
            set { AutoSize = value; }
        }
        #region 見た目

        /// <summary>
        /// 背景画像
        /// </summary>
        public Image 背景画像
        {
            get { return BackgroundImage; }
            set { BackgroundImage = value; }
        }
        /// <summary>
        /// 枠BorderStyle
        /// </summary>
        public BorderStyle 枠
        {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }
        /// <summary>
        /// 見た目
        /// </summary>
        public FlatStyle 見た目
        {
            // With FlatStyle.System the operating system draws the label, and the Image set
            // through 画像 is not displayed.
            get { return FlatStyle; }
            set { FlatStyle = value; }
        }

        /// <summary>
        /// 絵
        /// </summary>
        [設定項目("画像", "絵")]
        public System.Drawing.Image 画像
        {
            get { return Image; }
            set { Image = value; }
        }
        /// <summary>
        /// 絵揃え実体
        /// </summary>
        public System.Drawing.ContentAlignment 画像配置
        {
            // ImageAlign and TextAlign place the image and the text independently within the
            // label's bounds, so both can land on the same spot and overlap.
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
            // With UseMnemonic on, an ampersand marks the next character as an access key and is
            // not drawn, while && shows a single ampersand.
            get { return UseMnemonic; }
            set { UseMnemonic = value; }
        }
        #endregion

        #endregion
    }
}
