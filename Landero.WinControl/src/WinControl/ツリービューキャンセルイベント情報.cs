/*
 * Wraps a WinForms TreeViewCancelEventArgs. キャンセルする and the キャンセル property both write the same
 * wrapped Cancel flag.
 */
using Landero;
using System.Windows.Forms;

namespace Landero.WinControl
{
	[非表示]
	public class ツリービューキャンセルイベント情報 : LanderoEventArgs<TreeViewCancelEventArgs>
	{
		internal ツリービューキャンセルイベント情報(TreeViewCancelEventArgs a) : base(a)
		{
		}

		/// <summary>
		/// Only sets Cancel to true and never clears it. Use the setter to undo it.
		/// </summary>
		public void キャンセルする()
		{
			e.Cancel = true;
		}

		public bool キャンセル
		{
			get
			{
				return e.Cancel;
			}
			set
			{
				e.Cancel = value;
			}
		}

		public TreeNode 対象
		{
			get { return e.Node; }
		}
	}
}
