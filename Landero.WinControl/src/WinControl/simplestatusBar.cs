/*
 * Wraps a WinForms StatusBar so panels can be added, inserted, removed, searched and replaced by
 * text. Each panel is a シンプルステータスバー項目 that forwards its properties to StatusBarPanel. Adding or
 * inserting turns ShowPanels on when the bar is enabled, because panels are not drawn without it.
 * Positions taken by insert and remove are 1-based, while 探す returns 0-based indexes. TryGeyValue
 * and 子部品一覧 look at the child Controls, not at Panels.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Web;
using System.Web.UI;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// シンプルステータスバー。プログラムで制御可能なステータスバー
	/// </summary>
	[種類(DocUrl="/wincontrol/simplestatusbar.htm")]
	[ToolboxItem(false)]
	[ToolboxBitmap(typeof(StatusBar))]
	public class シンプルステータスバー:StatusBar,ILanderoClass,IObjectContainer,IObjectCollection
	{
		
		public シンプルステータスバー()
			:base()
		{
			
		}
		

		[自分へ]
		[動詞("加える","追加")]
		public シンプルステータスバー項目 追加([としてAttribute(),省略()]PVariableName 名前,
												[を] string 内容,[で, 省略()] Icon アイコン)
		{
			// A disabled bar keeps its ShowPanels setting; the panel is still added but only
			// appears once ShowPanels is true.
			if(this.Enabled == true && this.ShowPanels == false)
			{
				this.ShowPanels = true;
			}

			シンプルステータスバー項目 item = new シンプルステータスバー項目();
			item.Text = 内容;
			// Without a variable name, the panel's Name, which is its key for 消す by string, falls
			// back to its text.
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
				item.Icon = アイコン;
			}
			this.Panels.Add(item);
			
			return item;

		}

		[動詞("挟む","挿入")]
		public シンプルステータスバー項目 挟む([自分序数詞("番", "へ")]int 番号
													, [を] string 内容,[としてAttribute(),省略()]PVariableName 名前,
													[で, 省略()] Icon アイコン)
		{
			if(this.Enabled == true && this.ShowPanels == false)
			{
				this.ShowPanels = true;
			}

			シンプルステータスバー項目 item = new シンプルステータスバー項目();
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
				item.Icon = アイコン;
			}
			// 番号 is 1-based, so 1 inserts in front of the current first panel.
			this.Panels.Insert(番号 -1, item);
			
			return item;

		}

		[自分から]
		[動詞("消す","削除")]
		public void 消す([を]string キー)
		{
			// An unknown key leaves the panels unchanged.
			this.Panels.RemoveByKey(キー);
		}

		[動詞("消す","削除")]
		public void 消す([自分序数詞("番", "を")]int 番号)
		{
			this.Panels.RemoveAt(番号 - 1);
		}


		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			this.Panels.Clear();
		}


		[自分から]
		[動詞("検索","探す")]
		public int[] 探す([を]string 内容)
		{
			List<int> panelIndexes = new List<int>();
			for (int i = 0; i < this.Panels.Count; i++)
			{
				// This is a substring test, so searching "Save" in panels "Save" and "Save As"
				// returns {0, 1}, and an empty string matches every panel.
				if (this.Panels[i].Text.IndexOf(内容) != -1)
				{
					panelIndexes.Add(i);
				}

			}
			return panelIndexes.ToArray();
		}


		public string[] 一覧
		{
			get 
			{
				string[] items = new string[this.Panels.Count];
				int i = 0;
				foreach (StatusBarPanel oItem in this.Panels)
				{
					items[i++] = oItem.Text;
				}
				return items;
			}
			set
			{
				// All existing panels are replaced by new ones whose Text comes from value in
				// order; their Name is not set, and value must not be null.
				シンプルステータスバー項目[] oItems = new シンプルステータスバー項目[value.Length];
				for (int i = 0; i < value.Length; i++)
				{
					oItems[i] = new シンプルステータスバー項目();
					oItems[i].Text = value[i];
				}
				this.Panels.Clear();
				this.Panels.AddRange(oItems);
			}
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

	/// <summary>
	/// シンプルステータスバー項目。シンプルステータスバーの項目
	/// </summary>
	[種類(DocUrl="/wincontrol/simplestatusbaritem.htm")]
	[ToolboxItem(false)]
	public class シンプルステータスバー項目:StatusBarPanel,ILanderoClass
	{
		/// <summary>
		/// The values mirror StatusBarPanelBorderStyle, so a 枠線enum casts straight to the WinForms
		/// type.
		/// </summary>
		[列挙体(typeof(StatusBarPanelBorderStyle))]
		public enum 枠線enum
		{
			なし = StatusBarPanelBorderStyle.None,
			浮き出し = StatusBarPanelBorderStyle.Raised,
			くぼみ =StatusBarPanelBorderStyle.Sunken
		}
		/// <summary>
		/// The values mirror StatusBarPanelAutoSize; 最大 is Spring, which takes up the space left
		/// over in the bar.
		/// </summary>
		[列挙体(typeof(StatusBarPanelAutoSize))]
		public enum 自動調整enum
		{
			文字サイズ = StatusBarPanelAutoSize.Contents,
			なし = StatusBarPanelAutoSize.None,
			最大 = StatusBarPanelAutoSize.Spring
		}


		public シンプルステータスバー項目()
			:base()
		{
		}
		public string 内容
		{
			get{return this.Text;}
			set{this.Text = value;}
		}


		public HorizontalAlignment 文字配置
		{
			get
			{
				return this.Alignment;
			}
			set
			{
				this.Alignment = value;
			}
		}

		public string 説明
		{
			get
			{
				return this.ToolTipText ;
			}
			set
			{
				this.ToolTipText = value ;
			}
		}

		public int 幅
		{
			get
			{
				return this.Width;
			}
			set
			{
				this.Width = value;
			}

		}

		public int 最小幅
		{
			get
			{
				return this.MinWidth;
			}
			set
			{
				this.MinWidth = value;
			}

		}

		public Icon アイコン
		{
			get
			{
				return this.Icon ;
			}
			set
			{
				this.Icon = value ;
			}
		}

		public StatusBarPanelBorderStyle 枠線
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
		/// Reads and writes the same Alignment as 文字配置, so the two properties always hold the same
		/// value.
		/// </summary>
		public HorizontalAlignment アイコン位置
		{
			get
			{
				return this.Alignment;
			}
			set
			{
				this.Alignment = value;
			}
		}

		public StatusBarPanelAutoSize サイズ調整
		{
			get
			{
				return this.AutoSize;
			}
			set
			{
				this.AutoSize = value;
			}
		}


	}
}
