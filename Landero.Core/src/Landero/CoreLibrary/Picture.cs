/*
 * Wraps the WinForms PictureBox with a private drawing surface, cvs, kept apart from the displayed
 * Image. GetCanvas hands out a Graphics on cvs and grows it to the control size while keeping its
 * earlier pixels. OnPaint copies the clipped region of cvs to the screen between BeforePaint and
 * AfterPaint, then lets base.OnPaint draw Image on top. Saving and printing use cvs first and fall
 * back to Image, clearing fills both, and 開く and 非同期で開く load Image from a file, wrapping failures
 * in LanderoException.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
    [ToolboxItem(false)]
    [種類]
    [ToolboxBitmap(typeof(PictureBox))]
    public class ピクチャー : PictureBox, ILanderoClass, ILanderoCanvas
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ピクチャー()
        {
            // AutoSize makes the control take the size of a loaded Image, and GetCanvas then sizes
            // cvs from that control size.
            SizeMode = PictureBoxSizeMode.AutoSize;
        }
        /// <summary>
        /// Paint時に発生
        /// </summary>
        public event PaintEventHandler AfterPaint;
        /// <summary>
        /// Invalidate時に発生
        /// </summary>
        public event PaintEventHandler BeforePaint;
        /// <summary>
        /// キャンバスを取得
        /// </summary>
        /// <returns>キャンバスなGraphicsを返します</returns>
        [除外]
        public System.Drawing.Graphics GetCanvas()
        {
            // Each call creates a new Graphics, which the caller owns and disposes.
            Graphics g;
            //フレームが大きくなった時は、拡大する
            if (cvs != null && cvs.Width >= Width && cvs.Height >= Height)
            {
                // An existing canvas at least as wide and as tall as the control is reused as is,
                // and cvs is never shrunk, so a 300×200 canvas on a 100×100 control stays 300×200.
                g = System.Drawing.Graphics.FromImage(cvs);
            }
            else
            {
                // Otherwise a new bitmap the size of the control replaces cvs. For example, a
                // 100×100 canvas with the control now 150×80 becomes a 150×80 bitmap: the old
                // pixels are drawn at the origin, and old rows 80 to 99 are cut off.
                var old = cvs;
                cvs = new System.Drawing.Bitmap(Size.Width, Size.Height);
                g = Graphics.FromImage(cvs);
                if (old == null)
                {
                    // A first canvas is filled with transparent pixels, so areas that are never
                    // drawn leave the control's background visible.
                    g.Clear(Color.Transparent);
                }
                else 
                {
                    //前の画像を原寸で貼り付ける
                    g.DrawImageUnscaled(old, Point.Empty);
                }
            }
            return g;
        }
        /// <summary>
        /// 画像を取得、設定します
        /// </summary>
        [除外]
        public Image CanvasImage
        {
            get
            {
                return cvs;
            }
            set
            {
                // The setter replaces cvs without resizing or copying; the next GetCanvas reuses
                // it if it covers the control and otherwise copies it into a new control-sized
                // bitmap.
                cvs = value;
            }
        }
        #region i/o
        /// <summary>
        /// 画像を背景色で塗りつぶす
        /// </summary>
        [動詞("すべて消す", "クリア")]
        [自分("を")]
        public void すべて消す()
        {
            // Both Image and cvs are filled with BackColor. No Invalidate follows, so the change
            // appears at the next repaint.
            if (Image != null)
            {
                Graphics.FromImage(Image).Clear(BackColor);
            }
            if (cvs != null)
            {
                Graphics.FromImage(cvs).Clear(BackColor);
            }
        }
        /// <summary>
        /// 画像をファイルに保存
        /// </summary>
        /// <param name="ファイル名">画像を保存するファイル名</param>
        [自分("を")]
        public void 保存([へ]string ファイル名)
        {
            // cvs takes priority, so when both exist only the canvas is saved; with neither
            // present nothing is written and no error is raised.
            if (cvs != null)
            {
                cvs.Save(ファイル名);
            }
            else if (Image != null)
            {
                Image.Save(ファイル名);
            }
        }
        /// <summary>
        /// ファイルから画像を開く
        /// </summary>
        /// <param name="ファイル名">開くファイル名。省略したら、ファイル名プロパティの値を使用します</param>
        [自分("へ")]
        public void 開く([を, 省略]string ファイル名)
        {
            // A null name falls back to ImageLocation, the path also exposed as ファイル名.
            if (ファイル名 == null)
            {
                ファイル名 = ImageLocation;
            }
            try
            {
                // Load reads the file synchronously and sets ImageLocation to it; any exception is
                // rethrown as a LanderoException built from the original.
                Load(ファイル名);
            }
            catch (Exception ex)
            {
                throw new LanderoException(ex);
            }
        }
        /// <summary>
        /// うまく非同期で
        /// </summary>
        /// <param name="ファイル名"></param>
        [手順("開く"), 補語("非同期で"), 自分("へ")]
        public void 非同期で開く([を, 省略]string ファイル名)
        {
            if (ファイル名 == null)
            {
                ファイル名 = ImageLocation;
            }
            try
            {
                // LoadAsync returns at once and the load runs in the background, so only errors
                // raised while starting reach this catch, and failures during loading are reported
                // through LoadCompleted.
                LoadAsync(ファイル名);
            }
            catch (Exception ex)
            {
                throw new LanderoException(ex);
            }
        }
        /// <summary>
        /// 非同期のロードをキャンセルする
        /// </summary>
        public void 中止()
        {
            // CancelAsync stops a load begun by 非同期で開く and has no effect on a synchronous Load.
            CancelAsync();
        }
        #endregion
        #region Print


        /// <summary>
        /// Printドキュメント
        /// </summary>
        System.Drawing.Printing.PrintDocument pd;
        /// <summary>
        /// 印刷停止ダイアログを起動してから印刷
        /// </summary>
        [手順("印刷"), 補語("確認して"), 自分("を")]
        public void 確認して印刷()
        {
            //印刷ダイアログを表示
            var pdg = new PrintDialog();
            // The document is created once and kept, so the printer chosen in the dialog stays in
            // its PrinterSettings and is used by the 印刷 call that follows.
            if (pd == null)
            {
                pd = new System.Drawing.Printing.PrintDocument();
            }
            pdg.Document = pd;
            // Cancel returns without printing; any other result goes on to print.
            if (pdg.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            印刷();
        }
        /// <summary>
        /// ただ単純に 印刷するよ
        /// </summary>
        [手順("印刷"), 自分("を")]
        public void 印刷()
        {
            if (pd == null)
            {
                pd = new System.Drawing.Printing.PrintDocument();
            }
            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(pd_PrintPage);
            // Print runs synchronously, raising PrintPage once per page until HasMorePages is
            // false.
            pd.Print();
        }

        /// <summary>
        /// 印刷の発生イベント
        /// </summary>
        /// <param name="sender">システムが渡します。</param>
        /// <param name="e">システムが渡します。</param>
        void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            // The canvas is printed in preference to Image, stretched to fill the page's margin
            // bounds whatever its aspect ratio, and HasMorePages false makes this a single-page
            // job.
            e.Graphics.DrawImage(cvs ?? Image, e.MarginBounds);
            e.HasMorePages = false;
        }
        /// <summary>
        /// 印刷
        /// </summary>
        public void 印刷([を] string value)
        {
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// 画像
        /// </summary>
        public Image 画像
        {
            get { return Image; }
            set { Image = value; }
        }
        /// <summary>
        /// 表示画像のもとになるファイル名
        /// </summary>
        [非生成]
        public string ファイル名
        {
            // Setting ImageLocation starts loading from that path, asynchronously unless
            // WaitOnLoad is true.
            get { return ImageLocation; }
            set { ImageLocation = value; }
        }
        /// <summary>
        /// 枠
        /// </summary>
        public BorderStyle 枠
        {
            get { return BorderStyle; }
            set { BorderStyle = value; }
        }
        /// <summary>
        /// 自動調整
        /// </summary>
        public PictureBoxSizeMode 自動調整
        {
            get { return SizeMode; }
            set { SizeMode = value; }
        }
        /// <summary>
        /// エラー画像
        /// </summary>
        [非生成]
        public Image エラー画像
        {
            get { return ErrorImage; }
            set { ErrorImage = value; }
        }
        /// <summary>
        /// 初期化画像
        /// </summary>
        [非生成]
        public Image 読み込み画像
        {
            get { return InitialImage; }
            set { InitialImage = value; }
        }
        /// <summary>
        /// Load処理を同期的に処理するか
        /// </summary>
        public bool 同期読み込み
        {
            // WaitOnLoad decides whether setting ファイル名 blocks until the image has loaded.
            get { return WaitOnLoad; }
            set { WaitOnLoad = value; }
        }
        #endregion
        /// <summary>
        /// 再描画イベント
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            //オーバーライド
            if (cvs != null)
            {
                //BeforePaint
                if (BeforePaint != null)
                {
                    // Both events fire only when a canvas exists, and they receive the same
                    // PaintEventArgs as the base painting.
                    BeforePaint(this, e);
                }
                Graphics g = e.Graphics;
                // Source and destination are both the clip rectangle, so pixels are copied one to
                // one at the same coordinates and only the invalidated area is redrawn.
                g.DrawImage(cvs, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
                //AfterPaint
                if (AfterPaint != null)
                {
                    AfterPaint(this, e);
                }
            }
            // base.OnPaint runs after the canvas is drawn, so the PictureBox Image is painted over
            // it and Paint handlers run last.
            base.OnPaint(e);
        }
        /// <summary>
        /// The off-screen drawing surface, null until GetCanvas or CanvasImage sets it.
        /// </summary>
        Image cvs;
        #region ILanderoCanvas メンバ

        /// <summary>
        /// The explicit ILanderoCanvas members forward to the Control members of the same name, so
        /// callers holding the interface can request repaints and change visibility.
        /// </summary>
        void ILanderoCanvas.Invalidate(Rectangle rc)
        {
            this.Invalidate(rc);
        }

        void ILanderoCanvas.Invalidate()
        {
            this.Invalidate();
        }

        bool ILanderoCanvas.Visible
        {
            get
            {
                return this.Visible;
            }
            set
            {
                this.Visible = value;
            }
        }
        /// <summary>
        /// 自動調整
        /// </summary>
        [列挙体(typeof(PictureBoxSizeMode))]
        public enum 自動調整enum
        {
            /// <summary>
            /// Values mirror PictureBoxSizeMode, so a cast keeps the meaning; Zoom has no entry
            /// here.
            /// </summary>
            なし = (int)System.Windows.Forms.PictureBoxSizeMode.Normal,
            自動調整 = (int)System.Windows.Forms.PictureBoxSizeMode.AutoSize,
            中央 = (int)System.Windows.Forms.PictureBoxSizeMode.CenterImage,
            拡大縮小 = (int)System.Windows.Forms.PictureBoxSizeMode.StretchImage,
        }

        #endregion
    }
}
