using System.ComponentModel;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// バー領域に貼り付けることができるメニュー付きのボタン
	/// </summary>
	[説明("バー領域に貼り付けることができるメニュー付きのボタン"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/stripsplitbutton.htm"), 対応型(typeof(ToolStripSplitButton)), メインスレッド]
	[ToolboxItem(false)]
	public class メニュー付きボタン部品 : ToolStripSplitButton, IContainerItem, ILanderoClass
	{
		public メニュー付きボタン部品()
		{ }

		/// <summary>
		/// Made by 部品ベース.ConvertItem for a plain ToolStripSplitButton; the item argument is not used, its
		/// properties are copied there.
		/// </summary>
		public メニュー付きボタン部品(ToolStripSplitButton item) : this()
		{ }

		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}
}
