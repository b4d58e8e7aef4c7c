/*
 * Numbers the bracket styles, with None as zero; each trailing comment gives that style's
 * character pair.
 */
using Landero;

namespace Landero.Model
{
    public enum BracketTypes
    {
        None = 0,
        Wedge = 1, //〈〉
        DoubleWedge = 2, //《》
        Square = 3, //［］
        Circle = 4, //（）
        Curly = 5,  //｛｝
        BoldCircle = 6, //【】
        DoubleQuote = 7, //” ” 
        Angle = 8, //< >
        DoubleAngle = 9, //≪≫
    }
}
