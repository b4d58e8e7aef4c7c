/*
 * Defines a theme enumeration and a ToolStripSeparator that the script runtime can use as a part.
 * It reports its control name through IContainerItem.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
    public enum enumテーマ
    {
        自動,
        標準,
        Office2003,
        Office2007
    };

    [種類(typeof(部品ベース), DocUrl = "html/wincontrol/strip/stripsplitter.htm")]
    [ToolboxItem(false)]
    [コード出力("", true)]
    public class 区切り線部品 : ToolStripSeparator, IContainerItem, ILanderoClass
    {
        #region プロデル固有機能

        public 区切り線部品() { }
        /// <summary>
        /// The item argument is not used, so this builds the same separator as the parameterless
        /// constructor.
        /// </summary>
        public 区切り線部品(ToolStripItem item) { }
        string IContainerItem.Name
        {
            // Exposes the Name inherited from ToolStripItem under the IContainerItem interface.
            get { return this.Name; }
        }

        #endregion // プロデル固有機能
    }
}
