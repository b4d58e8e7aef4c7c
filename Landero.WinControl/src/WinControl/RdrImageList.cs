using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Landero.WinControl
{
    
    /// <summary>
    /// Wraps a WinForms ImageList and keeps a parallel list of source file paths indexed like the
    /// images.
    /// </summary>
    [非表示]
    public class RdrImageList : ILanderoClass
    {
        ImageList 本体;
        List<string> ファイル名リスト;
        public RdrImageList()
        {
            本体 = new ImageList();
            ファイル名リスト = new List<string>();
            // ImageList returns the same wrapped object, so this sets the colour depth of 本体
            // before any image is added.
            ImageList.ColorDepth = ColorDepth.Depth32Bit;
        }

        [自分("へ")]
        public int 追加([を]Image 画像, [として]string 画像名)
        {
            本体.Images.Add(画像名, 画像);
            // The index is computed as the last position, because the new image is appended at the
            // end.
            return 本体.Images.Count - 1;
        }

        public int Add(string filename)
        {
            string ext = System.IO.Path.GetExtension(filename);
            if (ext.EndsWith(".ico", StringComparison.CurrentCultureIgnoreCase))
            {
                本体.Images.Add(new Icon(filename));
            }
            else
            {
                本体.Images.Add(Image.FromFile(filename));
            }
            int index = 本体.Images.Count - 1;
            while (ファイル名リスト.Count <= index) ファイル名リスト.Add(null);
            ファイル名リスト[index] = filename;
            return index;
        }

        internal void 削除(string id)
        {
            本体.Images.RemoveByKey(id);
        }

        [自分("を")]
        public void クリア() { 本体.Images.Clear(); }
        internal bool 名前で画像を持っているか(string id)
        {
            return 本体.Images.ContainsKey(id);
        }
        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        public string GetFileName(int no)
        {
            // Gives null for slots padded in Add, and throws if no is past the list's end.
            return ファイル名リスト[no];
        }

        [IndexerName("items")]
        internal Image this[string e]
        {
            get { return 本体.Images[e]; }
        }

        public Color TransparentColor
        {
            get { return 本体.TransparentColor; }
            set { 本体.TransparentColor = value; }
        }
        public Size 大きさ
        {
            get
            {
                return 本体.ImageSize;
            }
            set
            {
                本体.ImageSize = value;
            }
        }

        public ImageList ImageList
        {
            get
            {
                return 本体;
            }
        }

        /// <summary>
        /// Resolves a key to an index, loading id as a file when it names an existing path.
        /// </summary>
        internal int 名前でインデックスを取得(string id)
        {
            if(本体.Images.ContainsKey(id))
            {
                return 本体.Images.IndexOfKey(id);
            }
            else
            {
                if(System.IO.File.Exists(id))
                {
                    return Add(id);
                } 
            }
            // 0 is returned when the key is unknown and no such file exists, so it cannot be told
            // apart from a real first image.
            return 0;
        }

        internal void クリアする()
        {
            本体.Images.Clear();
        }
    }
}
