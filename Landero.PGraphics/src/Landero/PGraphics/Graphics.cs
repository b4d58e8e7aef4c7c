/*
 * Draws text, lines, points, ellipses, rectangles, arcs and pies onto a WinForms control with one
 * shared pen, and flood-fills drawing panels. Each drawing method checks its target and builds a
 * DrawerInvokeHandler lambda that draws, refreshes IDrawPanel targets and flushes. The lambda is
 * handed to the panel's drawer when the target is an IDrawPanel. Otherwise it runs on a Graphics
 * from CreateGraphics, and that output is not kept when the control repaints. A colour argument
 * other than Color.Empty is written into the shared pen and stays in effect for later calls. Flood
 * fill works only on IDrawPanel targets, through FloodFiller on the drawer's CanvasImage.
 */
using FloodFill;
using Landero.WinControl;
using Strings;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Landero.PGraphics
{
    /// <summary>
    /// 「図形描画」種類は、座標を指定して、四角形や線、円を描くことができる種類です。
    /// </summary>
    [種類(DocUrl = "/pgraphics/graphics.htm")]
    [説明("「図形描画」種類は、座標を指定して、四角形や線、円を描くことができる種類です。")]
    [メインスレッド()]
    public class 図形描画 : ILanderoStaticClass
    {

        /* メイン処理 */
        /// <summary>
        /// 指定した位置に文字列を描画します。
        /// </summary>
        [自分("によって")]
        [動詞("書く")]
        public void 書く([を] string 内容, [へ] Control 対象, [から, 省略] Point 始点,  [助数詞("色","で"),省略] Color 色, [で, 省略] Font フォント)
        {
            // A null target is rejected before any drawing is set up.
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }

            // Color.Empty means the colour was left out. Any other colour replaces the shared
            // pen's colour for this and every later call.
            if(色!=Color.Empty)
            {
                ペン.Pen.Color = 色;
            }

            // With no font given, the text uses the target control's own font.
            if(フォント==null)
            {
                フォント = 対象.Font;
            }
           
            DrawerInvokeHandler drawFunc = (g) =>
            {
                // A fresh SolidBrush in the pen's current colour draws the text, so text always
                // comes out in a flat colour.
                g.DrawString(内容, フォント, new SolidBrush(ペン.Pen.Color), 始点);
                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            // Drawing panels get the lambda through their drawer. Other controls are drawn on
            // directly.
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
            }
            else
            {
                var g = 対象.CreateGraphics();
                drawFunc.Invoke(g);
            }
        }

        /// <summary>
        /// 指定したパネルを、塗りつぶします。
        /// </summary>
        [自分("によって")]
        [手順()]
        public void クリア([を] Control 対象)
        {
            // Clears to the control's background colour.
            DrawerInvokeHandler drawFunc = (g) =>
            {
                g.Clear(対象.BackColor);
            };
            // There is no early return here, so a drawing panel is cleared through its drawer and
            // then its screen surface is cleared as well.
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
            }
            var g2 = 対象.CreateGraphics();
            drawFunc.Invoke(g2);
        }

        /// <summary>
        /// 指定した始点から終点まで、直線を描画します。
        /// **numbering**
        /// 始点と 終点を もとに 線を 描く。
        /// **end**
        /// <para>###使用法</para>
        /// 「図形描画」種類が直線を描くために使う手順です。
        /// </summary>
        /// <param name="対象"><c>System.Windows.Forms.Control</c>を指定できます。PictureBoxなどで指定できます。</param>
        [自分("によって")]
        [手順名("線を", "描く")]
        public void 線を描く([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [助数詞("色", "で"), 省略] Color 色)
        {
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            DrawerInvokeHandler drawFunc = (g) =>
            {
                // The colour is applied inside the lambda, so it changes the pen when the drawing
                // actually runs.
                if (色 != Color.Empty)
                {
                    ペン.Pen.Color = 色;
                }
                g.DrawLine(ペン.Pen, 始点, 終点);
                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g = 対象.CreateGraphics();
            drawFunc.Invoke(g);
        }

        /// <summary>
        /// 指定した点に点を描画します。
        /// **numbering**
        /// 始点の 座標を もとに 点を 描く。
        /// **end**
        /// </summary>
        /// <param name="対象"><c>System.Drawing.Point</c>以外は点として指定できません。</param>
        [自分("によって")]
        [手順名("点を", "描く")]
        public void 点を描く([へ] PTarget 対象, [助詞("色で"), 省略] Color 色)
        {
            // The control and the point both come from the PTarget. Without a control, the call is
            // rejected.
            var ctrl = 対象.GetTargetObject<Control>();
            if(ctrl==null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            var point = 対象.GetElement<Point>();
            DrawerInvokeHandler drawFunc = (g) =>
            {
                if (色 != Color.Empty)
                {
                    ペン.Pen.Color = 色;
                }
                // A line only 0.1 pixel long, e.g. (5,5) to (5.1,5.1), is drawn to mark one point,
                // because Graphics has no single-point call. The mark's size follows the pen
                // width.
                g.DrawLine(ペン.Pen, point.X, point.Y, point.X + 0.1f, point.Y + 0.1f);
                if (ctrl is IDrawPanel) ctrl.Refresh();
                g.Flush();
            };
            if (ctrl is IDrawPanel)
            {
                ((ctrl as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g2 = ctrl.CreateGraphics();
            drawFunc.Invoke(g2);
        }

        /// <summary>
        /// 指定した位置に円を描画します。
        /// </summary>
        [自分("によって")]
        [手順名("円を", "描く")]
        public void 円を描く([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [で, 省略] Color 色)
        {
            // The public overload outlines. 円で塗りつぶす reaches the same code with the fill flag set.
            円を描く(対象, 始点, 終点, 色, false);
        }

        private void 円を描く(Control 対象, Point 始点, Point 終点,Color 色,bool 塗りつぶし)
        { 
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            // Here the colour is set before the lambda is built, when the call is made.
            if (色 != Color.Empty)
            {
                ペン.Pen.Color = 色;
            }
            DrawerInvokeHandler drawFunc = (g) =>
            {
                // The ellipse fills the rectangle from the start point to the end point; e.g. from
                // (10,10) to (50,30) gives a 40 by 20 ellipse.
                Rectangle rect = Rectangle.FromLTRB(始点.X, 始点.Y, 終点.X, 終点.Y);
                // The fill uses the shared pen's brush and the outline uses the pen itself, so
                // both follow the colour set above.
                if (塗りつぶし)
                    g.FillEllipse(ペン.Pen.Brush, rect);
                else
                    g.DrawEllipse(ペン.Pen, rect);

                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g = 対象.CreateGraphics();
            drawFunc.Invoke(g);
        }

        /// <summary>
        /// 指定した領域を楕円で塗りつぶします。
        /// </summary>
        [自分("によって")]
        [手順名("円で", "塗りつぶす")]
        public void 円で塗りつぶす([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [で, 省略] Color 色)
        {
            円を描く(対象, 始点, 終点, 色, true);
        }

        /// <summary>
        /// 指定した始点から終点まで、四角形を描画します。
        /// </summary>
        [自分("によって")]
        [手順名("四角形を", "描く")]
        public void 四角形を描く([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [で, 省略] Color 色)
        {
            // The size is the end point minus the start point. From (10,10) to (50,30), this gives
            // a 40 by 20 rectangle at (10,10).
            四角形を描く(対象, 始点, new Size(終点.X- 始点.X,終点.Y - 始点.Y), 色,false);
        }
        /// <summary>
        /// 指定した始点から指定した大きさの、四角形を描画します。
        /// </summary>
        [自分("によって")]
        [手順名("四角形を", "描く")]
        public void 四角形を描く([へ] Control 対象, [から] Point 始点, [助詞("の")] Size 大きさ, [で, 省略] Color 色)
        {
            四角形を描く(対象, 始点, 大きさ, 色, false);
        }

        /// <summary>
        /// 指定した始点から終点の大きさの四角形を塗りつぶします。
        /// </summary>
        [自分("によって")]
        [手順名("四角形で", "塗りつぶす")]
        public void 四角形で塗りつぶす([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [で, 省略] Color 色)
        {
            四角形を描く(対象, 始点, new Size(終点.X - 始点.X, 終点.Y - 始点.Y), 色, true);
        }

        /// <summary>
        /// 指定した始点から指定した大きさで塗りつぶします。
        /// </summary>
        [自分("によって")]
        [手順名("四角形で", "塗りつぶす")]
        public void 四角形で塗りつぶす([へ] Control 対象, [から] Point 始点, [助詞("の")]Size 大きさ, [で, 省略] Color 色)
        {
            四角形を描く(対象, 始点, 大きさ, 色, true);
        }

        /// <summary>
        /// All four public rectangle overloads end here. They differ only in how the size is given
        /// and whether the fill flag is set.
        /// </summary>
        private void 四角形を描く(Control 対象, Point 始点, Size 大きさ, Color 色,bool 塗りつぶし)
        {
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            DrawerInvokeHandler drawFunc = (g) =>
            {
                if (色 != Color.Empty)
                {
                    ペン.Pen.Color = 色;
                }

                // Unlike the ellipse, the rectangle is placed from the start point plus a size,
                // not from two corners.
                Rectangle rect = new Rectangle(始点.X, 始点.Y, 大きさ.Width, 大きさ.Height);
                if (塗りつぶし)
                    g.FillRectangle(ペン.Pen.Brush, rect);
                else
                    g.DrawRectangle(ペン.Pen, rect);

                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g = 対象.CreateGraphics();
            drawFunc.Invoke(g);
        }

        /// <summary>
        /// 指定した位置に円弧を描きます。
        /// 開始角度は x 軸の正の方向からの時計回りに測定された楕円の始点を表し、角度は描画する円弧の範囲を、時計回りを正の値とした相対値で表します。
        /// **numbering**
        /// 始点と 終点の 座標を もとに 円を 描く。
        /// **end**
        /// </summary>
        [自分("によって")]
        [手順名("円弧を", "描く")]
        public void 円弧を描く([へ] Control 対象, [から] Point 始点, [まで] Point 終点,[助数詞("度","から")] int 開始角度, [助数詞("度", "だけ")] int 角度, [で,省略] Color 色)
        {
            // Outlines the arc. 扇で塗りつぶす passes true, which draws a filled pie instead.
            円弧を描く(対象, 始点, 終点, 開始角度, 角度, 色, false);
        }

        /// <summary>
        /// 指定した始点から終点までの範囲を扇で塗りつぶします。
        /// </summary>
        [自分("によって")]
        [手順名("扇で", "塗りつぶす")]
        public void 扇で塗りつぶす([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [助数詞("度", "から")] int 開始角度, [助数詞("度", "だけ")] int 角度, [で, 省略] Color 色)
        {
            円弧を描く(対象, 始点, 終点, 開始角度, 角度, 色,true);
        }

        private void 円弧を描く(Control 対象, Point 始点, Point 終点, int 開始角度, int 角度, Color 色,bool 塗りつぶし)
        {
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            // As with the ellipse, the rectangle runs from the start point to the end point; the
            // angles are in degrees, clockwise from the positive x axis.
            Rectangle rect = Rectangle.FromLTRB(始点.X, 始点.Y, 終点.X, 終点.Y);
            DrawerInvokeHandler drawFunc = (g) =>
            {
                if (色 != Color.Empty)
                {
                    ペン.Pen.Color = 色;
                }

                // The integer angles are passed on as floats. The fill uses FillPie, while the
                // outline uses DrawArc, which draws no straight edges.
                if (塗りつぶし)
                    g.FillPie(ペン.Pen.Brush, rect, (float)開始角度, (float)角度);
                else
                    g.DrawArc(ペン.Pen, rect, (float)開始角度, (float)角度);

                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g = 対象.CreateGraphics();
            drawFunc.Invoke(g);
        }

        /// <summary>
        /// 指定した始点から終点までの範囲を扇を描きます。
        /// 開始角度は x 軸の正の方向からの時計回りに測定された楕円の始点を表し、角度は描画する円弧の範囲を、時計回りを正の値とした相対値で表します。
        /// **numbering**
        /// 始点と 終点の 座標を もとに 範囲を 扇型で 描く。
        /// **end**
        /// </summary>
        [自分("によって")]
        [手順名("扇を", "描く")]
        public void 扇を描く([へ] Control 対象, [から] Point 始点, [まで] Point 終点, [助数詞("度", "から")] int 開始角度, [助数詞("度", "だけ")] int 角度, [で, 省略] Color 色)
        {
            if (対象 == null)
            {
                throw new LanderoException(PErrors.ArgumentEmpty);
            }
            // The rectangle runs from the start point to the end point here as well.
            RectangleF rect = RectangleF.FromLTRB(始点.X, 始点.Y, 終点.X, 終点.Y);
            DrawerInvokeHandler drawFunc = (g) =>
            {
                if (色 != Color.Empty)
                {
                    ペン.Pen.Color = 色;
                }
                // Unlike the arc method, this always outlines, using DrawPie, which also draws the
                // two straight edges to the centre.
                g.DrawPie(ペン.Pen, rect, 開始角度, 角度);
                if (対象 is IDrawPanel) 対象.Refresh();
                g.Flush();
            };
            if (対象 is IDrawPanel)
            {
                ((対象 as IDrawPanel).GetDrawer()).Invoke(drawFunc);
                return;
            }
            var g2 = 対象.CreateGraphics();
            drawFunc.Invoke(g2);
        }

        /// <summary>
        /// 指定した点をもとに塗りつぶします。
        /// </summary>
        [自分("によって")]
        [動詞("塗りつぶす", "塗り潰す")]
        public void を塗りつぶす([へ] Control 対象, [で] Color 色, [を] Point 点)
        {
            // This only forwards to 塗りつぶす, which takes the same values with the particles
            // reversed.
            塗りつぶす(対象, 色, 点);
        }
        [自分("によって")]
        [動詞("塗りつぶす", "塗り潰す")]
        public void 塗りつぶす([を] Control 対象, [で] Color 色, [へ] Point 点)
        {
            // Only drawing panels can be filled, since the fill reads and writes the drawer's
            // CanvasImage bitmap. Other controls raise a LanderoException with a message from
            // StringTable.
            if (対象 is IDrawPanel)
            {
                var drawer = (対象 as IDrawPanel).GetDrawer();
                // A new FloodFiller is made for each call, so its visited state and tolerance
                // start fresh.
                var filler = new FloodFiller();
                // Replaces the connected region around 点 whose pixels lie within the tolerance of
                // the seed pixel's colour. The bitmap must use 4 bytes per pixel, because
                // FloodFiller steps x by 4 bytes.
                filler.Fill(drawer.CanvasImage, 点, 色);
                // Refresh shows the changed canvas on screen.
                対象.Refresh();
            }
            else
            {
                throw new LanderoException(StringTable.GetString8());
            }
        }

        /* プロパティつき処理 */
        /// <summary>
        /// ペンの色を取得・設定します。
        /// </summary>
        public Color 色
        {
            // These properties read and write the shared pen directly, so each setting applies to
            // all later drawing calls.
            get => ペン.Pen.Color;
            set => ペン.Pen.Color = value;
        }

        /// <summary>
        /// ペンで使用するだん線のスタイルを取得・設定します。
        /// </summary>
        public DashStyle 線
        {
            get => ペン.Pen.DashStyle;
            set => ペン.Pen.DashStyle = value;
        }

        /// <summary>
        /// ペンで引く線の始点の形状を取得・設定します。
        /// </summary>
        public LineCap 始点形状
        {
            get => ペン.Pen.StartCap;
            set => ペン.Pen.StartCap = value;
        }

        /// <summary>
        /// ペンで引く線の終点の形状を取得・設定します。
        /// </summary>
        public LineCap 終点形状
        {
            get => ペン.Pen.EndCap;
            set => ペン.Pen.EndCap = value;
        }

        /// <summary>
        /// ペンで引く線の太さを取得・設定します。
        /// </summary>
        public float 太さ
        {
            get => ペン.Pen.Width;
            set => ペン.Pen.Width = value;
        }

        /// <summary>
        /// One black pen per instance, shared by every method and changed by their colour
        /// arguments.
        /// </summary>
        private 筆 ペン = new 筆(Color.Black);

        /// <summary>
        /// 「図形描画」種類を初期化します。
        /// </summary>
        public 図形描画()
        {
        }
    }
}
