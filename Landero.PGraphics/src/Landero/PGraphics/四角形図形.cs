/*
 * Draws the plain rectangle given by location and size. The class keeps no fields of its own, so a
 * duplicate needs only the common Copy.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 四角形の図形です。位置と大きさの矩形を描きます。
	/// </summary>
	public class 四角形図形 : キャンバス図形
	{
		public 四角形図形(ICanvasContainer parent) : base(parent)
		{
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(new Rectangle(location, size));
			return path;
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			四角形図形 copy = new 四角形図形(parent);
			copy.Copy(this);
			return copy;
		}
	}
}
