using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// バー領域に貼り付けることができるテキスト
	/// </summary>
	[説明("バー領域に貼り付けることができるテキスト"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/striptextbox.htm"), 対応型(typeof(ToolStripTextBox)), メインスレッド]
	[ToolboxItem(false)]
	public class テキスト部品 : ToolStripTextBox, IContainerItem, ILanderoClass
	{
		public テキスト部品()
		{ }

		/// <summary>
		/// Made by 部品ベース.ConvertItem for a plain ToolStripTextBox; the item argument is not used, its
		/// properties are copied there.
		/// </summary>
		public テキスト部品(ToolStripTextBox item) : this()
		{ }

		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}
}
