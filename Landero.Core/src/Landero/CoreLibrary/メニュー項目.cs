/*
 * A menu item that exposes ToolStripMenuItem features under script-facing names and manages its
 * own drop-down items. The static CreateItem is the factory shared with the menu bar and context
 * menu: it picks the item class from the kind value, creates it through the scope, and fills in
 * text, name and icon. Four events keep their own delegate fields and are raised from the matching
 * On... overrides before the base handling runs. TryGeyValue and Children let the runtime reach
 * sub-items.
 */
using System;
using System.Collections.Generic;
using Landero.RuntimeModel;
using System.Collections;
using System.Windows.Forms;
using self = Landero.CoreLibrary.メニュー項目;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// メニュー項目を表すオブジェクトです。
	/// </summary>
	[メインスレッド]
	[種類(DocUrl = "html/core/menuitem.htm")]
	[System.ComponentModel.ToolboxItem(false)]
	[コード出力("", true)]
	[対応型(typeof(ToolStripMenuItem))]
	public class メニュー項目 : ToolStripMenuItem, IObjectContainer, IObjectCollection, IContainerItem, ILanderoClass
	{
		/// <summary>
		/// メニュー項目の統合方法を表します。
		/// </summary>
		[列挙体(typeof(System.Windows.Forms.MergeAction))]
		public enum 統合方法enum
		{
			/// <summary>
			/// Each value reuses the matching MergeAction number, so a cast between the two types
			/// keeps its meaning.
			/// </summary>
			追加 = MergeAction.Append,
			挿入 = MergeAction.Insert,
			置換 = MergeAction.Replace,
			削除 = MergeAction.Remove,
			統合 = MergeAction.MatchOnly,
		}

		public メニュー項目(ToolStripMenuItem item)
		{
			this.Text = item.Text;
			this.Name = item.Name;
			if (this.Site != null && item.Site != null)
			{
				this.Site.Name = item.Site.Name;
			}
			// Copies the sub-items of the given item, converting each through 部品ベース.ConvertItem
			// and keeping the original item where the conversion gives no ToolStripItem.
			ToolStripItem[] items = new ToolStripItem[item.DropDownItems.Count];
			for (int i = 0; i < items.Length; ++i)
			{
				items[i] = (部品ベース.ConvertItem(item.DropDownItems[i]) as System.Windows.Forms.ToolStripItem);
				if (items[i] == null)
				{
					items[i] = item.DropDownItems[i];
				}
			}
			this.DropDownItems.AddRange(items);
		}

		//ウィンドウビルダー用
		public メニュー項目()
		{
		}

		#region 手続
		/// <summary>
		/// メニュー項目に項目を追加します。
		/// </summary>
		/// <param name="名前">メニュー項目の名前</param>
		/// <param name="部品種類">追加するメニュー項目の種類</param>
		/// <param name="アイコン">メニュー項目のアイコン</param>
		[自分("へ")]
		[部品生成]
		public ILanderoClass 追加([というAttribute][省略]
		PVariableName 名前, [をAttribute][省略]
		メニュー項目部品名 部品種類,
			[でAttribute][省略]System.Drawing.Image アイコン, IScope scope)
		{
			// Unlike the menu-bar version, the icon is passed through, and 透明色 is not applied
			// here.
			ToolStripItem item = CreateItem(名前, 部品種類, アイコン, scope);
			this.DropDownItems.Add(item);
			if (this.Site != null)
			{
				this.Site.Container.Add(item, 名前);
			}
			return (item as ILanderoClass);
		}

		[自分("へ")]
		[手順("追加")]
		[部品生成]
		public ILanderoClass として追加([としてAttribute]PVariableName 名前, [をAttribute][省略]メニュー項目部品名 部品種類,
			[でAttribute][省略]System.Drawing.Image アイコン, IScope scope)
		{
			return this.追加(名前, 部品種類, アイコン, scope);
		}

		internal static ToolStripItem CreateItem(PVariableName 名前, メニュー項目部品名 部品種類, System.Drawing.Image アイコン, IScope scope)
		{
			ToolStripItem item;
			// Three kind values map to a plain menu item and three to a separator; any other value
			// throws.
			switch (部品種類)
			{
				case メニュー項目部品名.なし:
				case メニュー項目部品名.メニュー項目:
				case メニュー項目部品名.項目:
					item = scope.CreateObject<メニュー項目>(名前);
					break;
				case メニュー項目部品名.区切り線:
				case メニュー項目部品名.境界線:
				case メニュー項目部品名.区切り線部品:
					item = scope.CreateObject<区切り線部品>(名前);
					break;
				default:
					throw new LanderoException("「" + 部品種類 + "」という部品は、ありません。");
			}
			// The text defaults to the kind's enum name, and the name falls back to that text when
			// none is given; e.g. kind 項目 with no name gives Text and Name both 項目, and kind なし
			// gives なし.
			item.Text = Enum.GetName(typeof(メニュー項目部品名), 部品種類);
			if (名前 == null)
			{
				item.Name = item.Text;
			}
			else
			{
				item.Name = 名前;
			}
			if (アイコン != null)
			{
				item.Image = アイコン;
			}
			return item;
		}

		/// <summary>
		/// 挿入位置 is a 0-based index passed straight to Insert, unlike the 1-based 削除 by number, and
		/// the new item is not registered with the design-time container.
		/// </summary>
		public ILanderoClass 挿入([へ]int 挿入位置, [という][省略]PVariableName メニュー名, [をAttribute]メニュー項目部品名 部品種類,
			[でAttribute][省略]System.Drawing.Image 画像, IScope scope)
		{
			ToolStripItem item = CreateItem(メニュー名, 部品種類, 画像, scope);
			this.DropDownItems.Insert(挿入位置, item);

			return (item as ILanderoClass);
		}

		[自分("から")]
		public void 削除([をAttribute]
		string 名前)
		{
			// The string indexer gives null for a missing name, so an unknown name is ignored
			// rather than reported.
			ToolStripItem item = this.DropDownItems[名前];
			if (item != null)
			{
				this.DropDownItems.Remove(item);
			}
		}

		[自分("から")]
		public void 削除([をAttribute]
		int 番号)
		{
			// 番号 1 removes the first sub-item.
			this.DropDownItems.RemoveAt(番号 - 1);
		}

		[自分("を")]
		[動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.DropDownItems.Clear();
		}
		#endregion

		#region プロパティ

		[設定項目("名前")]
		public string 名前
		{
			get
			{
				return this.Name;
			}
			set
			{
				// Renaming goes only through the design-time site; without a site the setter
				// always throws, while the getter reads Name.
				if (this.Site != null)
				{
					this.Site.Name = value;
				}
				else
				{
					throw new LanderoException("ウィンドウの設計画面でのみ設定することができます");
				}
			}
		}

		/// <summary>
		/// Backing delegates for the four custom events below; each is invoked by its matching
		/// On... override.
		/// </summary>
		private System.EventHandler clickedHandler;
		private System.EventHandler selectedHandler;
		private System.EventHandler openedHandler;
		private System.EventHandler checkedHandler;

		/// <summary>
		/// メニュー項目のアイコン
		/// </summary>
		[設定項目("画像", "絵")]
		public System.Drawing.Image 画像
		{
			get
			{
				return base.Image;
			}
			set
			{
				base.Image = value;
			}
		}

		/// <summary>
		/// アイコン表示用の色を変更します。
		/// </summary>
		public System.Drawing.Color 透明色
		{
			get
			{
				return this.ImageTransparentColor;
			}
			set
			{
				this.ImageTransparentColor = value;
			}
		}

		/// <summary>
		/// チェック状態を取得・設定します。
		/// </summary>
		public bool チェック
		{
			get
			{
				return Checked;
			}
			set
			{
				Checked = value;
			}
		}

		/// <summary>
		/// クリックする度に、チェック状態が切り替わる。
		/// </summary>
		public bool 自動チェック
		{
			get
			{
				return CheckOnClick;
			}
			set
			{
				CheckOnClick = value;
			}
		}

		/// <summary>
		/// 統合時のメニューの優先度
		/// </summary>
		public int 統合順
		{
			get
			{
				return MergeIndex;
			}
			set
			{
				MergeIndex = value;
			}
		}

		/// <summary>
		/// True when the item has at least one drop-down item.
		/// </summary>
		public bool 子持ち
		{
			get
			{
				return HasDropDownItems;
			}
		}

		public MergeAction 統合方法
		{

			get
			{
				return MergeAction;
			}
			set
			{
				MergeAction = value;
			}
		}

		/// <summary>
		/// ショートカットキー
		/// </summary>
		public System.Windows.Forms.Keys ショートカット
		{
			get
			{
				return ShortcutKeys;
			}
			set
			{
				ShortcutKeys = value;
			}
		}

		/// <summary>
		/// ショートカットキーを表示するか
		/// </summary>
		public bool ショートカット表示
		{
			get
			{
				return ShowShortcutKeys;
			}
			set
			{
				ShowShortcutKeys = value;
			}
		}

		/// <summary>
		/// 有効なら true 、そうでなければ false を設定。
		/// </summary>
		public bool 有効
		{
			get
			{
				return this.Enabled;
			}
			set
			{
				this.Enabled = value;
			}
		}

		public bool 表示
		{
			get
			{
				return Visible;
			}
			set
			{
				Visible = value;
			}
		}

		/// <summary>
		/// メニュー項目に表示する文字
		/// </summary>
		public string 内容
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		#endregion

		#region イベント

		/// <summary>
		/// ユーザがメニュー項目を押したとき に発生するイベントです。
		/// </summary>	
		public event System.EventHandler クリックされた
		{
			add
			{
				// Handlers are chained with Delegate.Combine; removing the last one leaves the
				// field null, so the override then skips the call.
				if (this.clickedHandler != null)
				{
					this.clickedHandler = (EventHandler)Delegate.Combine(this.clickedHandler,
						value);
				}
				else
				{
					this.clickedHandler = value;
				}
			}
			remove
			{
				if (clickedHandler != null)
				{
					clickedHandler = (EventHandler)Delegate.Remove(clickedHandler, value);
				}
			}
		}

		/// <summary>
		/// メニュー項目の上でマウスが移動すると発生するイベントです。
		/// </summary>	
		public event System.EventHandler 選択された
		{
			add
			{
				if (selectedHandler != null)
				{
					selectedHandler = (EventHandler)Delegate.Combine(selectedHandler, value);
				}
				else
				{
					selectedHandler = value;
				}
			}
			remove
			{
				if (selectedHandler != null)
				{
					selectedHandler = (EventHandler) Delegate.Remove(selectedHandler, value);
				}
			}
		}

		/// <summary>
		/// メニュー項目のチェックが切り替わると発生するイベントです。
		/// </summary>
		public event System.EventHandler チェックされた
		{
			add
			{
				if (this.checkedHandler != null)
				{
					this.checkedHandler = (EventHandler)Delegate.Combine(this.checkedHandler, value);
				}
				else
				{
					this.checkedHandler = value;
				}
			}
			remove
			{
				if (this.checkedHandler != null)
				{
					checkedHandler = (EventHandler)Delegate.Remove(checkedHandler, value);
				}
			}
		}

		/// <summary>
		/// ユーザがそのメニュー項目が持つメニューを開いたときに発生するイベントです。
		/// </summary>
		public event System.EventHandler 開かれた
		{
			add
			{
				if (this.openedHandler != null)
				{
					this.openedHandler = (EventHandler)Delegate.Combine(this.openedHandler, value);
				}
				else
				{
					this.openedHandler = value;
				}
			}
			remove
			{
				if (this.openedHandler != null)
				{
					openedHandler = (EventHandler)Delegate.Remove(openedHandler, value);
				}
			}
		}

		protected override void OnClick(EventArgs e)
		{
			// Script handlers run before base.OnClick, so they are called ahead of subscribers to
			// the standard Click event.
			if (clickedHandler != null)
			{
				clickedHandler(this, e);
			}
			base.OnClick(e);
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			// Runs whenever Checked changes, whether it is set through チェック or toggled by 自動チェック.
			if (checkedHandler != null)
			{
				checkedHandler(this, e);
			}
			base.OnCheckedChanged(e);
		}

		protected override void OnMouseMove(MouseEventArgs mea)
		{
			// Raised on every mouse move over the item, so 選択された can fire many times while the
			// pointer stays on it.
			if (selectedHandler != null)
			{
				selectedHandler(this, mea);
			}
			base.OnMouseMove(mea);
		}

		protected override void OnDropDownOpened(EventArgs e)
		{
			if (openedHandler != null)
			{
				openedHandler(this, e);
			}
			base.OnDropDownOpened(e);
		}
		#endregion

		#region ILanderoClass メンバ

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if (this.DropDownItems.ContainsKey(key))
			{
				// True only for an existing key whose item implements ILanderoClass.
				value = this.DropDownItems[key] as ILanderoClass;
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
				ILanderoClass[] items = new ILanderoClass[this.DropDownItems.Count];
				int i = 0;
				foreach (ToolStripItem item in this.DropDownItems)
				{
					// A null conversion does not advance i, so the next item takes that slot, and
					// the array is then trimmed to the number kept.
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

		#region IContainerItem メンバ

		/// <summary>
		/// Both container interfaces report the same Name.
		/// </summary>
		string IContainerItem.Name
		{
			get { return this.Name; }
		}

		#endregion
	}

}
