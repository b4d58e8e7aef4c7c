/*
 * A toolbar button that keeps its own click event, raised through an internal call, and exposes
 * its text, pushed state and an image held in the parent toolbar's image list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace Landero.WinControl {
    [ToolboxItem(false)]
    [種類]
    public class ツールバー項目:ToolBarButton, ILanderoClass {
        /// <summary>
        /// Handler chain built by the accessors below; null until a handler is added.
        /// </summary>
        EventHandler クリックハンドラ;

        public ツールバー項目() {

        }

        public event EventHandler クリックされた {
            add {
                クリックハンドラ = (EventHandler)System.Delegate.Combine(クリックハンドラ, value);
            }
            remove {
                クリックハンドラ = (EventHandler)System.Delegate.Remove(クリックハンドラ, value);
            }
        }
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        internal void 呼び出し() {
            if (クリックハンドラ != null) {
                クリックハンドラ(this, new EventArgs()); ;
            }
        }
        public System.String 内容 {
            get { return this.Text; }
            set {
                this.Text = value;
            }
        }
        public System.Boolean 押されている {
            get { return this.Pushed; }
            set {
                this.Pushed = value;
            }
        }

        /// <summary>
        /// The parent must be a シンプルツールバー, since the image property reads and adds images through
        /// its image list.
        /// </summary>
        シンプルツールバー toolbar {
            get {
                return (シンプルツールバー)this.Parent;
            }
        }

        [設定項目(new String[] { "画像", "絵" })]
        public System.Drawing.Image 画像 {
            get {
                return toolbar.GetImageListObject().GetImageList().Images[ImageIndex];
            }
            set {
                // Adds the image with an empty key, then points ImageIndex at the index returned.
                Int32 res = toolbar.GetImageListObject().追加(value, "");
                ImageIndex = res;
            }
        }
    }
}
