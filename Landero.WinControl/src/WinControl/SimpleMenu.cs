using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// シンプルメニュー: a window's main menu bar holding シンプルメニュー項目 items; ウィンドウ.作る
	/// sets one it creates as the window's menu.
	/// </summary>
	[説明("ウィンドウの上部に表示するメニューです。")]
	[種類(DocUrl = "/wincontrol/simplemenu.htm")]
	[ToolboxItem(false)]
	public class シンプルメニュー : MainMenu, ILanderoClass
	{
		public シンプルメニュー()
		{
		}
	}
}
