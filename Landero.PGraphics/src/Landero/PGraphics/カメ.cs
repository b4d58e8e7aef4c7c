/*
 * A turtle-graphics object for the script runtime that keeps a floating-point position, a heading
 * and a pen. Each movement command becomes a line queued on the drawing panel's drawer through
 * Invoke. Public verbs check that a place has been set, then go through MoveBy/MoveTo and TurnBy.
 * UpdatePosition throttles by 速さ and invalidates the icon rectangle before and after each change.
 * The icon is painted separately in the drawer's AfterPaint handler, which picks one of 24 strip
 * frames from the heading while no custom image is set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Landero.WinControl;
using FloodFill;
using Strings;

namespace Landero.PGraphics
{
	[種類(DocUrl="/pgraphics/kame.htm")]
	[メインスレッド]
	[説明("「カメ」種類は、線の長さや方向を指定することで、図形を描画するロゴを備えた種類です。")]
	public class カメ : ILanderoClass
	{
		#region メンバ変数

		private const double RAD=0.0174532925199432957692222222222222;//=π/180

		private IDrawPanel dp;							//カメがいる場所
		/// <summary>
		/// Internal heading in degrees, where 0 points right (positive x) and -90 points up the
		/// screen; the public 向き adds 90, so the start value reads as 0, pointing up.
		/// </summary>
		private double dir=-90;							//カメの方向
		private bool isDisp=false;						//カメが見えてるか
		protected Pen pen=new Pen(Color.Blue);			//ペン（太さ、色、書く/書かない）
		protected bool isPenDown=true;					//カメがペンを下げてるか

		private ImageList _ImageList;					//カメのレース用のアイコン群
		private Image _Image=null;						//カメのアイコン
		private Size _ImageSize;						//カメの大きさ
		/// <summary>
		/// True while no custom image is set; the icon frame then comes from the heading instead of
		/// _Image.
		/// </summary>
		private bool isAutoImage=true;					//カメの形を自動的に変えるか
		private int _Speed=0;							//カメの速さ

		private System.Drawing.PointF posPoint;			//カメがいるの座標
		private CanvasDrawer drawer;					//描画用
		/// <summary>
		/// Extent the turtle has covered; UpdatePosition and Canvas_AfterPaint enlarge it as the
		/// turtle and its icon move.
		/// </summary>
		private Rectangle _CameraRect;					//カメがいる場所

		#endregion

		#region コンストラクタ

		public カメ()
		{
			Ini();
		}

		private void Ini()
		{
			//カメのレース用のアイコン群を作る
			this._ImageList=new ImageList();
			this._ImageList.TransparentColor=Color.White;
			// The sprite strip resource is not in the repository: a blank strip of the same shape
			// (24 frames of 32x32) is made here in its place, so the turtle's icon is invisible.
			Bitmap bmp=new Bitmap(32*24,32);
			_ImageList.ImageSize=new Size(32,32);
			_ImageList.Images.AddStrip(bmp);
			this.形=null;
		}

		#endregion

		#region 公開手順


		[自分を]
		[動詞("進める","進ませる")]
		public void 進める([だけ]double 長さ)
		{
			this.前へ進める(長さ);
		}
		[自分("を","が")]
		[補語("前へ")]
		[動詞("進む","進める","進ませる")]
		public void 前へ進める([だけ]double 長さ)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			MoveBy(長さ);
		}

		[自分("を","が")]
		[補語("後ろへ")]
		[動詞("進む","進める","進ませる")]
		public void 後ろへ進める([だけ]double 長さ)
		{
			this.戻る(長さ);
		}

		[自分を]
		[動詞("戻る")]
		public void 戻る([だけ]double 長さ)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			// Going backwards is a forward move with the sign flipped, so 戻る(20) at 向き 0 moves the
			// turtle 20 pixels down.
			長さ *= -1D;
			MoveBy(長さ);
		}

		[自分を]
		public void 戻す([だけ]double 長さ)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			this.進める(-長さ);
		}

		[自分が]
		[手順("回る",固定=true)]
		public void 回る([助詞("だけ","度")]double 角度)
		{
			this.右へ回転(角度);
		}

		[自分を]
		[動詞("回転")]
		public void 回転([助詞("だけ","度")]double 角度)
		{
			this.右へ回転(角度);
		}

		[自分が]
		[補語("右へ")]
		[手順("回る",固定=true)]
		public void 右へ回る([助詞("だけ","度")]double 角度)
		{
			this.右へ回転(角度);
		}

		[自分("を","が")]
		[手順名("右へ","回転")]
		public void 右へ回転([助詞("だけ","度")]double 角度)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			TurnBy(角度);
		}

		[自分が]
		[補語("右へ")]
		[手順("回る",固定=true)]
		public void 右へ回る()
		{
			// The argument-less spin only changes the icon: it returns at once while hidden, and
			// otherwise waits one speed pause and then turns 360 single-degree steps, ending at
			// the same heading.
			if( !this.isDisp )
			{
				return;
			}
			this.プロデル待つ();
			for(int i=0;i<360;i++)
			{
				this.TurnBy(1);
			}
		}

		[自分が]
		[補語("左へ")]
		[手順("回る",固定=true)]
		public void 左へ回る([助詞("だけ","度")]double 角度)
		{
			this.左へ回転(角度);
		}

		[自分("を","が")]
		[手順名("左へ","回転")]
		public void 左へ回転([助詞("だけ","度")]double 角度)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			角度 *= -1;
			TurnBy(角度);
		}

		[自分が]
		[補語("左へ")]
		[手順("回る",固定=true)]
		public void 左へ回る()
		{
			if( !this.isDisp )
			{
				return;
			}
			this.プロデル待つ();
			for(int i=0;i<360;i++)
			{
				TurnBy(-1);
			}
		}

		[自分が]
		[動詞("枝")]
		public void 枝1([だけ]double 長さ,[助詞("回")]int 回数,[助詞("度")]double 角度)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			DrawBranches(長さ,回数,角度);
		}

		[自分が]
		[動詞("枝")]
		public void 枝([だけ]double 長さ,[助詞("回")]int 回数,[助数詞("度","で")]double 角度)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			DrawBranches(長さ,回数,角度);
		}

		[自分が]
		public void スタンプ([で][省略]Size 倍率)
		{
			if(this.dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			Image img;
			// With the automatic icon the stamped image is the strip frame for the current
			// heading; otherwise it is the image given to 形.
			if(isAutoImage)
				img = _ImageList.Images[Angle];
			else
				img = _Image;

			// An omitted size arrives as Size.Empty and stamps at natural size; otherwise width
			// and height are multipliers, so a 32x32 icon with 倍率 (2,3) is drawn 64x96, centred on
			// the turtle.
			if(倍率.IsEmpty)
			{
				Stamp(img);
			}
			else
			{
				Stamp(img,倍率.Width,倍率.Height);
			}
		}

		[自分が]
		[補語("点を")]
		[手順("打つ")]
		public void 点を打つ()
		{
			if(drawer == null)
			{
				return;
			}

			//描く線の太さが１以下であれば普通に１ドットだけを描く。
			int penwidth=(int)pen.Width;
			Bitmap bmp;
			// Pen widths below 1 become 0 after the int cast and take the single-dot branch.
			if(penwidth <= 1)
			{
				bmp=new Bitmap(1,1);
				bmp.SetPixel(0,0,this.pen.Color);
			}
			else
			{
				bmp=new Bitmap(penwidth,penwidth);
				Graphics bg=Graphics.FromImage(bmp);
				bg.Clear(this.pen.Color);
			}
			DrawerInvokeHandler dih=new DrawerInvokeHandler(delegate(Graphics g)
			{
				this.Stamp(bmp);
			});
			drawer.Invoke(dih);
		}

		[自分へ]
		[動詞("塗る","塗り潰させる")]
		public void 塗りつぶす([を][省略]Point 座標,[で][省略]Color 色)
		{
			// Point.Empty and Color.Empty mark omitted arguments, so an explicit (0,0) also fills
			// from the turtle's own position.
			if(座標 == Point.Empty)
			{
				座標 = this.GetPosition();
			}
			if(色 == Color.Empty)
			{
				色 = this.pen.Color;
			}
			Bitmap map=drawer.CanvasImage;
			// The fill writes straight into the canvas bitmap, and any exception from it is
			// dropped; ReDraw then repaints only if the turtle is shown.
			try
			{
				FloodFiller a=new FloodFiller();
				a.Fill(map,座標,色);
				this.ReDraw();
			}
			catch{	}
		}

		[自分が]
		public void 書く([を]string 文字,[で][省略]Font フォント)
		{
			if(drawer == null)
			{
				return;
			}
			// The font falls back to the panel's own font when the place is a Control, and then to
			// the Windows Forms default font.
			this.DrawText(文字,フォント ?? (dp as Control)?.Font ?? Control.DefaultFont);
		}

		[自分を]
		public void 表示()
		{
			if(dp == null)
				return;
			this.isDisp=true;
			this.ReDraw();
		}
		[自分を]
		public void 表示([へ]ILanderoClass 場所)
		{
			this.場所 = 場所;
			this.isDisp=true;
			this.ReDraw();
		}
		[自分を]
		public void 移動([へ]PointF 座標)
		{
			if(dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			// Unlike the centring overload, this goes through MoveTo, so a line is drawn to 座標
			// when the pen is down.
			MoveTo(座標);
		}
		[自分を]
		[補語("中央へ")]
		public void 移動()
		{
			if(dp == null)
			{
				throw new LanderoException(104,new object[]{StringTable.GetString15()});
			}
			// Jumps to the centre of the canvas without drawing, using integer halves: a 301x200
			// canvas puts the turtle at (150,100).
			Size s=dp.CanvasSize;
			UpdatePosition(new PointF(s.Width/2,s.Height/2));
		}

		[自分を]
		public void 隠す()
		{
			this.isDisp=false;
		}

		[自分を]
		public void 上げる()
		{
			this.isPenDown=false;
		}
		[自分を]
		public void 下げる()
		{
			this.isPenDown=true;
		}

		#endregion

		#region プロパティ
		[説明("カメを表示する場所\r\n\t\t 内容には、ウィンドウまたはピクチャー種類が指定できます。")]
		public ILanderoClass 場所
		{
			get
			{
				return this.dp as ILanderoClass;
			}
			set
			{
				// Anything that is not an IDrawPanel is rejected with an exception, and the
				// current place stays as it was.
				if(value  is IDrawPanel)
				{
					this.dp=(IDrawPanel)value;
					drawer=dp.GetDrawer();
					// Removing the handler before adding it keeps a single AfterPaint subscription
					// when the same place is assigned again.
					drawer.AfterPaint -= new DrawerEventHandler(Canvas_AfterPaint);
					drawer.AfterPaint += new DrawerEventHandler(Canvas_AfterPaint);
				}
				else
				{
					throw new Exception(StringTable.GetString16());
				}
			}
		}

		[説明("カメが描く線の色")]
		public Color 色
		{
			get
			{
				return this.pen.Color;
			}
			set
			{
				this.pen.Color=value;
			}
		}
		[説明("カメがいる場所の直下の色を表します")]
		public Color 下部色
		{
			get
			{
				// GetPixel reads at the truncated position; a position outside the bitmap makes it
				// throw.
				Bitmap bmp=this.dp.GetDrawer().CanvasImage;
				if(bmp != null)
				{
					Point p=GetPosition();
					Color col=bmp.GetPixel(p.X,p.Y);
					return col;
				}
				return Color.Empty;
			}
		}
		[説明("カメが描く線の太さ")]
		public int 太さ
		{
			get
			{
				return Convert.ToInt32(this.pen.Width);
			}
			set
			{
				this.pen.Width=Convert.ToSingle(value);
			}
		}

		[説明("カメがいる座標\r\n\t\t 「場所」設定項目で指定されたオブジェクト内での座標です。")]
		public Point 位置
		{
			get
			{
				return this.GetPosition();
			}
			set
			{
				UpdatePosition((PointF)value);
			}
		}

		[説明("カメがいる座標\r\n\t\t 「場所」設定項目で指定されたオブジェクト内での座標です。")]
		public int 縦
		{
			get
			{
				// 縦 is the vertical position (Y) and 横 the horizontal one (X); each setter keeps the other axis.
				return this.GetPosition().Y;
			}
			set
			{
				UpdatePosition(new Point(this.GetPosition().X,value));
			}
		}

		[説明("カメがいる座標\r\n\t\t 「場所」設定項目で指定されたオブジェクト内での座標です。")]
		public int 横
		{
			get
			{
				return this.GetPosition().X;
			}
			set
			{
				UpdatePosition(new Point(value,this.GetPosition().Y));
			}
		}

		[説明("カメのアイコンの大きさ\r\n\t\t [幅]、[高さ]　の形式です。")]
		public Size 大きさ
		{
			get
			{
				return this._ImageSize;
			}
			set
			{
				this._ImageSize=value;
				ReDraw();
			}
		}

		[説明("カメが進む方向\r\n\t\t 画面上方向を0度として、時計回りです。")]
		public double 向き
		{
			get
			{
				return GetDirection();
			}
			set
			{
				this.SetDirection(value);
			}
		}

		[説明("カメが移動する速さ\r\n\t\t 0が最速です。1、2、3になるに従って遅くなります。")]
		public int 速さ
		{
			get
			{
				return this._Speed;
			}
			set
			{
				this._Speed=value;
			}
		}

		[説明("カメのアイコンを指定します。\r\n\t\t 画像オブジェクトまたはファイル名で指定します。")]
		public Image 形
		{
			get
			{
				return null;
			}
			set
			{
				// null restores the automatic 32x32 strip icon; an image switches to that picture
				// at its own pixel size.
				if(value == null)
				{
					this._ImageSize = new Size(32,32);
					this.isAutoImage=true;
				}
				else
				{
					this._Image=value;
					this._ImageSize = new Size(this._Image.Width,this._Image.Height);
					this.isAutoImage=false;
				}
			}
		}

		[説明("カメがいる場所の背景色")]
		public Color 背景色
		{
			get
			{
				return this.dp.BackColor;
			}
			set
			{
				this.dp.BackColor=value;
			}
		}

		[説明("カメが描く線の形\r\n\t\t 標準、点線、破線、線と点、線と二点　が指定できます。")]
		public DashStyle 模様
		{
			get
			{
				return this.pen.DashStyle;
			}
			set
			{
				this.pen.DashStyle=value;
			}
		}
		#endregion

		#region 各手順

		/// <summary>
		/// 描画時のイベント
		/// </summary>
		private void Canvas_AfterPaint(Graphics g,Point offset)
		{
			if(this.isDisp)
			{
				Point p=GetPosition();
				// The icon is centred on the turtle after shifting by the offset the drawer passes
				// in.
				p.Offset(offset);
				p.Offset(-_ImageSize.Width/2,-_ImageSize.Height/2);
				if(isAutoImage)
				{
					int angle=Angle;
					this._Image = _ImageList.Images[angle];
				}
				Rectangle r=new Rectangle(p,_ImageSize);
				g.DrawImage(this._Image,r);
				//カメがいる範囲。
				if(r.Right > _CameraRect.Width)
				{
					_CameraRect.Width = r.Right - _CameraRect.X;
				}
				if(r.Bottom > _CameraRect.Height)
				{
					_CameraRect.Height = r.Bottom - _CameraRect.Y;
				}
				if(r.Left < _CameraRect.X)
				{
					_CameraRect.X = r.Left;
				}
				if(r.Top < _CameraRect.Y)
				{
					_CameraRect.Y = r.Top;
				}
			}
		}
		/// <summary>
		///	カメの向いてる方向の角度
		/// </summary>
		private int Angle
		{
			get
			{
				// Maps the heading to one of 24 frames of 15 degrees each, rounding up: 向き 100
				// gives ceil(6.67) = 7.
				int ang=(int)Math.Ceiling(GetDirection() / 15);
				if(ang < 0)
				{
					// Negative headings wrap to the top of the range: -20 gives ceil(-1.33) = -1,
					// then 24 + (-1) = 23; -360 gives 24, which the next check turns into 0.
					ang = (24+ang%24);
				}
				//角度数を24段階
				if(ang > 23)
				{
					// Negatives were already brought into 1..24 above, so ang is not negative here.
					ang = Math.Abs(ang%24);
				}
				return ang;
			}
		}

		/// <summary>
		/// 処理を一時停止する
		/// </summary>
		private void プロデル待つ()
		{
			// Busy-waits 速さ×5 milliseconds while pumping window messages so painting continues;
			// speed 2 waits about 10 ms, and speed 0 still makes one DoEvents pass.
			int n=_Speed*5;
			int tt=Environment.TickCount+n;
			while(true)
			{
				System.Threading.Thread.Sleep(0);
				Application.DoEvents();
				if(tt > Environment.TickCount)
					System.Threading.Thread.Sleep(1);
				else
					break;
			}
		}

		/// <summary>
		/// 再描画する
		/// </summary>
		private void ReDraw()
		{
			if(isDisp)
			{
				dp.Invalidate(Rectangle.Empty);
			}
		}
		/// <summary>
		/// カメが指定した距離移動する
		/// </summary>
		/// <param name="distance"></param>
		internal void MoveBy(double distance)
		{
			//２等辺３角の定理で座標を求める
			double x=distance*Math.Cos((RAD)*dir);
			double y=distance*Math.Sin((RAD)*dir);
			PointF p=this.posPoint;
			p.X += (float)x;
			p.Y += (float)y;
			MoveTo(p);
		}
		/// <summary>
		/// カメの座標を変更する
		/// </summary>
		/// <param name="p"></param>
		internal void MoveTo(PointF p)
		{
			//ペンダウンしている時にはドローイングする
			if(isPenDown && drawer!=null)
			{
				// p is captured, but posPoint is read when the delegate runs; the start point is
				// the old position as long as the drawer runs it before UpdatePosition below
				// replaces posPoint.
				DrawerInvokeHandler dih=new DrawerInvokeHandler(delegate(Graphics g)
				{
					g.DrawLine(this.pen,this.posPoint.X,this.posPoint.Y,p.X,p.Y);
				});
				drawer.Invoke(dih);
			}
			this.UpdatePosition(p);
		}
		/// <summary>
		/// カメの座標を変更する
		/// </summary>
		/// <param name="p">カメの座標</param>
		private void UpdatePosition(PointF p)
		{
			// Invalidating the icon rectangle both before and after the change repaints the old
			// spot, where the icon no longer belongs, and the new one.
			プロデル待つ();
			RedrawTurtle();
			posPoint = p;
			// Only the far edges grow here, using the position truncated to int.
			if(posPoint.X > _CameraRect.Width)
			{
				_CameraRect.Width=(int)posPoint.X;
			}
			if(posPoint.Y > _CameraRect.Height)
			{
				_CameraRect.Height =(int)posPoint.Y;
			}

			RedrawTurtle();
		}

		/// <summary>
		/// カメがドローイングして指定した矩形を再描画する
		/// </summary>
		private void RedrawTurtle()
		{
			Rectangle r=new Rectangle((int)posPoint.X - _ImageSize.Width/2,(int)posPoint.Y - _ImageSize.Height/2,_ImageSize.Width,_ImageSize.Height);
			if(dp!=null)
			{
				dp.Invalidate(r);
			}
		}

		internal void DrawBranches(double 長さ,int 回数,double 角度)
		{
			double saveDir=dir;
			// Each level is two thirds of the length, rounded, so 90 becomes 60 and then 40.
			double size=Math.Round(長さ*0.666666666f);
			PointF savePoint=posPoint;

			this.MoveBy(size);
			if(回数 != 0)
			{
				// The two sub-branches sit at +round(角度/2) and +round(角度/2) − 角度 from the saved
				// heading; Math.Round rounds halves to even, so 45 splits into +22 and −23.
				TurnBy(Math.Round(角度/2));
				this.DrawBranches(size,回数-1,角度);
				TurnBy(-角度);
				this.DrawBranches(size,回数-1,角度);
			}
			// Restoring the heading and jumping back through UpdatePosition, which draws nothing,
			// lets the caller's next branch start from the same fork.
			dir = saveDir;
			UpdatePosition(savePoint);
		}
		private void Stamp(Image img)
		{
			//ドローイングする
			if(drawer==null)
			{
				return;
			}
			DrawerInvokeHandler dih=new DrawerInvokeHandler(delegate(Graphics g)
			{
				g.DrawImage(img,this.posPoint.X-img.Width/2,this.posPoint.Y-img.Height/2);
			});
			drawer.Invoke(dih);
		}
		private void Stamp(Image img,int w,int h)
		{
			if(drawer==null)
			{
				return;
			}
			// Width and height are whole multiples of the image size, so 倍率 (1,1) stamps at
			// natural size through this scaled DrawImage.
			int width=img.Width * w;
			int height=img.Height * h;
			DrawerInvokeHandler dih=new DrawerInvokeHandler(delegate(Graphics g)
			{
				g.DrawImage(img,this.posPoint.X-width/2,this.posPoint.Y-height/2,(float)width,(float)height);
			});
			drawer.Invoke(dih);
		}

		/// <summary>
		/// カメが文字列を描く
		/// </summary>
		/// <param name="moji"></param>
		internal void DrawText(string moji,Font f)
		{
			//ドローイングする
			if(drawer==null)
			{
				return;
			}
			DrawerInvokeHandler dih=new DrawerInvokeHandler(delegate(Graphics g)
			{
				g.DrawString(moji,f,new SolidBrush(this.pen.Color),this.posPoint);
			});
			drawer.Invoke(dih);
		}

		/// <summary>
		/// 回転する
		/// </summary>
		/// <param name="r"></param>
		internal void TurnBy(double r)
		{
			dir += r;
			// C# % keeps the dividend's sign, so dir stays within (-360, 360): -90 turned by -300
			// becomes -30. The icon area is then invalidated so its frame follows the new heading.
			dir %= 360;
			this.RedrawTurtle();
		}

		#endregion

		#region 内部アクセサ

		/// <summary>
		/// プロパティ用
		/// </summary>
		internal double GetDirection()
		{
			// Converts to the public scale, where 0 is up and angles grow clockwise; the result
			// lies in (-270, 450) and is not normalised, so Angle handles the wrapping.
			return dir+90;
		}

		/// <summary>
		/// プロパティ用
		/// </summary>
		internal void SetDirection(double value)
		{
			dir = value-90;
			this.RedrawTurtle();
		}

		/// <summary>
		/// プロパティ用
		/// </summary>
		/// <returns></returns>
		internal System.Drawing.Point GetPosition()
		{
			// Casting truncates toward zero, so (12.9, -0.5) reads as (12, 0).
			return new Point((int)posPoint.X,(int)posPoint.Y);
		}

		#endregion
	}
}
