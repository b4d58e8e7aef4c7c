/*
 * Declares a dialog contract whose 表示 method returns a bool and whose 結果 property exposes a
 * string.
 */
using System.Windows.Forms;

namespace Landero.WinControl {
    public interface ILanderoDialog {
        bool 表示();
        string 結果 { get; }
    }
    
}
