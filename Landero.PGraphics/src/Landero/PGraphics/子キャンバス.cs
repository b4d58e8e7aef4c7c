/*
 * Implements a canvas shape that holds its own ordered list of child shapes and draws them inside
 * its rectangle on a parent canvas. Render paints the background, border and any CanvasDrawer
 * content, then each visible child on the current page in list order, so later children appear on
 * top. Mouse events go the other way: the list is searched from the end and only the first child
 * under the point receives the event. The factory methods build each shape with this canvas as
 * parent and append it through 加える, which asks the parent chain to redraw. The same Render is
 * reused for printing, for drawing into an Image and for the 図形画像 snapshot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Landero.WinControl;
using Strings;

namespace Landero.PGraphics
{
    /// <summary>
    /// 子キャンバスを表示する部品です。
    /// </summary>
    [種類(
        DocUrl = "/pgraphics/canvas/subcanvas.htm"
    )]
    public class 子キャンバス : キャンバス図形, ICanvasContainer, ICanvasParent, IDrawPanel
    {
        /// <summary>
        /// Child shapes in z-order: index 0 is drawn first (bottom), the last entry is drawn last
        /// and is the first one tested for mouse hits.
        /// </summary>
        List<キャンバス図形> 図形一覧リスト = new List<キャンバス図形>();
        Font フォント描画;
        /// <summary>
        /// Backing delegate for 再描画された; it is raised at the start of every Render call, before
        /// anything is drawn.
        /// </summary>
        EventHandler 再描画パネル_;
        public event EventHandler 再描画された
        {
            add { this.再描画パネル_ += value; }
            remove { this.再描画パネル_ -= value; }
        }

        /// <summary>
        /// Created on the first print call and then reused, so printer settings applied by one call
        /// carry over to the next.
        /// </summary>
        PrintDocument 印刷ドキュメント;
        /// <summary>
        /// When true, drawing is clipped to this canvas's rectangle; the public property はみ出し描画
        /// exposes the inverse of this value.
        /// </summary>
        bool はみ出して描く;

        /// <summary>
        /// Stays null until GetDrawer is first called; once set, its content is drawn beneath the
        /// child shapes.
        /// </summary>
        CanvasDrawer 描画情報;

        public 子キャンバス(ICanvasContainer parent) : base(parent)
        {
            // The font is taken from the parent when the canvas is built.
            this.フォント描画 = parent.フォント;
        }

        [除外]
        override public void Render(Graphics g, Point offset, float parentZoom)
        {
            // Listeners run before the canvas draws, so anything they change is already visible in
            // this pass.
            this.再描画パネル_?.Invoke(this, EventArgs.Empty);

            float x = this.location.X;
            float y = this.location.Y;
            Size size = this.大きさ;
            float LineWidth = this.fude.Pen.Width;
            float Width = size.Width;
            float Height = size.Height;

            //ズーミング
            this.Zooming(ref x, ref y, ref Width, ref Height, offset, parentZoom);

            //回転
            if (this.angle != 0)
            {
                // Rotation is applied to the Graphics itself, so background, border and children
                // are all rotated together and must be undone by ResetRotate at the end.
                this.ApplyRotate(g, x, y, Width, Height, offset);
            }

            // The incoming clip is saved so the temporary clip to this rectangle can be restored
            // for the parent's later drawing.
            Region clip = g.Clip;
            if (はみ出して描く)
            {
                g.Clip = new Region(new RectangleF(x, y, Width, Height));
            }

            //キャンバスの背景を塗る
            if (this.HasBackGround)
            {
                // Width and height are reduced by the pen width; with a 100x50 canvas and a
                // 2-pixel pen the fill covers 98x48.
                g.FillRectangle(this.hake.Brush, x, y, Width - LineWidth, Height - LineWidth);
            }

            //キャンバスの外線を引く
            if (this.HasLinePen)
            {
                g.DrawRectangle(this.fude.Pen, x, y, Width - LineWidth, Height - LineWidth);
            }

            //キャンバスに直接書かれた図形を描画
            if (this.描画情報 != null)
            {
                this.描画情報.Draw(g, Rectangle.Empty, new Point((int)x, (int)y));
            }

            // Children receive the zoomed top-left corner of this canvas as their origin, so their
            // own locations are relative to it.
            Point Origin = new Point((int)x, (int)y);

            int 描画ページ = this.parent.描画ページ;
            //子図形の描画
            for (int i = 0; i < this.図形一覧リスト.Count; i++)
            {
                キャンバス図形 shape = this.図形一覧リスト[i];
                // Page filtering applies only when both the parent's page and the shape's page are
                // positive; a page of 0 on either side means the shape is drawn on every page. For
                // example page 2 skips a shape on page 3 but keeps one on page 0.
                if (描画ページ > 0 && shape.ページ > 0 && shape.ページ != 描画ページ)
                {
                    continue;
                }
                if (shape.表示)
                {
                    shape.Render(g, Origin, parentZoom);
                }
            }

            if (this.はみ出して描く)
            {
                g.Clip = clip;
            }

            //回転を戻す
            if (this.angle != 0)
            {
                this.ResetRotate(g);
            }
        }

        [除外]
        override public bool IsOn(Point point)
        {
            // Hit testing uses the unzoomed location and size, and both edges are inclusive: a
            // 10x10 canvas at (5,5) accepts points from (5,5) to (15,15).
            if (!this.visible)
            {
                return false;
            }

            if (point.X < this.location.X || point.Y < this.location.Y)
            {
                return false;
            }
            if (this.location.X + this.大きさ.Width < point.X || this.location.Y + this.大きさ.Height < point.Y)
            {
                return false;
            }
            return true;
        }
        [除外]
        public Point GetAbsolute(Point child)
        {
            // Adds this canvas's offset and then repeats up the parent chain until a canvas
            // without a parent returns the accumulated point.
            Point parent = new Point(this.location.X + child.X, this.location.Y + child.Y);
            if (this.parent != null)
            {
                return this.parent.GetAbsolute(parent);
            }
            return parent;
        }
        protected virtual Point GetRelative(Point point)
        {
            // The point is shifted by this canvas's 横 and 縦 before each axis is converted with A
            // using the matching component of bl.
            SizeF size = キャンバス図形.bl;
            return new Point(
                キャンバス図形.A(point.X - this.横, size.Width),
                キャンバス図形.A(point.Y - this.縦, size.Height));
        }
        override internal bool RouteMouseDown(MouseEventArgs e)
        {
            // The event is rebuilt with converted coordinates so children can hit-test against it;
            // button, click count and wheel delta are kept.
            Point p = this.GetAbsolute(e.Location);
            MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);

            bool handled = false;
            // Searching from the end gives the topmost child priority; once one child is hit, the
            // event is treated as handled whatever that child returns.
            for (int i = this.図形一覧リスト.Count - 1; i > -1; i--)
            {
                キャンバス図形 shape = this.図形一覧リスト[i];
                if (shape.IsOn(p))
                {
                    handled = true;
                    shape.RouteMouseDown(args);
                    break;
                }
            }
            if (handled)
            {
                return true;
            }

            // Only when no child was hit does this canvas handle the press itself, with the
            // original unconverted event.
            return base.RouteMouseDown(e);
        }
        override internal bool RouteMouseMove(MouseEventArgs e)
        {
            Point p = this.GetAbsolute(e.Location);
            MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);

            bool handled = false;
            for (int i = this.図形一覧リスト.Count - 1; i > -1; i--)
            {
                キャンバス図形 shape = this.図形一覧リスト[i];
                if (shape.IsOn(p))
                {
                    handled = true;
                    shape.RouteMouseMove(args);
                    break;
                }
            }
            if (handled)
            {
                return true;
            }

            return base.RouteMouseMove(e);
        }
        override internal bool RouteMouseUp(MouseEventArgs e)
        {
            // Mouse-up converts the point with GetRelative rather than GetAbsolute, unlike press
            // and move.
            Point p = this.GetRelative(e.Location);
            MouseEventArgs args = new MouseEventArgs(e.Button, e.Clicks, p.X, p.Y, e.Delta);

            bool handled = false;
            for (int i = this.図形一覧リスト.Count - 1; i > -1; i--)
            {
                キャンバス図形 shape = this.図形一覧リスト[i];
                if (shape.IsOn(p))
                {
                    // A child that returns false leaves handled unset, so the release falls
                    // through to this canvas's own handling below.
                    if (!shape.RouteMouseUp(args))
                    {
                        break;
                    }
                    handled = true;
                    break;
                }
            }
            // Returns false only when no child accepted the release and the base handler also
            // declined it.
            if (!handled && !base.RouteMouseUp(args))
            {
                return false;
            }
            return true;
        }

        [説明("四角形を描きます")]
        [自分へ]
        [手順名("四角形を", "描く")]
        public 四角形図形 四角形を描く()
        {
            四角形図形 shape = new 四角形図形(this);
            // Appending puts the new shape above all existing children and triggers a redraw
            // through the parent chain; the same pattern holds for every factory method below.
            this.加える(shape);
            return shape;
        }

        [説明("四角形を描きます")]
        [自分へ]
        [手順名("角丸矩形を", "描く")]
        public 角丸矩形 角丸矩形を描く()
        {
            角丸矩形 shape = new 角丸矩形(this);
            this.加える(shape);
            return shape;
        }

        [説明("線を描きます")]
        [自分へ]
        [補語("線を")]
        [動詞("描く", "引く")]
        public 線図形 線を描く()
        {
            線図形 shape = new 線図形(this);
            this.加える(shape);
            return shape;
        }
        [説明("曲線を描きます")]
        [自分へ]
        [手順名("曲線を", "描く")]
        public 曲線図形 曲線を描く()
        {
            曲線図形 shape = new 曲線図形(this);
            this.加える(shape);
            return shape;
        }
        [説明("連続線を描きます")]
        [自分へ]
        [手順名("連続線を", "描く")]
        public 連続線図形 連続線を描く()
        {
            連続線図形 shape = new 連続線図形(this);
            this.加える(shape);
            return shape;
        }

        [説明("円を描きます")]
        [自分へ]
        [手順名("円を", "描く")]
        public 円図形 円を描く()
        {
            円図形 shape = new 円図形(this);
            this.加える(shape);
            return shape;
        }
        [説明("円を描きます")]
        [自分へ]
        [手順名("扇を", "描く")]
        public 扇形図形 扇を描く()
        {
            扇形図形 shape = new 扇形図形(this);
            this.加える(shape);
            return shape;
        }
        [説明("円弧を描きます")]
        [自分へ]
        [手順名("円弧を", "描く")]
        public 円弧図形 円弧を描く()
        {
            円弧図形 shape = new 円弧図形(this);
            this.加える(shape);
            return shape;
        }

        [説明("多角形を描きます")]
        [自分へ]
        [手順名("多角形を", "描く")]
        public 多角形図形 多角形を描く()
        {
            多角形図形 shape = new 多角形図形(this);
            this.加える(shape);
            return shape;
        }

        [説明("文字を書きます")]
        [自分へ]
        [補語("文字を")]
        [動詞("書く", "描く")]
        public キャンバス文字 文字を書く([というAttribute][省略] string 内容)
        {
            キャンバス文字 shape = new キャンバス文字(this, 内容);
            this.加える(shape);
            return shape;
        }

        [説明("画像を描きます")]
        [自分へ]
        [手順名("画像を", "描く")]
        public 画像図形 画像を描く()
        {
            画像図形 shape = new 画像図形(this);
            this.加える(shape);
            return shape;
        }

        [説明("画像を描きます")]
        [自分へ]
        [手順名("画像を", "描く")]
        public 画像図形 画像を描く([からAttribute] Image 画像)
        {
            画像図形 shape = new 画像図形(this);
            shape.画像 = 画像;
            this.加える(shape);
            return shape;
        }

        [説明("画像を描きます")]
        [自分へ]
        [手順名("描く")]
        public 画像図形 描く([をAttribute] Image 画像)
        {
            画像図形 shape = new 画像図形(this);
            shape.画像 = 画像;
            this.加える(shape);
            return shape;
        }

        [説明("指定したキャンバスの中に子のキャンバスを作ります")]
        [自分へ]
        [手順名("子キャンバスを", "作る")]
        public 子キャンバス 子キャンバスを作る()
        {
            // A nested canvas gets this canvas as its parent, so its coordinates, page number and
            // redraw requests go through this canvas.
            子キャンバス shape = new 子キャンバス(this);
            this.加える(shape);
            return shape;
        }

        [説明("パネル上から指定した部品を消します")]
        [自分を]
        [動詞("すべて消す", "クリア")]
        public void クリア()
        {
            // Removes the children without calling AutoRedraw, unlike 加える.
            this.図形一覧リスト.Clear();
        }

        [説明("キャンバスの直下に含まれる指定した図形を消します")]
        [自分から]
        [動詞("消す", "削除")]
        public void 消す([をAttribute] キャンバス図形 図形)
        {
            // Only direct children are found; a shape inside a nested canvas raises the exception
            // here.
            if (!this.図形一覧リスト.Contains(図形))
            {
                throw new LanderoException(StringTable.GetString19());
            }
            this.図形一覧リスト.Remove(図形);
        }

        [説明("キャンバスを複製します")]
        [自分を]
        public override キャンバス図形 複製()
        {
            // The copy shares this canvas's parent but is not added to it; the caller must add it
            // to show it.
            子キャンバス pin = new 子キャンバス(this.parent);
            pin.Copy(this);
            for (int i = 0; i < this.図形一覧リスト.Count; i++)
            {
                // Each child is duplicated through its own 複製, so nested canvases are copied
                // recursively with their children.
                pin.図形一覧リスト.Add(this.図形一覧リスト[i].複製());
            }
            return pin;
        }

        [説明("図形を追加します")]
        [自分へ]
        [動詞("加える", "追加")]
        public void 加える([をAttribute] キャンバス図形 図形)
        {
            this.図形一覧リスト.Add(図形);
            ((ICanvasContainer)this).AutoRedraw();
        }

        [自分を]
        [手順名("確認して", "印刷")]
        public void 確認して印刷([へAttribute][省略] プリンタ 印刷先)
        {
            if (this.印刷ドキュメント == null)
            {
                this.印刷ドキュメント = new PrintDocument();
            }
            if (印刷先 != null)
            {
                印刷先.ApplySetting(this.印刷ドキュメント);
            }

            PrintDialog pd = new PrintDialog()
            {
                UseEXDialog = true,
                Document = this.印刷ドキュメント
            };
            // Cancelling the dialog returns without printing; any printer settings already applied
            // stay on the stored document.
            if (pd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            this.StartPrint();
        }

        [自分を]
        [動詞("印刷")]
        public void 印刷([へAttribute][省略] プリンタ 印刷先)
        {
            if (this.印刷ドキュメント == null)
            {
                this.印刷ドキュメント = new PrintDocument();
            }
            if (印刷先 != null)
            {
                印刷先.ApplySetting(this.印刷ドキュメント);
            }

            this.StartPrint();
        }

        void StartPrint()
        {
            // The page handler is subscribed just before Print, which then calls OnPrintPage for
            // each page.
            this.印刷ドキュメント.PrintPage += this.OnPrintPage;
            this.印刷ドキュメント.Print();
        }

        void OnPrintPage(object sender, PrintPageEventArgs e)
        {
            // Renders at the document origin with a zoom of 1/0.96, about 1.0417, so 96 canvas
            // units span 100 units on the page; HasMorePages false limits output to one page.
            this.Render(e.Graphics, Point.Empty, 1.0f / 0.96f);
            e.HasMorePages = false;
        }

        [自分を]
        [動詞("保存")]
        public void 保存([へAttribute] string ファイル名, IreHost host)
        {
            // Saving is delegated to the root canvas type's writer, passing this canvas and its
            // current size.
            キャンバス.WriteFile(
                this,
                ファイル名,
                this.size,
                host);
        }

        //画像にキャンバス上の図形を描画する(描画の対象はこのキャンバスそのもの)
        [自分を]
        [動詞("描画")]
        public void 描画([へAttribute] Image 画像)
        {
            // The canvas is drawn through Render(Graphics), which places its own top-left corner
            // at the image origin.
            Graphics g = Graphics.FromImage(画像);
            this.Render(g);
        }

        public Font フォント
        {
            get { return this.フォント描画; }
            set { this.フォント描画 = value; }
        }

        public List<キャンバス図形> 図形一覧
        {
            // This is the live list, not a copy; changes made through it bypass 加える and so request
            // no redraw.
            get { return this.図形一覧リスト; }
        }

        public Image 図形画像
        {
            get
            {
                // A new bitmap the size of the canvas is created and drawn on each time the
                // property is read.
                Image img = new Bitmap(this.size.Width, this.size.Height);
                Graphics g = Graphics.FromImage(img);
                this.Render(g);
                return img;
            }
        }

        public Size CanvasSize
        {
            get { return this.大きさ; }
        }

        public Color BackColor
        {
            get
            {
                return this.背景色;
            }
            set
            {
                this.背景色 = value;
            }
        }

        public bool はみ出し描画
        {
            get
            {
                return !this.はみ出して描く;
            }
            set
            {
                // Setting this to true turns clipping off, and false turns it on.
                this.はみ出して描く = !value;
            }
        }

        public int 描画ページ
        {
            // The page number always comes from the parent, so every canvas in a chain filters by
            // the root's page.
            get { return this.parent.描画ページ; }
        }
        

        [除外]
        void ICanvasContainer.SetMostTop(キャンバス図形 d)
        {
            // Remove followed by Add moves the shape to the end, making it drawn last and hit
            // first; a shape not in the list is simply appended.
            this.図形一覧リスト.Remove(d);
            this.図形一覧リスト.Add(d);
        }

        [除外]
        void ICanvasContainer.SetMostBottom(キャンバス図形 d)
        {
            // Inserting at index 0 makes the shape drawn first and tested last for mouse hits.
            this.図形一覧リスト.Remove(d);
            this.図形一覧リスト.Insert(0, d);
        }

        [除外]
        キャンバス ICanvasContainer.GetRoot()
        {
            return this.parent.GetRoot();
        }

        [除外]
        void ICanvasContainer.AutoRedraw()
        {
            // Redraw requests are passed up until they reach the root canvas.
            this.parent.AutoRedraw();
        }

        [除外]
        public void Render(Graphics g)
        {
            float x = this.location.X;
            float y = this.location.Y;
            float Width = this.size.Width;
            float Height = this.size.Height;
            // Uses a scale of 1 with no parent offset, so the values are this canvas's own
            // position and size.
            Zooming(ref x, ref y, ref Width, ref Height, 1);

            //キャンバスからはみ出す部分を切り取る
            Region clip = g.Clip;
            if (this.はみ出して描く)
            {
                g.Clip = new Region(new RectangleF(x, y, Width, Height));
            }
            // The negated position is passed as the parent offset, and the inner Render saves and
            // restores its own clip as well as this one.
            this.Render(g, new Point((int)-x, (int)-y), 1);
            if (this.はみ出して描く)
            {
                g.Clip = clip;
            }
        }

        [除外]
        public CanvasDrawer GetDrawer()
        {
            // Created lazily; from then on Render draws this drawer's content on every pass.
            if (this.描画情報 == null)
            {
                this.描画情報 = new CanvasDrawer(this);
            }
            return this.描画情報;
        }
        [除外]
        public Graphics CreateGraphics()
        {
            // Graphics come from the root canvas, which is cast to a Control, not from this shape.
            return ((Control)this.parent.GetRoot()).CreateGraphics();
        }
        [除外]
        public void Invalidate(Rectangle clip)
        {
            // The area this canvas covers is converted to the root's coordinates and that
            // rectangle is invalidated on the parent canvas control.
            Rectangle rect = GetRootRectange(this.位置と大きさ);
            ((Control)親キャンバス).Invalidate(rect);
        }
    }
}
