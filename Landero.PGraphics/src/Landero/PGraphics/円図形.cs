/*
 * Draws an ellipse inscribed in the location-and-size rectangle. The class keeps no fields of its
 * own, so a duplicate needs only the common Copy.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 位置と大きさの矩形に内接する円（楕円）の図形です。
	/// </summary>
	public class 円図形 : キャンバス図形
	{
		public 円図形(ICanvasContainer parent) : base(parent)
		{
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			path.AddEllipse(new Rectangle(location, size));
			return path;
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			円図形 copy = new 円図形(parent);
			copy.Copy(this);
			return copy;
		}
	}
}
