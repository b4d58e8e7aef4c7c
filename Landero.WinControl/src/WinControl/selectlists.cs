/*
 * Declares option enums whose members take their numeric values from matching Windows Forms enums
 * (DragDropEffects, FlowDirection, Orientation, BorderStyle, AutoSizeMode, FlatStyle,
 * ToolStripItemAlignment), so a value casts directly to and from its WinForms type. It also
 * declares an interface for image-holding strip components that need image auto-sizing and a
 * transparent color.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Landero;

namespace Landero.WinControl {
	/// <summary>
	/// ドラッグ＆ドロップ操作で実行できる操作
	/// </summary>
	[Flags]
	[列挙体(typeof(DragDropEffects))]
	public enum ドラッグドロップ選択肢
	{
		/// <summary>
		/// ドロップ操作ができません
		/// </summary>
		なし = (int)DragDropEffects.None,
		/// <summary>
		/// ドロップ位置にあるデータがドロップ先に対する複写操作を行います
		/// </summary>
		コピー = (int)DragDropEffects.Copy,
		/// <summary>
		/// ドロップ位置にあるデータがドロップ先にリンクされます
		/// </summary>
		ショートカット = (int)DragDropEffects.Link,
		/// <summary>
		/// ドロップ位置にあるデータがドロップ先に対する移動操作を行います
		/// </summary>
		移動 = (int)DragDropEffects.Move,
		/// <summary>
		/// すべてのビットをセットします。
		/// </summary>
		すべて = (int)DragDropEffects.All,
		/// <summary>
		/// ドラッグ操作時にスクロールが発生していることを示します。
		/// </summary>
		スクロール = (int)DragDropEffects.Scroll,
	}
	/// <summary>
	/// 表示方向
	/// </summary>
	[列挙体(typeof(FlowDirection))]
	public enum フロー方向選択肢 {
		/// <summary>
		/// Members are named by where the next item goes. LeftToRight puts each item to the right
		/// of the previous one, so it is 右方向.
		/// </summary>
		右方向 = (int)FlowDirection.LeftToRight,
		下方向 = (int)FlowDirection.TopDown,
		左方向 = (int)FlowDirection.RightToLeft,
		上方向 = (int)FlowDirection.BottomUp,
	}
	/// <summary>
	/// 種類
	/// </summary>
	[列挙体(typeof(Orientation))]
	public enum 方向選択肢 {
		水平 = (int)Orientation.Horizontal,
		垂直 = (int)Orientation.Vertical,
	}
	/// <summary>
	/// Only None and FixedSingle have members here, so casting any other BorderStyle value gives a
	/// value with no name in this enum.
	/// </summary>
	[列挙体(typeof(BorderStyle))]
	public enum 枠選択肢 {
		なし = (int)BorderStyle.None,
		線 = (int)BorderStyle.FixedSingle,
	}
	[列挙体(typeof(AutoSizeMode))]
	public enum 自動調整方法選択肢 {
		伸縮 = (int)AutoSizeMode.GrowAndShrink,
		拡大のみ = (int)AutoSizeMode.GrowOnly,
	}
	[列挙体(typeof(FlatStyle))]
	public enum フラットスタイル選択肢 {
		フラット = (int)FlatStyle.Flat,
		ポップアップ = (int)FlatStyle.Popup,
		標準 = (int)FlatStyle.Standard,
		システム = (int)FlatStyle.System,
	}

	namespace Strip
	{
		/// <summary>
		/// 項目の配置を選択します。
		/// </summary>
		[Landero.列挙体(typeof(ToolStripItemAlignment))]
		public enum ツール部品配置enum {
			左 = (int)ToolStripItemAlignment.Left,
			右 = (int)ToolStripItemAlignment.Right,
		}

		/// <summary>
		/// 部品を格納できる部品（イメージリスト）共通の設定です。
		/// </summary>
		public interface 部品格納形
		{
			/// <summary>
			/// 画像サイズを自動調整するかどうかを設定します
			/// </summary>
			bool 画像サイズ自動調整 { get; set; }
			/// <summary>
			/// 透明とみなす色を指定します
			/// </summary>
			Color 透明色 { get; set; }
		}
	}
}
