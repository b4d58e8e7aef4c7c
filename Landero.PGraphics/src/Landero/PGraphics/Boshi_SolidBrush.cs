/*
 * Wraps a GDI+ SolidBrush as a brush type. The brush is built in the constructor, black unless a
 * colour is given, and the 色 property reads and writes that same brush's colour.
 */
using System.Drawing;

namespace Landero.PGraphics
{
    /// <summary>
    /// 「塗りつぶしブラシ」種類は、図形を描くときに使用するブラシ形で、一色で塗る形の刷毛を扱うことができる種類です。
    /// </summary>
    [対応型(typeof(SolidBrush))]
    [メインスレッド]
    [種類(DocUrl = "/pgraphics/solidbrush.htm")]
    public class 塗りつぶしブラシ:ClassWarpper<SolidBrush>,刷毛形
    {
        public 塗りつぶしブラシ(System.Drawing.Color color):base()
        {
            this.baseObject = new System.Drawing.SolidBrush(color);
        }

        public 塗りつぶしブラシ():base()
        {
            this.baseObject = new System.Drawing.SolidBrush(Color.Black);
        }

        /// <summary>
        /// ブラシの色を取得・設定できます。
        /// </summary>
        public Color 色
        {
            get => baseObject.Color;
            set => baseObject.Color = value;
        }

        /// <summary>
        /// Returns the one brush created by the constructor, so colour changes made through 色 show
        /// up in it directly.
        /// </summary>
        [除外]
        public Brush Brush => baseObject;

        /// <summary>
        /// Does nothing, because a single-colour fill looks the same whatever area it covers.
        /// </summary>
        [除外]
        public void Resize(RectangleF rectangle)
        {
        }
    }
}
