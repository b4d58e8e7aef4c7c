/*
 * Wraps a WinForms NodeLabelEditEventArgs, exposing the edited node, its new label text and the
 * CancelEdit flag.
 */
using Landero;
using System.Windows.Forms;

namespace Landero.WinControl
{
	[非表示]
	public class ツリービュー編集イベント情報 : LanderoEventArgs<NodeLabelEditEventArgs>
	{
		internal ツリービュー編集イベント情報(NodeLabelEditEventArgs a) : base(a)
		{
		}

		public void キャンセルする()
		{
			e.CancelEdit = true;
		}

		public bool キャンセル
		{
			get
			{
				return e.CancelEdit;
			}
			set
			{
				e.CancelEdit = value;
			}
		}

		/// <summary>
		/// Passes the wrapped Label straight through, with no null check or trimming.
		/// </summary>
		public string 内容
		{
			get
			{
				return e.Label;
			}
		}

		public TreeNode 対象
		{
			get { return e.Node; }
		}
	}
}
