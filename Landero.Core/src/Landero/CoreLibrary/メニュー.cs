/*
 * A menu bar built like the context menu: 追加 creates an item through メニュー項目.CreateItem with no
 * icon, applies 透明色, adds it, and registers it with the design-time container when sited. Items
 * can be removed by name, by 1-based number or all at once. The theme is read and written through
 * 部品ベース, and the result of one window message is rewritten after default handling.
 */
using System;
using System.Collections.Generic;
using Landero.RuntimeModel;
using System.Windows.Forms;
using System.Collections;
using self = Landero.CoreLibrary.メニュー;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// メニューバーです。
	/// </summary>
	[System.Drawing.ToolboxBitmap(typeof(MenuStrip))]
	[System.ComponentModel.ToolboxItem(false)]
	[種類(DocUrl = "html/core/menu.htm")]
	[コード出力("", true)]
	[メインスレッド]
	public class メニュー : MenuStrip, IObjectContainer, IObjectCollection, ILanderoClass
	{
		public メニュー()
		{
			this.RenderMode = ToolStripRenderMode.ManagerRenderMode;

		}

		/// <summary>
		/// メニュー項目に項目を追加します。
		/// </summary>
		/// <param name="名前">メニュー項目の名前</param>
		/// <param name="部品種類">追加するメニュー項目の種類</param>
		[部品生成]
		[自分("へ")]
		public ToolStripItem 追加([省略]
		[という]PVariableName 名前, [をAttribute][省略]
		メニュー項目部品名 部品種類, IScope scope)
		{
			ToolStripItem item = メニュー項目.CreateItem(名前, 部品種類, null, scope);
			item.ImageTransparentColor = this.透明色;
			this.Items.Add(item);
			if (this.Site != null)
			{
				this.Site.Container.Add(item, 名前);
			}
			return item;
		}

		[自分("へ")]
		[手順("追加")]
		public ToolStripItem として追加([としてAttribute]PVariableName 名前, [をAttribute][省略]メニュー項目部品名 部品種類, IScope scope)
		{
			return this.追加(名前, 部品種類, scope);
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
			// 番号 is 1-based, so 0 or a number above the item count is out of range for RemoveAt.
			this.Items.RemoveAt(番号 - 1);
		}

		[自分("を")]
		[動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.Items.Clear();
		}

		#region プロパティ

		/// <summary>
		///  表示テーマを取得・設定します。
		/// </summary>
		public enumテーマ テーマ
		{
			get
			{
				return 部品ベース.GetThemeName(this.Renderer);
			}
			set
			{
				this.Renderer = 部品ベース.GetTheme(value);
			}
		}

		[System.Diagnostics.DebuggerStepThrough]
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// After the base handler runs, a result of 2 for message 33 is replaced by 1; every
			// other message keeps the base result.
			if (m.Msg == 33 && m.Result == new IntPtr(2))
			{
				m.Result = new IntPtr(1);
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

		public IntPtr ハンドル
		{
			get
			{
				return this.Handle;
			}
		}
		#endregion

		#region ILanderoClass メンバ

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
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
					// Unconvertible items are dropped by overwriting their slot, and the array is
					// trimmed to the number kept.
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
