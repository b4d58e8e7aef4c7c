/*
 * Flag values numbered like WinForms DragDropEffects, so the bits match one to one.
 */
using System;
using System.Windows.Forms;

namespace Landero
{
	#region ドラッグドロップ列挙体

	[Flags]
	[列挙体( typeof( DragDropEffects ) )]
	public enum ドラッグドロップ列挙体 : int
	{
		なし		= 0,
		コピー		= 1,
		ショートカット	= 4,
		移動		= 2,
		/// <summary>
		/// unchecked lets the high bit 0x80000000 fit an int, giving a negative value.
		/// </summary>
		スクロール	= unchecked( ( int )0x80000000 ),
		すべて		= コピー | 移動 | スクロール,
	}

	#endregion
}
