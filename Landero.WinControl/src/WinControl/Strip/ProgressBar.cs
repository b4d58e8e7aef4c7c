using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// バー領域に貼り付けることができるプログレスバー
	/// </summary>
	[説明("バー領域に貼り付けることができるプログレスバー"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/stripprogressbar.htm"), 対応型(typeof(ToolStripProgressBar)), メインスレッド]
	[ToolboxItem(false)]
	public class プログレスバー部品 : ToolStripProgressBar, IContainerItem, ILanderoClass
	{
		public プログレスバー部品()
		{ }

		/// <summary>
		/// Made by 部品ベース.ConvertItem for a plain ToolStripProgressBar; the item argument is not used, its
		/// properties are copied there.
		/// </summary>
		public プログレスバー部品(ToolStripProgressBar item) : this()
		{ }

		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}
}
