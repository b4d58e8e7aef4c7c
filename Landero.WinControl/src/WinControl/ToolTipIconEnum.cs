/*
 * Enum whose values 0 to 3 equal those of Windows Forms ToolTipIcon.
 */
using System.Windows.Forms;

namespace Landero.WinControl
{
    [列挙体Attribute(typeof(ToolTipIcon))]
    public enum ToolTipIconEnum
    {
        なし = 0,
        情報 = 1,
        警告 = 2,
        中止 = 3
    }

}
