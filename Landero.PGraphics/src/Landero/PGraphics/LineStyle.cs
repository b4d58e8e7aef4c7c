using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Landero.PGraphics
{
    /// <summary>
    /// 線形状を表します。
    /// </summary>
    [列挙体(typeof(LineCap))]
    public enum 線形状 : int
    {
        /// <summary>
        /// 矢印
        /// </summary>
        矢印 = (int)LineCap.ArrowAnchor,
        /// <summary>
        /// 菱形
        /// </summary>
        菱形 = (int)LineCap.DiamondAnchor,
        /// <summary>
        /// 標準
        /// </summary>
        標準 = (int)LineCap.Flat,
        /// <summary>
        /// 丸い
        /// </summary>
        丸い = (int)LineCap.Round,
        /// <summary>
        /// 丸形
        /// </summary>
        丸形 = (int)LineCap.RoundAnchor,
        /// <summary>
        /// 四角い
        /// </summary>
        四角い = (int)LineCap.Square,
        /// <summary>
        /// 四角形
        /// </summary>
        四角形 = (int)LineCap.SquareAnchor,
        /// <summary>
        /// 三角形
        /// </summary>
        三角形 = (int)LineCap.Triangle
    }
}
