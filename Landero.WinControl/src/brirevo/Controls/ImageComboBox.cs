/*
 * A ComboBox that draws its own entries, showing an image and styled text for each
 * ImageComboBoxItem. The constructor switches on owner drawing, which makes WinForms call
 * OnDrawItem for each entry. OnDrawItem takes the image from the ImageList, by index or by key, or
 * else from the item's own Image. It then draws the text after the image and grows ItemHeight to
 * fit the tallest image. Other entries, and drawing with no entry, get plain text shifted by the
 * ImageList's image width.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace brirevo.Controls
{
    public class ImageComboBox : ComboBox
    {
        #region 変数

        private ImageList imgList = null;

        #endregion

        #region プロパティ

        public ImageList ImageList
        {
            get
            {
                return imgList;
            }
            set
            {
                imgList = value;
            }
        }

        #endregion

        #region メソッド

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();

            // A negative index means there is no entry to draw, for example an empty selection.
            // The control's Text is shifted by the image width so it lines up with item text.
            if (e.Index < 0)
            {
                int w = 0;
                if (imgList != null)
                {
                    w = imgList.ImageSize.Width;
                }
                e.Graphics.DrawString(this.Text, e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + w, e.Bounds.Top);
            }
            else if (this.Items[e.Index] is ImageComboBoxItem) // ImageComboBoxItemならイメージを描画
            {
                ImageComboBoxItem item = (ImageComboBoxItem)this.Items[e.Index];
      // Transparent is the item's default and stands for "no colour set". In that case the
      // system's foreground colour is used.
      Color c = item.ForeColor != Color.FromKnownColor(KnownColor.Transparent) ? item.ForeColor : e.ForeColor;
        Font f = (item.Mark) ? new Font(e.Font, FontStyle.Bold) : e.Font;
        int idx;
        // ImageIndex wins over ImageKey. IndexOfKey returns -1 for a missing key, and that falls
        // through to the item's own Image below.
        if (item.ImageIndex != -1)
        {
          idx = item.ImageIndex;
        }
        else if (item.ImageKey != null && imgList != null)
        {
          idx = imgList.Images.IndexOfKey(item.ImageKey);
        }
        else
        {
          idx = -1;
        }
        int iw = 0, ih = 0;
        // With 16×16 list images, the text starts 17 pixels right of the left edge: the image
        // width plus a 1-pixel gap.
        if (idx != -1 && imgList != null)
        {
                    

        iw = imgList.ImageSize.Width;
        ih = imgList.ImageSize.Height;
        imgList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, idx);
        }
        else if (item.Image != null)
        {
         iw = item.Image.Width;
         ih = item.Image.Height;
         e.Graphics.DrawImage(item.Image, e.Bounds.Left, e.Bounds.Top);
        }
        // ItemHeight only ever grows. Because OwnerDrawFixed gives every entry the same height,
        // one tall image makes all rows taller from then on.
        if (ih > this.ItemHeight)
        {
         this.ItemHeight = ih;
        }
        // The text is measured with the control's Font and truncated to int, but drawn with f,
        // which may be bold. For example, an ItemHeight of 20 and a th of 13 give a top offset of
        // 3.5.
        float th = (int)e.Graphics.MeasureString(item.Text, this.Font).Height;
          e.Graphics.DrawString(item.Text, f, new SolidBrush(c), e.Bounds.Left + iw + 1, e.Bounds.Top + (this.ItemHeight - th) / 2);
            }
            else
      {
        // Entries that are not ImageComboBoxItem are shifted by the full image width whenever an
        // ImageList is set, without the 1-pixel gap.
        e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, new SolidBrush(e.ForeColor), e.Bounds.Left + (imgList != null ? imgList.ImageSize.Width : 0), e.Bounds.Top);
      }

            // The base call raises the DrawItem event, so subscribers can draw over this output.
            base.OnDrawItem(e);
        }

        public ImageComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        #endregion
    }

    /// <summary>
    /// コンボボックスに追加するアイテムの基本項目を持った型です。
    /// </summary>
    public class ImageComboBoxItem
    {
        #region 変数

        /// <summary>
        /// Transparent marks "no colour set", and OnDrawItem checks for exactly this value.
        /// </summary>
        private Color clr = Color.FromKnownColor(KnownColor.Transparent);
        private string txt;
        /// <summary>
        /// -1 means "no index", which lets ImageKey or Image be used instead.
        /// </summary>
        private int int32 = -1;
        private string key;
        private Image img;
        private bool mrk;
        private object tag;

        #endregion

        #region プロパティ

        /// <summary>
        /// アイテムの文字色を設定します。
        /// </summary>
        public Color ForeColor
        {
            get
            {
                return clr;
            }
            set
            {
                clr = value;
            }
        }
        /// <summary>
        /// アイテムの画像インデックスを返します
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return int32;
            }
            set
            {
                int32 = value;
            }
        }
        /// <summary>
        /// アイテムの画像キーを返します
        /// </summary>
        public string ImageKey
        {
            get
            {
                return key;
            }
            set
            {
                key = value;
            }
        }
        public bool Mark
        {
            get
            {
                return mrk;
            }
            set
            {
                mrk = value;
            }
        }
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }
        /// <summary>
        /// アイテムが持つ画像を返します。
        /// </summary>
        public Image Image
        {
            get
            {
                return img;
            }
            set
            {
                img = value;
            }
        }
        /// <summary>
        /// アイテムの見出し文字列を返します
        /// </summary>
        public string Text
        {
            get
            {
                return txt;
            }
            set
            {
                txt = value;
            }
        }

        #endregion

        #region メソッド

        /// <summary>
        /// ComboBox uses ToString for an entry's text, so a null text shows as empty.
        /// </summary>
        public override string ToString()
        {
            return txt;
        }

        public ImageComboBoxItem()
        {
        }
        public ImageComboBoxItem(string text)
        {
            this.txt = text;
        }
        /// <summary>
        /// Each constructor sets at most one image source. The others keep their defaults: -1,
        /// null, null.
        /// </summary>
        public ImageComboBoxItem(string text, int imageIndex)
        {
            txt = text;
            int32 = imageIndex;
        }
        public ImageComboBoxItem(string text, string imageKey)
        {
            txt = text;
            key = imageKey;
        }
        public ImageComboBoxItem(string text, Image image)
        {
            txt = text;
            img = image;
        }

        #endregion
    }
}
