/*
 * Builds a GDI+ HatchBrush from a pattern, a pattern colour and a background colour, black on
 * white by default. The brush is built on first read of Brush. Each setter clears it so that the
 * next read builds one from the current values. A pen that already took the brush keeps the old
 * one until it is given the brush again.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
    /// <summary>
    /// 「パターンブラシ」種類は、図形を描くときに使用するブラシ形で、一定のパターンで色を塗っていく形の刷毛を扱うことができる種類です。
    /// </summary>
    [対応型(typeof(HatchBrush))]
    [メインスレッド()]
    [種類(DocUrl = "/pgraphics/hatchbrush.htm")]
    public class パターンブラシ:ClassWarpper<HatchBrush>,刷毛形
    {
        /// <summary>
        /// Left at default(HatchStyle), which is HatchStyle.Horizontal, until パターン is set.
        /// </summary>
        private HatchStyle hatchstyle;
        private Color _patterncolor = Color.Black;
        private Color _patternbkcolor = Color.White;

        public パターンブラシ()
        { }

        public Brush Brush
        {
            get
            {
                // Built on first use; changing the pattern or colours clears it so it is built again.
                if (baseObject == null)
                {
                    baseObject = new HatchBrush(this.hatchstyle, _patterncolor, _patternbkcolor);
                }
                return baseObject;
            }
        }

        /// <summary>
        /// ハッチブラシのパターンを取得・設定できます。
        /// </summary>
        public HatchStyle パターン
        {
            get => this.hatchstyle;
            // Clearing baseObject makes the next Brush read build a new brush with the new
            // pattern.
            set { this.hatchstyle = value; baseObject = null; }
        }

        /// <summary>
        /// ハッチパターンの色を取得・設定できます。
        /// </summary>
        public Color 色
        {
            get => _patterncolor;
            set { _patterncolor = value; baseObject = null; }

        }

        /// <summary>
        /// ハッチパターンの背景色を取得・設定できます。
        /// </summary>
        public Color 背景色
        {
            get => _patternbkcolor;
            set { _patternbkcolor = value; baseObject = null; }
        }

        /// <summary>
        /// Does nothing, because a hatch pattern repeats the same way whatever area it covers.
        /// </summary>
        [除外]
        public void Resize(RectangleF rectangle)
        {
        }
    }
}
