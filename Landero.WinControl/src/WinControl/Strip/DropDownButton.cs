using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// バー領域に貼り付けることができるメニューを開くボタン
	/// </summary>
	[説明("バー領域に貼り付けることができるメニューを開くボタン"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/stripdropdownbutton.htm"), 対応型(typeof(ToolStripDropDownButton)), メインスレッド]
	[ToolboxItem(false)]
	public class メニューボタン部品 : ToolStripDropDownButton, IContainerItem, ILanderoClass
	{
		public メニューボタン部品()
		{ }

		/// <summary>
		/// Made by 部品ベース.ConvertItem for a plain ToolStripDropDownButton; the item argument is not used, its
		/// properties are copied there.
		/// </summary>
		public メニューボタン部品(ToolStripDropDownButton item) : this()
		{ }

		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}
}
