/*
 * Turtle-style drawing onto an Image: a current point and heading are kept between calls, Straight
 * turns a distance into a target point and MoveTo draws a line to it when the pen is down.
 * Assigning Image must come first; until then every drawing call returns without doing anything,
 * and MoveTo does not update the position either.
 */
using System;
using System.Drawing;

namespace Landero.PGraphics
{
    public class KameDrawer
    {
        private Graphics g;

        private PointF pt;

        /// <summary>
        /// Internal heading in degrees on screen axes, where Y grows downward; -90 points straight
        /// up.
        /// </summary>
        private double agl = -90;

        protected Pen pen = new Pen(Color.Blue);
        /// <summary>
        /// 移動時に軌跡を描くかどうかを設定します。
        /// </summary>
        protected bool isPenDown = true;

        /// <summary>
        /// PGraphics に実行させるアクションの記録先となるイメージを設定します。
        /// </summary>
        internal Image Image 
        {
            // Setting this creates the Graphics that all later drawing goes through.
            get 
            {
                return image;
            }
            set 
            {
                this.image = value;
                g = Graphics.FromImage(image);
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }
        }

        private Image image;

        internal KameDrawer()
        { }

        /// <summary>
        /// カメを指定の距離だけ進める。
        /// </summary>
        /// <param name="dist">現在位置からの距離を指定。</param>
        internal void Straight(float dist)
        {
            // With agl = -90 and dist = 10, dx is 0 and dy is -10, so the turtle moves up the
            // image.
            float dx = dist * (float)Math.Cos(RAD*agl);
            float dy = dist * (float)Math.Sin(RAD*agl);
            PointF n = pt;
            n.X += dx;
            n.Y += dy;
            MoveTo(n);
        }

        private const double RAD = Math.PI / 180.0;

        /// <summary>
        /// 指定した座標にカメを移動します。
        /// ペンを下ろしていた場合は、そこまでの軌跡が記録されます。
        /// </summary>
        /// <param name="p">移動先の位置</param>
        internal void MoveTo(PointF p)
        {
            if (g == null) { return; }
            if (isPenDown)
            {
                g.DrawLine(pen, pt.X, pt.Y, p.X, p.Y);
            }
            pt = p;
        }

        /// <summary>
        /// Draws a binary tree: each level steps 2/3 of radius, then branches left by half of
        /// inradius and right by the rest. Position and heading are restored at the end without
        /// drawing, so the caller continues from where it started.
        /// </summary>
        internal void Donut(float radius, int depth, double inradius)
        {
            double save = this.agl;
            // For example, radius 30 gives a step of 20.
            float rturtle = (float)Math.Round((double)(radius * 2.0f / 3.0f));
            PointF orig = pt;

            Straight(rturtle);

            if (depth != 0)
            {
                // Math.Round rounds halves to even, so inradius 45 turns 22 degrees here.
                Rotate(Math.Round(inradius / 2));
                Donut(rturtle, depth - 1, inradius);
                Rotate(-inradius);
                Donut(rturtle,depth - 1, inradius);
            }
            pt = orig;
            agl = save;
        }

        /// <summary>
        /// 指定したイメージを現在位置に中央が来るように指定します。
        /// </summary>
        /// <param name="image"></param>
        internal void DrawImage(Image image)
        {
            if (g == null) { return; }
            g.DrawImage(image, pt.X - image.Width / 2, pt.Y - image.Height / 2);  
        }

        internal void DrawImage(Image image, int scaleX, int scaleY)
        {
            if (g == null) { return; }
            int w = image.Width * scaleX;
            int h = image.Height * scaleY;
            // The scaled size is centred on the current point.
            g.DrawImage(image, pt.X - w / 2, pt.Y - h / 2, w, h);
        }

        /// <summary>
        /// 文字列を現在位置に描きます。
        /// </summary>
        /// <param name="text"></param>
        internal void DrawString(string text, Font font)
        {
            if (g == null) { return; }
            g.DrawString(text, font, new SolidBrush(pen.Color), pt);
        }

        /// <summary>
        /// 亀の進行角度を設定及び取得します。
        /// </summary>
        internal double Angle
        {
            // Shifts by 90 so that Angle 0 means facing up.
            get { return agl + 90; }
            set { agl = value - 90; }
        }

        /// <summary>
        /// カメの進行角を指定の角度だけ回転します。
        /// </summary>
        /// <param name="agl"></param>
        internal void Rotate(double agl)
        {
            this.agl += agl;
            // C# remainder keeps the sign, so agl stays strictly between -360 and 360.
            this.agl %= 360;
        }

        /// <summary>
        /// 現在座標を設定及び取得します。
        /// </summary>
        internal Point Location
        {
            get
            {
                // Coordinates are truncated toward zero, not rounded.
                return new Point((int)pt.X, (int)pt.Y);
            }
            set { pt = (PointF)value; }
        }
    }
}
