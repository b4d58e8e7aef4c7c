/*
 * Wraps a GDI+ Pen and exposes its colour, dash style and width directly. It can also take a 刷毛形
 * brush object, whose brush the pen then paints with. Resize passes the given area on to the
 * current brush object, if there is one.
 */
using System.Drawing;

namespace Landero.PGraphics
{
    /// <summary>
    /// 「筆」種類は、図形を描くときに使う線の色や種類、太さ、刷毛を扱うことができる種類です。
    /// </summary>
    [種類(DocUrl = "/pgraphics/pen.htm")]
    public class 筆:ILanderoClass
    {
        private Pen _pen;
        private 刷毛形 _刷毛;

        public 筆(Color color)
        {
            this._pen = new Pen(color);
        }

        [除外]
        public Pen Pen => _pen;

        [除外]
        public void Resize(RectangleF rectangle)
        {
            // Without a brush object there is nothing to fit, so the call does nothing.
            _刷毛?.Resize(rectangle);
        }

        /// <summary>
        /// 筆の刷毛を取得・設定できます。
        /// </summary>
        public 刷毛形 刷毛
        {
            get => _刷毛;
            set
            {
                // Clearing the brush returns the pen to drawing with its solid colour.
                if (value == null)
                {
                    _刷毛 = null;
                    // The temporary SolidBrush is disposed when the using block ends, right after
                    // it is handed to the pen.
                    using (var solid = new SolidBrush(_pen.Color))
                    {
                        _pen.Brush = solid;
                    }
                }
                else
                {
                    _刷毛 = value;
                    // The pen takes the brush object's current Brush once. If that object later
                    // builds a new brush, for example after a パターンブラシ setter, this property must
                    // be set again to use it.
                    _pen.Brush = _刷毛.Brush;
                }
            }
        }

        /// <summary>
        /// 筆の色を取得・設定できます。
        /// </summary>
        public Color 色
        {
            get => _pen.Color;
            set => _pen.Color = value;
        }

        /// <summary>
        /// 描く線の種類を取得・設定できます。
        /// </summary>
        public System.Drawing.Drawing2D.DashStyle 線種
        {
            // This is a GDI+ DashStyle, such as solid, dashed or dotted.
            get => _pen.DashStyle;
            set => _pen.DashStyle = value;
        }

        /// <summary>
        /// 描く線の太さを取得・設定できます。
        /// </summary>
        public float 太さ
        {
            get => _pen.Width;
            set => _pen.Width = value;
        }
    }
}
