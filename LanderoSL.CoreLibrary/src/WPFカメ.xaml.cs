/*
 * A turtle-graphics control: its position lives in currentPos and is mirrored into Margin, and its
 * heading lives in kameAngle, in degrees. A RotateTransform shows the heading. The forward, back
 * and turn commands all lead to MoveLength and MoveTo, which add a Line to the parent Canvas while
 * the pen is down.
 */
using Landero;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace LanderoSL.CoreLibrary
{
	/// <summary>
	/// kame.xaml の相互作用ロジック
	/// </summary>
	[メインスレッド]
	public partial class WPFカメ : UserControl,ILanderoClass
	{
		public WPFカメ()
		{
			this.InitializeComponent();

			// The rotation is centred on the control's middle, using the Width and Height known at
			// construction.
			kameRenderTransform = new RotateTransform();
			kameRenderTransform.CenterX = Width / 2;
			kameRenderTransform.CenterY = Height / 2;
			RenderTransform = kameRenderTransform;

			ペン色 = Color.FromRgb(0, 0, 0);
		}

		private void kame_Loaded(object sender, RoutedEventArgs e)
		{
			if (!init)
			{
				// Setting 位置 copies the starting point (150,150) into Margin so the control
				// appears where drawing begins.
				位置 = currentPos;
				ペン色 = Colors.Black;
			}
		}

		[自分("を")]
		public void 進める([だけ] int 長さ)
		{
			MoveLength(長さ);
		}

		[自分("を"), 手順名("前へ", "進める")]
		public void 前へ進める([だけ] int 長さ)
		{
			MoveLength(長さ);
		}

		[自分("を")]
		public void 後退する([だけ] int 長さ)
		{
			MoveLength(-長さ);
		}

		[自分("を"), 手順名("後ろへ", "戻る")]
		public void 後ろへ戻る([だけ] int 長さ)
		{
			MoveLength(-長さ);
		}

		[自分("を")]
		public void 回す([助詞("度")] double 角度)
		{
			kameAngle += 角度;
			// The +90 makes the initial heading of -90 show as a visual rotation of 0.
			kameRenderTransform.Angle = kameAngle+90;
		}

		[自分("を"), 手順名("左へ", "回す")]
		public void 左へ回す([助詞("度")] double 角度)
		{
			kameAngle -= 角度;
			kameRenderTransform.Angle = kameAngle+90;
		}

		[自分("を"), 手順名("左へ", "回転")]
		public void 左へ回転([助詞("度")] double 角度)
		{
			左へ回す(角度);
		}

		[自分("を"), 手順名("右へ", "回す")]
		public void 右へ回す([助詞("度")] double 角度)
		{
			kameAngle += 角度;
			kameRenderTransform.Angle = kameAngle+90;
		}

		[自分("を"), 手順名("右へ", "回転")]
		public void 右へ回転([助詞("度")] double 角度)
		{
			右へ回す(角度);
		}

		[自分("が"), 手順名("枝を", "描く")]
		public void 枝を描く([だけ] double 長さ, [助詞("回")] int 回数, [助詞("度")] double 角度)
		{
			// Heading and position are saved and restored, so the caller carries on from the
			// branch's base. For example, 長さ 90 gives l = 60, and each level turns left by half
			// the angle, draws, then turns right by the full angle for the second branch.
			var angle = kameAngle;
			var l = Math.Round(長さ * (2f / 3));
			var pos = currentPos;
			MoveLength(l);
			//枝を出す
			if (回数 != 0)
			{
				左へ回す(Math.Round(角度 / 2));
				枝を描く(l, 回数 - 1, 角度);
				左へ回す(-角度);
				枝を描く(l, 回数 - 1, 角度);
			}
			currentPos = pos;
			kameAngle = angle;
		}

		[自分("を")]
		public void 上げる()
		{
			isPenDown = false;
		}

		[自分("を")]
		public void 下げる()
		{
			isPenDown = true;
		}

		[自分("を")]
		public void 移動([へ]Point 位置)
		{
			MoveTo(位置);
		}

		public Point 位置
		{
			get { return currentPos; }
			set
			{
				var a = Margin;
				a.Left = value.X;
				a.Top = value.Y;
				Margin = a;
				currentPos = value;
			}
		}

		public double 太さ
		{
			get { return thickness; }
			set { thickness = value; }
		}

		public Color ペン色
		{
			get { return penColor; }
			set
			{
				penColor = value;
				penBrush = new SolidColorBrush(value);
			}
		}


		private void MoveLength(double length)
		{
			// rd converts degrees to radians. At kameAngle -90, a length of 10 gives dx 0 and dy
			// -10, which is upward in WPF.
			double dx = length * Math.Cos(rd * kameAngle);
			double dy = length * Math.Sin(rd * kameAngle);
			var value = currentPos;
			value.X += dx;
			value.Y += dy;
			MoveTo(value);
		}

		private void MoveTo(Point value)
		{
			var a = Margin;
			a.Left = value.X;
			a.Top = value.Y;
			Margin = a;

			if (isPenDown)
			{
				// Margin places the control's top-left corner, so half the size is added to make
				// the line run between centres.
				double xx = Width / 2;
				double yy = Height / 2;
				Canvas c = Parent as Canvas;
				Line l = new Line();
				l.X1 = currentPos.X + xx;
				l.Y1 = currentPos.Y + yy;
				l.X2 = value.X + xx;
				l.Y2 = value.Y + yy;
				l.Stroke = penBrush;
				l.StrokeThickness = thickness;
				l.StrokeStartLineCap = PenLineCap.Round;
				l.StrokeEndLineCap = PenLineCap.Round;
				// Inserting before the last child keeps that child drawn above the new line.
				c.Children.Insert(c.Children.Count - 1, l);
			}
			// This is updated only after drawing, because the line's start uses the old position.
			currentPos = value;
		}

		private const double rd = (Math.PI * 2) / 360.0;
		private RotateTransform kameRenderTransform;
		private double kameAngle = -90;
		private Point currentPos = new Point(150, 150);
		private bool init = false;
		private bool isPenDown = true;
		private SolidColorBrush penBrush;
		private Color penColor;
		private double thickness = 1;
	}
}
