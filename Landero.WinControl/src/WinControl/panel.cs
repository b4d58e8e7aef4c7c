/*
 * A script-facing container control that places, names, removes and lists child controls, paints
 * through a lazily created drawer, and relays scroll events by orientation. A companion service
 * closes every form in its list. Child controls are registered with the designer container when
 * the control is sited, and are then added to Controls. The drawer exists only after GetDrawer is
 * first called, and painting uses it from then on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Landero.WinControl
{
//////////////////////////////////////////////////////////////////////////////
// FormManageService
public class FormManageService : IRdrHostWatcherService, IIreHostService
{
	public void Close()
	{
		// The loop ends only when closing a form also takes it out of fWindows, since index 0 is
		// read again on each pass.
		while (fWindows.Count>0)
		{
			fWindows[0].Close();
		}
	}

	internal List<Form> fWindows = new List<Form>();
}
//////////////////////////////////////////////////////////////////////////////
// ウィンドウ部品基板
[種類(DocUrl = "/wincontrol/customcontrol.htm")]
[System.ComponentModel.ToolboxItem(false)]
[非表示]
public class ウィンドウ部品基板 : カスタムウィンドウ部品
{
	public ウィンドウ部品基板()
	{
	}
}

//////////////////////////////////////////////////////////////////////////////
// カスタムウィンドウ部品
[説明("複数の部品をまとめることができる部品です。")]
[種類(DocUrl = "/wincontrol/customcontrol.htm")]
[System.ComponentModel.ToolboxItem(false)]
[非表示]
public partial class カスタムウィンドウ部品 : UserControl,IObjectContainer,IObjectCollection,ILanderoClass,IDrawPanel
{
	public カスタムウィンドウ部品()
	{
	}

	CanvasDrawer	fDrawer;

	#region 描画
	protected override void OnPaint(PaintEventArgs e)
	{
		if (fDrawer!=null)
		{
			// The drawer gets the paint clip rectangle and a zero offset, so it draws in client
			// coordinates.
			fDrawer.Draw(e.Graphics,e.ClipRectangle,Point.Empty);
		}
		base.OnPaint(e);
	}
	#endregion
	#region スクロール

	public event EventHandler スクロールされた
	{
		add	{	 fScrolled += value;		}
		remove	{	 fScrolled -= value;		}
	}

	public event EventHandler 縦スクロールされた
	{
		add	{	 fVScrolled += value;		}
		remove	{	 fVScrolled -= value;		}
	}

	public event EventHandler 横スクロールされた
	{
		add	{	 fHScrolled += value;		}
		remove	{	 fHScrolled -= value;		}
	}

	EventHandler	fScrolled;
	EventHandler	fVScrolled;
	EventHandler	fHScrolled;

	protected override void OnScroll(ScrollEventArgs se)
	{
		// Every scroll raises the general event first and then exactly one orientation event; any
		// orientation other than horizontal goes to the vertical handlers.
		if (fScrolled!=null)
		{	fScrolled(this,se); 	}
		if (se.ScrollOrientation==ScrollOrientation.HorizontalScroll)
		{
			if (fHScrolled!=null)
			{	fHScrolled(this,se); 	}
		}
		else
		{
			if (fVScrolled!=null)
			{	fVScrolled(this,se); 	}
		}
		base.OnScroll(se);
	}

	#endregion
	#region Controls
	[説明("ウィンドウ上から指定した部品を作成し貼り付けます")][動詞("貼る")][自分へ]
	public object 貼る( [という] PVariableName 名前, [を] PTypeName 部品名 )
	{
		return 作る(名前,部品名);
	}

	[説明("ウィンドウ上から指定した部品を貼り付けます")][動詞("貼る")][自分へ]
	public void 貼る( [として] [省略] PVariableName 名前,[を] Control 部品 )
	{
		// When sited, the control is registered with the site's container, under the name if one
		// is given; outside a designer only Name is set below.
		if (this.Site!=null)
		{
			try
			{
				if ((object)名前==null)
				{
					this.Site.Container.Add(部品);
				}
				else
				{
					this.Site.Container.Add(部品,(string)名前);
				}
			}
			catch(Exception e)
			{
				// Container.Add failures, such as a duplicate name, surface to scripts as
				// LanderoException.
				throw new LanderoException( e );
			}
		}
		if ((object)名前!=null)
		{
			部品.Name = (string)名前;
		}
		// Context menus are named and registered but never added to Controls or shown.
		if (部品 is コンテキストメニュー) return;
		this.Controls.Add(部品);
		部品.Show();
	}

	[説明("ウィンドウ上から指定した部品を消します")][動詞("剥がす",よみ="はがす")][自分から]
	public void 剥がす([を] Control 部品)
	{
		this.Controls.Remove(部品);
	}

	[説明("ウィンドウ上から指定した部品を消します")][自分から]
	public void 消す([を] string 名前)
	{
		// A missing name throws LanderoException instead of doing nothing, so scripts learn of
		// typos.
		if (this.Controls.ContainsKey(名前))
		{
			this.Controls.RemoveByKey(名前);
		}
		else
		{
			throw new LanderoException(ba.bl.部品が見つかりません());
		}
	}

	[説明("ウィンドウ上から指定した部品を消します")][自分から]
	public void 消す([を] Control 部品)
	{
		if (this.Controls.Contains(部品))
		{
			this.Controls.Remove(部品);
		}
		else
		{
			throw new LanderoException(ba.bl.指定した部品が見つかりません());
		}
	}

	[説明("ウィンドウに貼り付けた画像や部品をすべて削除します")][動詞(new string[] { "すべて消す", "クリア" })][自分を]
	public void すべて消す()
	{
		this.Controls.Clear();
	}

	[除外]
	public CanvasDrawer GetDrawer()
	{
		// Created once and reused, so OnPaint starts drawing only after the first call.
		if (fDrawer==null) fDrawer = new CanvasDrawer(this);
		return fDrawer;
	}
	#endregion
	#region IDrawPanel メンバ


	[除外]
	public System.Drawing.Size CanvasSize
	{
		get {
			// Client area only, so borders are excluded from the canvas.
			return this.ClientSize;
		}
	}

	/// <summary>
	/// Returns true for a found key even when the control is not an ILanderoClass, in which case
	/// value is null.
	/// </summary>
	[除外]
	public bool TryGeyValue( string key, out ILanderoClass value )
	{
		if (this.Controls.ContainsKey(key))
		{
			value = this.Controls[key] as ILanderoClass;
		    return true;
		}
		value = null;
		return false;
	}

	[非生成, 説明("この部品へ追加された部品の一覧を返します")]
	public object[] 子部品一覧
	{
		get
		{
			// A snapshot: controls added or removed later do not change the returned array.
			object[] result = new object[this.Controls.Count];
			this.Controls.CopyTo(result,0);
			return result;
		}
	}

	string IObjectContainer.Name
	{
		get {
			return this.Name;
		}
	}

	void IDrawPanel.Invalidate( System.Drawing.Rectangle rect )
	{
		this.Invalidate(rect);
	}

	System.Drawing.Graphics IDrawPanel.CreateGraphics()
	{
		return this.CreateGraphics();
	}
	#endregion
}
}
