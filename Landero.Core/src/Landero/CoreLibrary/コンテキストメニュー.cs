/*
 * A context menu whose items come from メニュー項目.CreateItem, receive this menu's 透明色, are added to
 * Items and, when sited, are registered with the design-time container. Script code removes items
 * by name or by 1-based number, and the runtime reaches items through TryGeyValue and Children.
 */
using System;
using System.Collections.Generic;
using Landero.RuntimeModel;
using System.Collections;
using System.Windows.Forms;
using self = Landero.CoreLibrary.コンテキストメニュー;
using System.ComponentModel;

namespace Landero.CoreLibrary
{
	[メインスレッド]
	[System.Drawing.ToolboxBitmap(typeof(ContextMenuStrip))]
	[System.ComponentModel.ToolboxItem(false)]
	[種類(DocUrl = "html/core/contextmenu.htm")]
	[コード出力("", true)]
	public class コンテキストメニュー : ContextMenuStrip, IObjectContainerRef
	{
		public コンテキストメニュー()
		{
		}

		[自分("へ")]
		public ILanderoClass 追加([というAttribute][省略]
		PVariableName 名前, [をAttribute][省略]
		メニュー項目部品名 部品種類, [でAttribute][省略]System.Drawing.Image アイコン, IScope scope)
		{
			ToolStripItem item = メニュー項目.CreateItem(名前, 部品種類, アイコン, scope);
			item.ImageTransparentColor = this.透明色;
			this.Items.Add(item);
			if (this.Site != null)
			{
				this.Site.Container.Add(item, 名前);
			}
			return item as ILanderoClass;
		}

		[自分("から")]
		public void 削除([をAttribute]
		string 名前)
		{
			this.Items.RemoveByKey(名前);
		}

		[自分("から")]
		public void 削除([をAttribute]
		int 番号)
		{
			// Numbers are 1-based: 番号 1 removes the first item.
			this.Items.RemoveAt(番号 - 1);
		}

		#region プロパティ

		public IntPtr ハンドル
		{
			get
			{
				return this.Handle;
			}
		}

		/// <summary>
		/// アイコン表示用の色を変更します。
		/// </summary>
		public System.Drawing.Color 透明色
		{
			get;
			set;
		}
		#endregion

		#region ILanderoClass メンバ

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			// True only when the key exists and that item implements ILanderoClass.
			if (this.Items.ContainsKey(key))
			{
				value = this.Items[key] as ILanderoClass;
			}
			else
			{
				value = null;
			}
			return value != null;
		}

		[除外]
		public System.Collections.IList Children
		{
			get
			{
				ILanderoClass[] items = new ILanderoClass[this.Items.Count];
				int i = 0;
				foreach (ToolStripItem item in this.Items)
				{
					// An item that converts to null leaves i unchanged, so the next item
					// overwrites that slot; e.g. three items with the middle one null yield a
					// two-element array.
					items[i] = 部品ベース.ConvertItem(item);
					if (items[i] != null)
					{
						++i;
					}
				}
				if (i < items.Length)
				{
					Array.Resize(ref items, i);
				}
				return items;
			}
		}

		#endregion

		#region IObjectContainer メンバ

		string IObjectContainer.Name
		{
			get { return this.Name; }
		}

		#endregion
	}

}
