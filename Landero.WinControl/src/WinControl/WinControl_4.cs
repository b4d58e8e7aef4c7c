using System;
using Landero;
using Landero.WinControl;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Landero.WinControl
{
	/// <summary>
	/// 一覧から選択できるコントロールを提供します
	/// </summary>
	[DefaultEvent("変更された")]
	[ToolboxItem(false)]
	[種類(DocUrl="/wincontrol/updownlist.htm")]
	[ToolboxBitmap(typeof(DomainUpDown))]
	[説明("一覧から一つの項目を選択することができる部品です。上下のボタンをクリックして項目を変えることができます。")]
	public class アップダウンリスト : DomainUpDown,ILanderoClass
	{
		public アップダウンリスト()
		{
			SelectedItemChanged += RaiseChanged;
		}

		/// <summary>
		/// 項目を加えます
		/// </summary>
		/// <param name="内容">一個の文字列、または一個の文字列の配列</param>
		[説明("項目を加えます")]
		[自分へ][動詞("加える","追加")]
		public void 加える([を]object 内容)
		{
			// A single string is added as one item; anything else is cast to string[], and any
			// other type throws InvalidCastException.
			if(内容 is string) 
			{
				Items.Add(内容);
				return;
			}
			Items.AddRange((string[])内容);
		}
		
		/// <summary>
		/// 指定した位置に項目を挿入します
		/// </summary>
		/// <param name="番号">挿入する位置</param>
		/// <param name="内容">一個の文字列、または一個の文字列の配列</param>
		[説明("指定した位置に項目を挿入します")]
		public void 挿入([自分序数詞("番","へ")]int 番号,[を]object 内容)
		{
			if(内容 is string) 
			{
				// Script positions are 1-based, so 1 inserts at the head; 0 or less than 1 gives
				// an index out of range.
				Items.Insert(番号-1, 内容);
				return;
			}
			// The array is inserted as a block starting at the same 1-based position.
			Items.InsertRange(番号-1,(string[])内容);
		}

		/// <summary>
		/// 指定した項目を削除します
		/// </summary>
		/// <param name="項目">項目</param>
		[説明("指定した項目を削除します")]
		[自分から][動詞("消す","削除")]
		public void 消す([を]string 項目)
		{
			// Removes only the first item equal to the string; when no item matches, nothing
			// changes.
			Items.Remove(項目);
		}
		
		/// <summary>
		/// 指定した位置の項目を削除します
		/// </summary>
		/// <param name="番号">項目の番号</param>
		[説明("指定した項目を削除します")]
		[動詞("消す","削除")]
		public void 消す([自分序数詞("番","を")]int 番号)
		{
			// 1-based position, so 1 removes the first item.
			Items.RemoveAt(番号-1);
		}
		
		/// <summary>
		/// 項目をすべて削除します
		/// </summary>
		[説明("項目をすべて削除します")]
		[自分を][動詞("すべて消す","クリア")]
		public void すべて消す()
		{
			Items.Clear();
		}
		
		/// <summary>
		/// 前の項目を表示します
		/// </summary>
		[説明("前の項目を表示します")]
		[自分を]
		public void 戻る()
		{
			// Steps back one item (UpButton shows the previous one). With 巻き戻し off, nothing moves
			// once the first item is reached.
			UpButton();
		}
		
		/// <summary>
		/// 次の項目を表示します
		/// </summary>
		[説明("次の項目を表示します")]
		[自分を]
		public void 進む()
		{
			DownButton();
		}
		
		/// <summary>
		/// エディット部分の文字を選択します
		/// </summary>
		[説明("")]
		[自分で]
		public void 選択([から]int 開始位置,[文字]int 文字数)
		{
			Select(開始位置,文字数);
		}

		/// <summary>
		/// エディット部分の枠を設定または取得します
		/// </summary>
		[Category("Appearance")]
		[説明("枠の形\r\n\t\t｛なし、線｝")]
		public BorderStyle 枠
		{
			get 
			{
				return BorderStyle;
			}
			set 
			{
				BorderStyle=value;
			}
		}

		/// <summary>
		/// 矢印キーで操作できるようにするかどうかを設定または取得します
		/// </summary>
		[Category("Behavior")]
		[説明("↑または↓キーで操作できるようにするかどうか")]
		public bool キー操作
		{
			get 
			{
				return InterceptArrowKeys;
			}
			set 
			{
				InterceptArrowKeys=value;
			}
		}

		/// <summary>
		/// エディット部分の文字の色を設定または取得します
		/// </summary>
		[Category("Appearance")]
		[説明("文字の色")]
		public Color 文字色
		{
			get 
			{
				return ForeColor;
			}
			set 
			{
				ForeColor = value;
			}
		}

		/// <summary>
		/// 選ばれている番号を取得または設定します
		/// </summary>
		[説明("選択している番号")]
		public int 番号
		{
			get 
			{
				// Unlike 挿入 and 消す, this number is 0-based as the base control reports it, and it
				// is -1 when nothing is selected.
				return SelectedIndex;
			}
			set 
			{
				SelectedIndex = value;
			}
		}

		/// <summary>
		/// 項目を入れ替えるかどうかを設定または取得します
		/// </summary>
		[Category("Behavior")]
		[説明("リストの末尾または先頭に来た場合、自動的に先頭または末尾に移動するかどうか")]
		public bool 巻き戻し
		{
			get 
			{
				return Wrap;
			}
			set 
			{
				Wrap=value;
			}
		}

		/// <summary>
		/// 文字列の表示位置を設定または取得します
		/// </summary>
		[Category("Layout")]
		[説明("文字の表示位置\r\n\t\t左・中央・右")]
		public HorizontalAlignment 文字配置
		{
			get 
			{
				return TextAlign;
			}
			set 
			{
				TextAlign = value;
			}
		}

		/// <summary>
		/// 一覧を一つの配列として設定または取得します
		/// </summary>
		[説明("リストに表示する項目")]
		public string[] 一覧
		{
			get 
			{
				DomainUpDownItemCollection itemsCol = this.Items;
				string[] its = new string[itemsCol.Count];
				for(int i=0; i<itemsCol.Count; i++) 
				{
					// The items are copied as text, so changing the returned array does not change
					// the list.
					its[i] = itemsCol[i].ToString();
				}
				return its;
			}
			set 
			{
				// The old items are always cleared before the new ones are added.
				Items.Clear();
				Items.AddRange(value);
			}
		}

        private EventHandler m_変更された;
		/// <summary>
		/// 番号が変わった時に発生します
		/// </summary>
		public event EventHandler 変更された
		{
			add 
			{
				m_変更された = (EventHandler)Delegate.Combine(m_変更された,value);
			}
			remove 
			{
				m_変更された = (EventHandler)Delegate.Remove(m_変更された,value);
			}
		}

		/// <summary>
		/// Script handlers run before the base class handling, and they always receive this control
		/// as the sender rather than source.
		/// </summary>
		// Mono's DomainUpDown raises SelectedItemChanged without calling OnChanged, so 変更された follows the event.
		void RaiseChanged(object source, EventArgs e)
		{
			if(m_変更された != null) 
			{
				m_変更された(this,e);
			}
		}

	}
}
