/*
 * Wraps a WinForms ToolBar so buttons can be added, inserted, removed, searched and replaced by
 * text. Button icons live in a private プロデル画像リスト whose ImageList is attached to the toolbar on
 * first use. A click goes through OnButtonClick, first to the clicked item's own クリックされた event,
 * then to the toolbar's ボタンがクリックされた with wrapped arguments, then to the base ButtonClick. Buttons
 * reach the shared image list through their parent, so a button's 画像 needs that parent to be a
 * シンプルツールバー.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Web.UI;
using Landero;


namespace Landero.WinControl
{
	/// <summary>
	/// シンプルツールバー。プログラムで制御可能なツールバー
	/// </summary>
	[種類(DocUrl="/wincontrol/simpletoolbar.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(ToolBar))]
	public class シンプルツールバー:ToolBar,ILanderoClass,IObjectContainer,IObjectCollection
	{
		LanderoEventHandler ボタンがクリックされたM;
		EventHandler メニューがクリックされたM;
		
		/// <summary>
		/// Shared by all buttons of this toolbar; a button's ImageIndex is a position in the list
		/// this object returns, and すべて消す empties it together with the buttons.
		/// </summary>
		プロデル画像リスト m_oImageList = new プロデル画像リスト();

		[列挙体(typeof(ToolBarAppearance))]
		public enum 外観enum
		{
			/// <summary>
			/// 外観標準
			/// </summary>
			標準 = ToolBarAppearance.Normal,
			フラット = ToolBarAppearance.Flat,
		}


		public シンプルツールバー()
			: base()
		{
		}	

		[自分へ]
		[動詞("加える","追加")]
		public シンプルツールバー項目 加える([というAttribute(),省略]PVariableName 名前 ,
			[を]string 内容,[で,省略]Image アイコン)
		{
			シンプルツールバー項目 item = new シンプルツールバー項目();
			item.Text = 内容;
			// The key used by 消す(string) is the variable name, or the text when no name is given.
			item.Name = (名前 == null)?内容:(string)名前;
			if (アイコン != null)
			{
				// The ImageList is attached lazily, so a toolbar whose buttons have no icons never
				// gets one.
				if (this.ImageList == null)
				{
					this.ImageList = this.m_oImageList.GetImageList();
				}
				// The index returned by the image list becomes the button's ImageIndex; the image
				// is stored under 名前, which is null when no name was given.
				int imageIndex = this.m_oImageList.追加(アイコン, 名前);
				item.ImageIndex = imageIndex;
			}
			this.Buttons.Add(item);
			return item;
		}

		[動詞("挟む")]
		public シンプルツールバー項目 挟む([自分序数詞("番","へ")] int 番号,
													[というAttribute(),省略]PVariableName 名前,[を]string 内容, 
													[で, 省略]Image アイコン)
		{
			シンプルツールバー項目 item = new シンプルツールバー項目();
			item.Text = 内容;
			if (名前 == null)
			{
				item.Name = 内容;
			}
			else
			{
				item.Name = 名前;
			}
			if (アイコン != null)
			{
				if (this.ImageList == null)
				{
					this.ImageList = this.m_oImageList.GetImageList();
				}
				int imageIndex = this.m_oImageList.追加(アイコン, 名前);
				item.ImageIndex = imageIndex;
			}
			// 番号 is 1-based, so 1 inserts at the front.
			this.Buttons.Insert(番号 - 1, item);
			return item;
		}

		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			this.Buttons.Clear();
			// Clearing the images as well keeps the image list from holding icons of buttons that
			// no longer exist.
			this.m_oImageList.ClearImages();
		}

		[自分から]
		[動詞("消す","削除")]
		public void 消す([を]string キー)
		{
			this.Buttons.RemoveByKey(キー);
		}

		[動詞("消す","削除")]
		public void 消す([自分序数詞("番", "を")]int 番号)
		{
			this.Buttons.RemoveAt(番号 - 1);
		}


		[自分から]
		[動詞("探す")]
		public int[] 探す([を]string 内容)
		{
			List<int> buttonIndexes = new List<int>();
			for (int i = 0; i < this.Buttons.Count; i++)
			{
				// This is a substring test with 0-based results, so searching "Open" in "Open" and
				// "Reopen" returns {0, 1}, and an empty string matches every button.
				if (this.Buttons[i].Text.IndexOf(内容) != -1)
				{
					buttonIndexes.Add(i);
				}

			}
			return buttonIndexes.ToArray();
		}



		public Size ボタンの大きさ
		{
			get{return this.ButtonSize;}
			set{this.ButtonSize = value;}
		}

		public bool 区切り線
		{
			get{return this.Divider;}
			set{this.Divider = value;}
		}

		public bool ヒント表示
		{
			get{return this.ShowToolTips;}
			set{this.ShowToolTips = value;}
		}
		public bool 折り返し
		{
			get{return this.Wrappable;}
			set{this.Wrappable = value;}
		}
		[設定項目]
		public ToolBarAppearance 外観
		{
			get{return this.Appearance ;}
			set{this.Appearance = value;}
		}
	
		public int 個数
		{
			get{return this.Buttons.Count;}
		}

		/// <summary>
		/// The color is stored on the shared image list, not on the toolbar.
		/// </summary>
		public Color 透明色
		{
			get{return this.m_oImageList.透明色; }
			set{this.m_oImageList.透明色 = value; }
		}

		public string[] 一覧
		{
			get 
			{
				string[] items = new string[this.Buttons.Count];
				int i = 0;
				foreach (ToolBarButton oItem in this.Buttons)
				{
					items[i++] = oItem.Text;
				}
				return items;
			}
			set
			{
				// All buttons are replaced by text-only ones with no Name and no image; value must
				// not be null.
				シンプルツールバー項目[] oItems = new シンプルツールバー項目[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					oItems[i] = new シンプルツールバー項目();
					oItems[i].Text = value[i];
				}
				this.Buttons.Clear();
				this.Buttons.AddRange(oItems);
			}
		}
		/// <summary>
		/// ツールバーのボタンが押されたときに発生する
		/// </summary>
		public event LanderoEventHandler ボタンがクリックされた
		{
			add
			{
				ボタンがクリックされたM += value;
			}
			remove
			{
				ボタンがクリックされたM -= value;
			}
		}
		protected override void OnButtonClick(ToolBarButtonClickEventArgs e)
		{
			// The item's own handlers run first, before toolbar-level handlers and the base
			// ButtonClick event; a plain ToolBarButton skips this step.
			if (e.Button is シンプルツールバー項目)
			{
				((シンプルツールバー項目)e.Button).RaiseClick();
			}
			if (ボタンがクリックされたM != null)
			{
				// Handlers receive the WinForms arguments wrapped so that the clicked button is
				// readable as 選択ボタン.
				ボタンがクリックされたM(this, new RdrToolBarButtonClickEventArgs(e));
			}
			base.OnButtonClick(e);
		}


		/// <summary>
		/// プルダウンメニューが選択されたときに発生する
		/// </summary>
		public event EventHandler メニューがクリックされた
		{
			add
			{
				メニューがクリックされたM += value;
			}
			remove
			{
				メニューがクリックされたM -= value;
			}
		}


		protected override void OnButtonDropDown(ToolBarButtonClickEventArgs e)
		{
			// Handlers get the raw ToolBarButtonClickEventArgs as EventArgs, before the base class
			// raises ButtonDropDown.
			if(メニューがクリックされたM != null)
			{
				メニューがクリックされたM(this, e);
			}
			
			base.OnButtonDropDown (e);
		}

		internal プロデル画像リスト GetImageListObject()
		{
			return this.m_oImageList;
		}

		[除外]
		public bool TryGeyValue(string key ,out ILanderoClass value)
		{
			if (this.Controls.ContainsKey(key))
			{
				value = this.Controls[key] as ILanderoClass;
			}
			else
			{
				value = null;
			}
			return value != null;

		}

		[非生成]
		public object[] 子部品一覧
		{
			get
			{
				object[] items = new object[this.Controls.Count];
				this.Controls.CopyTo(items, 0);
				return items;
			}
		}

		string IObjectContainer.Name
		{
			get { return this.Name; }
		}
		}

	[非表示]
	public class RdrToolBarButtonClickEventArgs:LanderoEventArgs<ToolBarButtonClickEventArgs>
	{
		internal RdrToolBarButtonClickEventArgs(ToolBarButtonClickEventArgs e):base(e)
		{}

		public ToolBarButton 選択ボタン
		{
			get{return this.e.Button;}
		}

	}

	/// <summary>
	/// シンプルツールバー項目。シンプルツールバーの項目
	/// </summary>
	[種類(DocUrl="/wincontrol/simpletoolbaritem.htm")]
	[ToolboxItem(false)]
	public class シンプルツールバー項目:ToolBarButton,ILanderoClass
	{
		EventHandler クリックされたM;


		public シンプルツールバー項目()
			:base()
		{
		}

		public event EventHandler クリックされた
		{
			add
			{
				クリックされたM += value;
			}
			remove
			{
				クリックされたM -= value;
			}
		}

		/// <summary>
		/// Called from シンプルツールバー.OnButtonClick, because ToolBarButton has no click event of its
		/// own.
		/// </summary>
		internal void RaiseClick()
		{
			if (クリックされたM != null)
			{
				クリックされたM(this, EventArgs.Empty);
			}
		}

		public string 内容
		{
			get{return this.Text;}
			set{this.Text = value;}
		}


		public bool 押されている
		{
			get{return this.Pushed;}
			set{this.Pushed = value;}
		}

		[説明("項目が属するシンプルツールバー")]
		シンプルツールバー  m_oParent
		{
			// Yields null when the button has no parent, and the cast throws when the parent is a
			// ToolBar of another type.
			get{return ((シンプルツールバー)this.Parent);}
		}

		[設定項目("画像","絵")]
		public Image 画像
		{
			// Looks up the image at ImageIndex in the parent's shared list, so the button must be
			// on a シンプルツールバー and have a valid image index.
			get{return this.m_oParent.GetImageListObject().GetImageList().Images[this.ImageIndex];}
			set
			{
				if (this.m_oParent.ImageList == null)
				{
					this.m_oParent.ImageList = this.m_oParent.GetImageListObject().GetImageList();
				}
				// Each set appends a new image instead of replacing the old one, and the button
				// then points at the new index.
				int imageIndex = this.m_oParent.GetImageListObject().追加(value,Messages.ImageName);
				this.ImageIndex = imageIndex;		
			}
		}


	}

}
