/*
 * Defines what a canvas implementation must provide: moving a shape to the front or back of the
 * drawing order, a System.Drawing Graphics, redrawing, and its shape list, font and drawing scale.
 */
namespace Landero.PGraphics
{
	/// <summary>
	///     Canvasクラスが使用しているメソッドやプロパティが記載されており、機能が追加されたCanvasを実装するにあたってこのインターフェースを使用してください。
	/// </summary>
	public interface ICanvasBase
	{
		#region その他メソッド

		/// <summary>
		///     キャンバス図形クラスがこのメソッドを呼び出すと最前面に描かれます。
		/// </summary>
		void SetMostTop(キャンバス図形 キャンバス図形);

		/// <summary>
		///     キャンバス図形クラスがこのメソッドを呼び出すと最背面に描かれます。
		/// </summary>
		void SetMostBottom(キャンバス図形 キャンバス図形);

		System.Drawing.Graphics GetGraphics();

		void AutoRedraw();

		#endregion

		#region プロパティ

		System.Collections.Generic.List<キャンバス図形> 図形一覧 { get; }

		System.Drawing.Font フォント { get; set; }

		/// <summary>
		/// Only a getter is declared, so any way of changing the scale belongs to the implementing
		/// class.
		/// </summary>
		float 描画倍率 { get; }

		#endregion
	}
}
