/*
 * Wraps a Windows Forms StatusBarPanel so its text, tooltip, width, icon, border and alignment are
 * read and set through Japanese-named properties, each passing straight to the base property; two
 * nested enums mirror the library's border and auto-size enums.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl {
    /// <summary>
    /// Keeps this type out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class ステータスバー項目:StatusBarPanel, ILanderoClass {
        public ステータスバー項目() {

        }
        public System.String 内容 {
            get { return this.Text; }
            set {
                this.Text = value;
            }
        }
        public System.String 説明 {
            get { return ToolTipText; }
            set {
                ToolTipText = value;
            }
        }
        public int 幅 {
            get { return this.Width; }
            set {
                Width = value;
            }
        }
        /// <summary>
        /// The panel's MinWidth; Windows Forms also uses it as the smallest value 幅 can take.
        /// </summary>
        public int 最小幅 {
            get { return this.MinWidth; }
            set {
                MinWidth = value;
            }
        }
        public Icon アイコン {
            get { return Icon; }
            set { Icon = value; }
        }
        /// <summary>
        /// Numbers match StatusBarPanelBorderStyle (None 1, Raised 2, Sunken 3), so a cast converts
        /// either way.
        /// </summary>
        [列挙体(typeof(StatusBarPanelBorderStyle))]
        public enum 境界線enum {
            なし = 1,
            浮き出し = 2,
            くぼみ = 3,
        }
        public StatusBarPanelBorderStyle 境界線 {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }
        /// <summary>
        /// Alignment positions the panel's text as well as its icon, so changing it moves both.
        /// </summary>
        public HorizontalAlignment アイコン位置 {
            get {
                return Alignment;
            }
            set {
                Alignment = value;
            }
        }
        /// <summary>
        /// Members are listed in a different order, but their numbers match StatusBarPanelAutoSize
        /// (None 1, Spring 2, Contents 3).
        /// </summary>
        [列挙体(typeof(StatusBarPanelAutoSize))]
        public enum 自動調整enum {

            // 概要:
            //     パネルは文字サイズによって、自動的にサイズが変更されます。
            文字サイズ = 3,
            //
            // 概要:
            //     パネルは自動的にサイズが変更されません。これは既定値です。
            なし = 1,
            //
            // 概要:
            //     パネルはステータス バー全体を埋めるように、自動的にサイズが変更されます。
            最大 = 2,
        }
    }
}
