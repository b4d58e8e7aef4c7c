using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// タブフレーム: the frame that holds タブページ items (a tab control); each page finds its
	/// frame through タブページ.親.
	/// </summary>
	[説明("複数のタブページを切り替えて表示する部品です。")]
	[種類(DocUrl = "/wincontrol/tabframe.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(TabControl))]
	public class タブフレーム : TabControl, ILanderoClass
	{
		public タブフレーム()
		{
		}
	}
}
