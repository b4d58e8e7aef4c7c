/*
 * Wraps a WinForms MenuItem as a scriptable submenu entry whose children are added, removed and
 * cleared through MenuItems. When the item is sited, new children are also registered with the
 * site's container under their name. Property wrappers forward to the base MenuItem. The three
 * events are kept in private delegate fields and raised after the base OnClick, OnSelect and
 * OnPopup run. TryGeyValue and Children expose only the children that implement ILanderoClass.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using Landero;
namespace Landero.WinControl
{
	/// <summary>
	/// シンプルメニュー項目。シンプルメニューのサブメニュー項目
	/// </summary>
	[種類(DocUrl="/wincontrol/simpletoolbaritem.htm")]
	[ToolboxItem(false)]
	[コード出力("",true)]
	public class シンプルメニュー項目:MenuItem,ILanderoClass
	{

		public シンプルメニュー項目()
			: base()
		{
			
		}


		[自分へ]
		public シンプルメニュー項目 追加([を,省略]string 名前)
		{
			// The child gets its Name from 作る and the same string as its Text, so it can later be
			// found by that key in 削除.
			シンプルメニュー項目 item = 作る(名前);
			item.Text = 名前;
			this.MenuItems.Add(item);
			// Container registration happens only when this item has a Site; an unsited item just
			// keeps the child in MenuItems.
			if (this.Site != null)
			{
				this.Site.Container.Add(item, 名前);
			}
			return item;

		}

		[自分へ]
		[動詞("追加")]
		public シンプルメニュー項目 として追加([としてAttribute]PVariableName 名前, [を, 省略]string 名称)
		{
			// Only 名前 is passed on, so the new item's Name and Text are both the variable name.
			return 追加(名前);
		}

		シンプルメニュー項目 作る(string 名前)
		{
			return new シンプルメニュー項目(){Name=名前};
		}

		[自分から]
		public void 削除([を]string 名前)
		{
			// Lookup is by key on MenuItems; a missing name, or a child of another type, leaves
			// the collection unchanged.
			シンプルメニュー項目 oItem = this.MenuItems[名前] as シンプルメニュー項目;
			if (oItem != null)
			{
				this.MenuItems.Remove(oItem);
			}
		}

		[自分から]
		public void 削除([を]int 番号)
		{
			// 番号 is 1-based, so 1 removes the first child; 0 or a number past the count makes
			// RemoveAt throw.
			this.MenuItems.RemoveAt(番号 - 1);
		}


		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			this.MenuItems.Clear();
		}
	
		[設定項目("名前")]
		public string 名前
		{
			get {return this.Name;}
			set 
			{
				// Renaming goes through the site so the container sees the new name; with no Site
				// the setter throws LanderoException and Name is left as it was.
				if(this.Site != null)
				{
					this.Site.Name = value;
				}
				else
					throw new LanderoException(Messages.NoName);
			}
		}

		public bool チェック
		{
			get{return this.Checked;}
			set
			{
				this.Checked = value;
			}
		}
		public Shortcut ショートカット
		{
			get{return this.Shortcut;}
			set{this.Shortcut  = value;}
		}
		public bool ショートカット表示
		{
			get{return this.ShowShortcut;}
			set{this.ShowShortcut = value;}
		}
		public bool 有効
		{
			get{return this.Enabled ;}
			set{this.Enabled = value;}
		}
		public bool 表示
		{
			get{return this.Visible;}
			set{this.Visible = value;}
		}
		public string 内容
		{
			get{return this.Text;}
			set{this.Text = value;}
		}


		EventHandler クリックされたM;

		/// <summary>
		///	メニューが選択されたときに発生する
		/// </summary>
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


		EventHandler 選択されたM;

		/// <summary>
		/// メニューが選択されたときに発生する
		/// </summary>
		public event EventHandler 選択された
		{
			add
			{
				選択されたM += value;
			}
			remove
			{
				選択されたM -= value;
			}
		}

		EventHandler 開かれたM;

		/// <summary>
		/// メニューが展開したときに発生する
		/// </summary>
		public event EventHandler 開かれた
		{
			add
			{
				開かれたM += value;
			}
			remove
			{
				開かれたM -= value;
			}
		}


		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			// Handlers run after the base class has raised its own Click event.
			if(クリックされたM != null)
			{
				クリックされたM(this,e);
			}
		}
		protected override void OnSelect(EventArgs e)
		{
			base.OnSelect (e);
			if(選択されたM != null)
			{
				選択されたM(this,e);
			}
		}
		protected override void OnPopup(EventArgs e)
		{
			base.OnPopup (e);
			if(開かれたM != null)
			{
				開かれたM(this,e);
			}
		}

		[除外]
		public bool TryGeyValue(string key ,out ILanderoClass value)
		{
			if (this.MenuItems.ContainsKey(key))
			{
				value = this.MenuItems[key] as ILanderoClass;
			}
			else
			{
				value = null;
			}
			return value != null;

		}
		[除外]
		public IList Children
		{
			get
			{
				// The array is sized for every child, but i only advances when a child is
				// ILanderoClass, and a non-matching slot is overwritten next time round. With 3
				// children of which 1 is a plain MenuItem, i ends at 2 and the array is trimmed to
				// 2.
				ILanderoClass[] items = new ILanderoClass[this.MenuItems.Count];
				int i = 0;
				foreach(MenuItem oItem in this.MenuItems)
				{
					items[i] = oItem as ILanderoClass;
					if(items[i] != null)
					{
						i++;
					}
				}
				if(i < items.Length)
				{
					Array.Resize(ref items,i);
				}
				return items;
			}
		}

	}

}
