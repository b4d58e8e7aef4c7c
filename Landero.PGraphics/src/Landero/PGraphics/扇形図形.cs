using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.PGraphics
{
	/// <summary>
	/// 位置と大きさの矩形に内接する円から切り取った扇形の図形です。
	/// Angles are in degrees, clockwise from the right (3 o'clock).
	/// </summary>
	public class 扇形図形 : キャンバス図形
	{
		private float startAngle = 0;
		private float sweepAngle = 90;

		public 扇形図形(ICanvasContainer parent) : base(parent)
		{
		}

		internal override GraphicsPath CreatePath()
		{
			GraphicsPath path = new GraphicsPath();
			// An arc needs an ellipse of some width and height.
			if (size.Width > 0 && size.Height > 0)
			{
				path.AddPie(new Rectangle(location, size), startAngle, sweepAngle);
			}
			return path;
		}

		[説明("描き始める角度（右を0度として時計回り）")]
		public float 開始角度
		{
			get
			{
				return startAngle;
			}
			set
			{
				startAngle = value;
				parent.AutoRedraw();
			}
		}

		[説明("開始角度から時計回りに描く角度")]
		public float 中心角
		{
			get
			{
				return sweepAngle;
			}
			set
			{
				sweepAngle = value;
				parent.AutoRedraw();
			}
		}

		[説明("図形を複製します")]
		[自分を]
		public override キャンバス図形 複製()
		{
			扇形図形 copy = new 扇形図形(parent);
			copy.Copy(this);
			copy.startAngle = startAngle;
			copy.sweepAngle = sweepAngle;
			return copy;
		}
	}
}
