/*
 * A PictureBox that can show a loaded image and, on top of it, a CanvasDrawer surface that
 * GetDrawer creates on first request. OnPaint, saving and printing all prefer or add the canvas
 * whenever one exists. Assigning 画像 discards the canvas. A single PrintDocument is created on
 * first use and then reused by both print methods, which share PrintInternl and the page handler.
 * Load failures in both open methods are rethrown as LanderoException.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using System.Drawing.Design;
using System.Drawing.Printing;
using System.ComponentModel;

namespace Landero.WinControl
{
	/// <summary>
	/// ピクチャー画像を表示します。
	/// </summary>
	/// <remarks>
	/// 画像やアイコンを表示することができる部品です。
	/// </remarks>
	[ToolboxBitmap(typeof(PictureBox)), ToolboxItem(false)
		, 説明("画像やアイコンを表示することができる部品です。")
		, 種類(DocUrl="/wincontrol/picturebox.htm")
		]
	public class ピクチャー : PictureBox, ILanderoClass, IDrawPanel
	{
		/// <summary>
		/// Created lazily by the first print call and kept afterwards. Printer settings applied
		/// through ApplySetting therefore carry over to later prints.
		/// </summary>
		PrintDocument printDocument;
		/// <summary>
		/// Null until GetDrawer is called, and reset to null by the 画像 setter.
		/// </summary>
		CanvasDrawer canvas;

		public ピクチャー()
		{
			// AutoSize makes the control take on the size of the image it shows.
			this.SizeMode = PictureBoxSizeMode.AutoSize;
		}

		#region 手順

		/// <summary>
		/// ピクチャーを{38}すべて消す
		/// </summary>
		/// <remarks>
		/// ピクチャー上に表示されている画像を白紙にして、背景色で塗りつぶします。
		/// </remarks>
		[自分を, 説明("ピクチャー上に表示されている画像を白紙にして、背景色で塗りつぶします。")
			, 動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			// Clears the bitmap's own pixels in place. Graphics.FromImage throws for images with
			// an indexed pixel format.
			if (this.Image != null)
			{
				Graphics.FromImage(this.Image).Clear(this.BackColor);
			}
			if (canvas != null)
			{
				this.canvas.Clear(this.BackColor);
			}
		}
		/// <summary>
		/// ファイル名を指定して保存します。
		/// </summary>
		/// <remarks>
		/// ピクチャー上に描かれている絵を、画像データとして保存します。
		/// </remarks>
		[自分を, 説明("ピクチャー上の画像を画像ファイルとして保存します。")]
		public void 保存([へ] string ファイル名, Landero.IreHost host)
		{				host.GetSerivce<global::Landero.IPSecurityService>().Demand(ファイル名, System.IO.FileAccess.Write);

			// The canvas image takes precedence, so a loaded Image is not saved while a canvas
			// exists. With neither present, nothing is written and no error occurs.
			if(this.canvas != null)
			{
				this.canvas.CanvasImage.Save(ファイル名);
			}
			else if (this.Image != null)
			{
				this.Image.Save(ファイル名);
			}
		}
		/// <summary>
		/// ピクチャーを{37}開く
		/// </summary>
		/// <remarks>
		/// ピクチャーへ画像を読み込みます。
		/// インターネットアドレスも指定できます。
		/// ファイル名を省略すると「ファイル名」設定項目で設定したアドレスを読み込みます。
		/// </remarks>
		[自分へ, 説明("ピクチャーへ画像を読み込みます。\r\n\t\tインターネットアドレスも指定できます。\r\n\t\tファイル名を省略すると「ファイル名」設定項目で設定したアドレスを読み込みます。")]
		public void 開く([を, 省略] string ファイル名)
		{
			// A null or empty name falls back to the ImageLocation set through ファイル名.
			if (string.IsNullOrEmpty(ファイル名))
			{
				ファイル名 = this.ImageLocation;
			}
			try
			{
				this.Load(ファイル名);
			}
			catch (Exception err)
			{
				// Every load failure reaches the caller as a LanderoException.
				throw new LanderoException(err);
			}
		}

		/// <summary>
		/// 確認して印刷します
		/// </summary>
		/// <remarks>
		/// 印刷先
		/// (印刷を実行するプリンタです。省略すると｛既定のプリンタ｝が使われます。)
		/// へ 確認 して画像を印刷します。
		/// (印刷の前に「印刷」ダイアログを表示します。)
		/// </remarks>
		[自分を, 手順名("確認して", "印刷")]
		public void 確認して印刷([へ, 省略] プリンタ 印刷先)
		{
			if (this.printDocument == null)
			{
				this.printDocument = new PrintDocument();
			}

			// Settings are applied before the dialog opens, so the dialog starts from the given
			// printer.
			if (印刷先 != null)
			{
				印刷先.ApplySetting(this.printDocument);
			}

			PrintDialog pd = new PrintDialog();
			pd.Document = this.printDocument;
			pd.UseEXDialog = true;

			// Only Cancel aborts; any other result goes on to print.
			if (pd.ShowDialog() == DialogResult.Cancel)
			{
				return;
			}
			PrintInternl();
		}

		/// <summary>
		/// 印刷先に印刷します。省略すると既定のプリンタに印刷します。
		/// </summary>
		/// <remarks>
		/// 印刷先
		/// (印刷を実行するプリンタです。省略すると｛既定のプリンタ｝が使われます。)
		/// へ 画像を印刷します。
		/// </remarks>
		[自分を, 動詞("印刷")]
		public void 印刷([へ, 省略] プリンタ 印刷先)
		{
			if (this.printDocument == null)
			{
				this.printDocument = new PrintDocument();
			}
			if (印刷先 != null)
			{
				印刷先.ApplySetting(this.printDocument);
			}
			PrintInternl();
		}

		private void PrintInternl()
		{
			if (this.printDocument == null)
			{
				this.printDocument = new PrintDocument();
			}

			// When the control sits on a form, the form title becomes the print job name.
			var form = this.FindForm();
			if (form != null)
			{
				this.printDocument.DocumentName = form.Text;
			}

			this.printDocument.PrintPage += printDocumentju_PrintPage;
			this.printDocument.Print();
		}

		private void printDocumentju_PrintPage(object sender, PrintPageEventArgs e)
		{

			if (this.Image != null)
			{
				// The image is drawn over the whole page bounds first, and the canvas, if any, is
				// drawn after it on top.
				CanvasDrawer.DrawImage(this.Image, e.Graphics, e.PageBounds);
			}
			if (this.canvas != null)
			{
				var drawer = this.GetDrawer();
				drawer.Draw(e.Graphics, Rectangle.Empty, Point.Empty);
			}
			// Everything fits on a single page.
			e.HasMorePages = false;
		}

		
		/// <summary>
		/// ピクチャーを{37}開く
		/// </summary>
		/// <remarks>
		/// ピクチャーへ画像を読み込みます。
		/// インターネットアドレスも指定できます。
		/// ファイル名を省略すると「ファイル名」設定項目で設定したアドレスを読み込みます。
		/// </remarks>
		[自分へ, 説明("ピクチャーへ画像を読み込みます。\r\n\t\tインターネットアドレスも指定できます。\r\n\t\tファイル名を省略すると「ファイル名」設定項目で設定したアドレスを読み込みます。")
			, 手順名("非同期で", "開く")]
		public void 非同期で開く([を, 省略] string ファイル名)
		{
			if (string.IsNullOrEmpty(ファイル名))
			{
				ファイル名 = this.ImageLocation;
			}
			try
			{
				// LoadAsync returns before loading finishes, so this catch sees only errors raised
				// while starting. Errors during the load itself are reported through PictureBox's
				// LoadCompleted event instead.
				this.LoadAsync(ファイル名);
			}
			catch (Exception err)
			{
				throw new LanderoException(err);
			}
		}

		/// <summary>
		/// 非同期で開くの実行を中止しします
		/// </summary>
		/// <remarks>
		/// 「非同期で開く」手順で実行中の読み込み処理を中止しします
		/// </remarks>
		[説明("「非同期で開く」手順で実行中の読み込み処理を中止しします")]
		public void 中止()
		{
			this.CancelAsync();
		}

		/// <summary>
		/// 初期化を開始することを通知します
		/// </summary>
		[自分を, 説明("初期化を開始することを通知します")]
		public void 初期化開始()
		{
			((ISupportInitialize)this).BeginInit();
		}

		/// <summary>
		/// 初期化を終了することを通知します
		/// </summary>
		[自分を, 説明("初期化を終了することを通知します")]
		public void 初期化終了()
		{
			((ISupportInitialize)this).EndInit();
		}

		#endregion

		
		#region プロパティ
		/// <summary>
		/// 部品を{50}自動調整
		/// </summary>
		/// <remarks>
		/// ピクチャーの大きさをどのように自動調整するか
		/// ｛なし・自動調整・中央・拡大縮小｝
		/// </remarks>
		[Category("Layout")]
		[説明("ピクチャーの大きさをどのように自動調整するか\r\n\t\t｛なし・自動調整・中央・拡大縮小｝")]
		public PictureBoxSizeMode 自動調整
		{
			get
			{
				return this.SizeMode;
			}
			set
			{
				this.SizeMode = value;
			}
		}
		
		/// <summary>
		/// 部品を{51}画像
		/// </summary>
		/// <remarks>
		/// ピクチャーに表示する画像
		/// </remarks>
		[Category("Appearance")]
		[説明("ピクチャーに表示する画像")]
		public Image 画像
		{
			get
			{
				return this.Image;
			}
			set
			{
				this.Image = value;
				// Dropping the canvas discards anything drawn on it. The next GetDrawer call
				// starts a fresh one.
				this.canvas = null;
			}
		}

		/// <summary>
		/// 部品を{52}ファイル名
		/// </summary>
		/// <remarks>
		/// ピクチャーに表示する画像のファイル名
		/// </remarks>
		[非生成]
		[説明("ピクチャーに表示する画像のファイル名")]
		public string ファイル名
		{
			get
			{
				return this.ImageLocation;
			}
			set
			{
				this.ImageLocation = value;
			}
		}
		
		/// <summary>
		/// 部品を{53}枠
		/// </summary>
		/// <remarks>
		/// 枠の形
		/// ｛なし・線｝
		/// </remarks>
		[Category("Appearance")]
		[説明("枠の形\r\n\t\t｛なし・線｝")]
		public BorderStyle 枠
		{
			get
			{
				return this.BorderStyle;
			}
			set
			{
				this.BorderStyle = value;
			}
		}

		/// <summary>
		/// 部品を{54}エラー画像
		/// </summary>
		/// <remarks>
		/// 「開く」手順で読み込みに失敗した場合に表示する画像
		/// </remarks>
		[非生成]
		[説明("「開く」手順で読み込みに失敗した場合に表示する画像")]
		public Image エラー画像
		{
			get
			{
				return this.ErrorImage;
			}
			set
			{
				this.ErrorImage = value;
			}
		}

		/// <summary>
		/// 部品を{55}読み込み表示
		/// </summary>
		/// <remarks>
		/// 「開く」手順で読み込み中に表示する画像
		/// </remarks>
		[非生成]
		[説明("「開く」手順で読み込み中に表示する画像")]
		public Image 読み込み画像
		{
			get
			{
				return this.InitialImage;
			}
			set
			{
				this.InitialImage = value;
			}
		}

		/// <summary>
		/// 部品を{56}同期読み込み
		/// </summary>
		/// <remarks>
		/// 「開く」手順の読み込み処理が終わるまでプログラムの実行を待つかどうか
		/// </remarks>
		[Category("Behavior")]
		[説明("「開く」手順の読み込み処理が終わるまでプログラムの実行を待つかどうか")]
		public bool 同期読み込み
		{
			get
			{
				return this.WaitOnLoad;
			}
			set
			{
				this.WaitOnLoad = value;
			}
		}
		#endregion

		#region 独自実装
		protected override void OnPaint(PaintEventArgs e)
		{
			// The canvas is drawn before base.OnPaint, which paints the PictureBox image and
			// raises Paint.
			if (canvas != null)
			{
				this.canvas.Draw(e.Graphics, e.ClipRectangle, Point.Empty);
			}
			base.OnPaint(e);
		}

		#endregion
		#region ICanvas メンバ

		[除外]
		public CanvasDrawer GetDrawer()
		{
			// The canvas is created on first request and reused after that.
			if (this.canvas == null)
			{
				this.canvas = new CanvasDrawer(this);
			}
			return this.canvas;
		}

		[除外]
		public Size CanvasSize
		{
			// The canvas uses the client area, which excludes the border.
			get { return this.ClientSize; }
		}

		/// <summary>
		/// Explicit IDrawPanel members forward to the control's own Invalidate and CreateGraphics.
		/// </summary>
		void IDrawPanel.Invalidate(Rectangle rc)
		{
			this.Invalidate(rc);
		}

		Graphics IDrawPanel.CreateGraphics()
		{
			return this.CreateGraphics();
		}
		#endregion

		[列挙体(typeof(PictureBoxSizeMode))]
		public enum 自動調整enum
		{
			/// <summary>
			/// Each value equals the numeric value of a PictureBoxSizeMode member: Normal 0,
			/// StretchImage 1, AutoSize 2, CenterImage 3, Zoom 4.
			/// </summary>
			なし = 0,
			自動調整 = 2,
			中央 = 3,
			拡大縮小 = 1,
			比率維持 = 4,
		}

	}


}
