/*
 * Wraps a WinForms TreeViewEventArgs so that handlers read the affected node through 対象.
 */
using Landero;
using System.Windows.Forms;

namespace Landero.WinControl
{
	[非表示]
	public class ツリービューイベント情報 : LanderoEventArgs<TreeViewEventArgs>
	{
		internal ツリービューイベント情報(TreeViewEventArgs a) : base(a)
		{
		}

		public TreeNode 対象
		{
			get { return e.Node; }
		}
	}
}
