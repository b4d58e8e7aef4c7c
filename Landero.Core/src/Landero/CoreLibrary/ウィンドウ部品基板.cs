/*
 * A UserControl that hosts child controls and also serves as a drawing surface. GetCanvas hands
 * out a Graphics over an off-screen CanvasImage, and OnPaint copies the repainted area of that
 * image to the screen between the BeforePaint and AfterPaint events. The script procedures add,
 * attach and remove child controls through Controls, and 作る also registers the controls it creates
 * with the design-time container when a Site exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Landero.RuntimeModel;
using System.Windows.Forms;
using System.Drawing;
using self = Landero.CoreLibrary.ウィンドウ部品基板;

namespace Landero.CoreLibrary
{ 
	/// <summary>
	/// ウィンドウ部品を配置でき、描画もできる基板です。
	/// 内容物は非表示の間も保持されます。
	/// </summary>
	[非表示]
	[System.ComponentModel.ToolboxItem(false)]
	[種類()]
	public class ウィンドウ部品基板 : UserControl, ILanderoClass, ILanderoCanvas
	{

		public ウィンドウ部品基板()
		{
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// With no canvas image nothing is copied and neither BeforePaint nor AfterPaint fires,
			// but base.OnPaint still runs.
			if (this.CanvasImage != null)
			{
				if (this.BeforePaint != null)
				{
					this.BeforePaint(this, e);
					
				}
				Graphics g = e.Graphics;
				// Source and destination are the same clip rectangle, so only the repainted region
				// is copied, pixel for pixel and at the same position.
				g.DrawImage(this.CanvasImage, e.ClipRectangle, e.ClipRectangle, GraphicsUnit.Pixel);
				
				if (this.AfterPaint != null)
				{
					this.AfterPaint(this, e);
				}
			}
			base.OnPaint(e);
		}

		/// <summary>
		/// 子供である部品のコレクションを取得。全ての部品を列挙します。
		/// </summary>
		public object[] 子部品一覧
		{
			get
			{
				object[] objs = new object[this.Controls.Count];
				this.Controls.CopyTo(objs, 0);
				return objs;
			}
		}

		public event EventHandler スクロールされた;

		public event EventHandler 縦スクロールされた;

		public event EventHandler 横スクロールされた;

		protected override void OnScroll(ScrollEventArgs se)
		{
			// The general event fires first for every scroll, then exactly one direction event;
			// anything not horizontal counts as vertical.
			if (this.スクロールされた != null)
			{
				this.スクロールされた(this, se);
			}
			if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
			{
				if (this.横スクロールされた != null)
				{
					this.横スクロールされた(this, se);
				}
			}
			else
			{
				if (this.縦スクロールされた != null)
				{
					this.縦スクロールされた(this, se);
				}
			}
			base.OnScroll(se);
		}

		#region 部品の表示、配置に関する手順
		/// <summary>
		/// 指定した部品をこのウィンドウ部品基板の最後尾に貼り付けます。
		/// </summary>
		[手順("作る")]
		[自分("へ")]
		public object 作る([というAttribute][省略]PVariableName 名前, [をAttribute]PTypeName 部品名, IScope scope)
		{
			// Duplicate names are rejected before any control is created.
			if (this.Controls.ContainsKey(名前))
			{
				throw new LanderoErrorException(ExceptionMSG.ComponentAlreadyAdded, 名前);
			}
			else
			{
				Control c = 部品名.CreateControl(名前);
				// If the type yields no control, nothing is added and null is returned.
				if (c == null)
				{
					return null;
				}
				try
				{
					// When sited, the control is also registered with the container under the same
					// name; a failure in either step is rethrown as LanderoException.
					if (this.Site != null)
					{
						this.Site.Container.Add(c, 名前);
					}
					this.Controls.Add(c);
				}
				catch (Exception ex)
				{
					throw new LanderoException(ex);
				}
				c.Show();
				return c;
			}
		}

		/// <summary>
		/// 指定した部品をこのウィンドウ部品基板に配置します。
		/// </summary>
		[手順("貼る")]
		[自分("へ")]
		public object 貼る([というAttribute]PVariableName 名前, [をAttribute]PTypeName 部品名, IScope scope)
		{
			return this.作る(名前, 部品名, scope);
		}

		/// <summary>
		/// 指定した部品をこのウィンドウ部品基板に配置します。
		/// </summary>
		[手順("貼る")]
		[自分("へ")]
		public void 貼る([をAttribute]Control 部品)
		{
			// Adds the control as given, without 作る's duplicate-name check or container
			// registration.
			this.Controls.Add(部品);
		}

		/// <summary>
		/// 指定した部品をこのウィンドウ部品基板から削除します。部品は非表示になります。
		/// </summary>
		[自分("から")]
		[動詞("剥がす", よみ = "はがす", 固定 = true)]
		public void 剥がす([をAttribute]Control 部品)
		{
			this.Controls.Remove(部品);
		}

		/// <summary>
		/// 指定した名前の部品をこのウィンドウ部品基板から削除します。
		/// </summary>
		/// <param name="名前">部品の名前</param>
		[自分("から")]
		public void 消す([をAttribute]
		string 名前)
		{
			if (this.Controls.ContainsKey(名前) == true)
			{
				this.Controls.RemoveByKey(名前);
			}
			else
			{
				throw new LanderoException("指定した名前のウィンドウ部品は見つかりません。");
			}
		}

		/// <summary>
		/// 指定したウィンドウ部品をこのウィンドウ部品基板から削除します。
		/// </summary>
		/// <param name="部品">ウィンドウ部品</param>
		[自分("から")]
		public void 消す([をAttribute]
		Control 部品)
		{
			if (this.Controls.Contains(部品))
			{
				this.Controls.Remove(部品);
			}
			else
			{
				throw new LanderoException("ウィンドウ部品はありません。");
			}
		}

		/// <summary>
		/// ウィンドウ部品を全て削除します。
		/// </summary>
		[自分("を")]
		[動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.Controls.Clear();
		}
		#endregion

		#region 描画に関する部分
		public event PaintEventHandler AfterPaint;

		public event PaintEventHandler BeforePaint;

		[除外]
		public Graphics GetCanvas()
		{
			Graphics g;
			Image c = this.CanvasImage;
			// A new bitmap sized to the control replaces the canvas when there is none or when
			// either dimension is too small; e.g. a 100x50 canvas on a 120x40 control becomes
			// 120x40 with the old image drawn at the top-left, so its lower 10 rows are cut off.
			if (c == null || c.Width < this.Width || c.Height < this.Height)
			{
				if (c != null)
				{
					this.CanvasImage = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
					g = Graphics.FromImage(this.CanvasImage);
					g.DrawImageUnscaled(c, Point.Empty);
				}
				else
				{
					this.CanvasImage = new System.Drawing.Bitmap(this.Size.Width, this.Size.Height);
					g = Graphics.FromImage(this.CanvasImage);
					g.Clear(Color.Transparent);
				}
			}
			else
			{
				// A large enough canvas is reused; each call returns a new Graphics that this
				// class does not keep, so the caller owns it.
				g = Graphics.FromImage(c);
			}
			return g;
		}

		[除外]
		public Image CanvasImage
		{
			get;
			set;
		}


		void ILanderoCanvas.Invalidate(Rectangle A_1)
		{
			this.Invalidate(A_1);
		}

		void ILanderoCanvas.Invalidate()
		{
			this.Invalidate();
		}

		bool ILanderoCanvas.Visible
		{
			get
			{
				return this.Visible;
			}
			set
			{
				this.Visible = value;
			}
		}
		#endregion
	}
}
