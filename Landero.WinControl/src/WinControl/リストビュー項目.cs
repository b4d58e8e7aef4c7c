using System;
using System.Windows.Forms;
using System.Drawing;
using Landero;

namespace Landero.WinControl
{
	/// <summary>
	/// リストビューの項目を表します。
	/// </summary>
	[メインスレッド]
	[説明("リストビューの各項目を表します")]
	[種類(DocUrl="/wincontrol/listviewitem.htm")]
	[System.ComponentModel.ToolboxItem(false)]
	public class リストビュー項目 : ListViewItem, ILanderoClass
	{
		/// <summary>
		/// リストビューの項目を表す、リストビュー項目クラスのインスタンスを初期化します。
		/// </summary>
		public リストビュー項目()
		{
		}

		/// <summary>
		/// リストビューの項目を表す、リストビュー項目クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="text">項目の内容</param>
		public リストビュー項目(string text) : base(text)
		{ }
		
		/// <summary>
		/// リストビューの項目を表す、リストビュー項目クラスのインスタンスを初期化します。
		/// </summary>
		/// <param name="items">詳細項目のリスト</param>
		public リストビュー項目(string[] items) : base(items)
		{ }

		/// <summary>
		/// この項目の見出しを編集します。
		/// </summary>
		[説明("この項目の見出しを編集します")]
		[自分を]
		public void 編集開始()
		{
			BeginEdit();
		}

		/// <summary>
		/// この項目を選択します。
		/// </summary>
		[説明("この項目を選択します")]
		[自分を]
		public void 選択する()
		{
			Selected = true;
			// Scrolls the list so that the newly selected item is visible.
			EnsureVisible();
		}

		/// <summary>
		/// この項目から最も近い項目を検索して、選択ビューを移動します。
		/// </summary>
		/// <param name="dic">探す方向</param>
		[説明("項目を別の位置へ移動します")]
		[自分を]
		public リストビュー項目 移動([へ] SearchDirectionHint dic)
		{
			// The cast assumes every item in the owning list is a リストビュー項目; a plain ListViewItem
			// throws here. A null result, meaning no item in that direction, passes through.
			return (リストビュー項目)FindNearestItem(dic);
		}

		/// <summary>
		/// この項目が属するリストビューを表す、リストビューステータスを取得します。
		/// </summary>
		[説明("項目が属するリストビュー")]
		private リストビュー Owner
		{
			get
			{
				// The cast goes through object because ListView and リストビュー are not related at
				// compile time. Null when the item is not in a list.
				return (リストビュー)(object)ListView;
			}
		}

		/// <summary>
		/// 項目が持つ内容を表す、文字列ステータスを取得または設定します。
		/// </summary>
		[説明("項目の見出し")]
		public string 内容
		{
			get
			{
				return Text;
			}
			set
			{
				Text = value;
			}
		}

		/// <summary>
		/// リストビューの見出しを含む、詳細項目の内容を指定します。
		/// </summary>
		[説明("項目の詳細に含まれる内容")]
		public string[] 詳細
		{
			get
			{
				// SubItems[0] is the item's own text (内容), so the details start at SubItems[1], as in
				// the setter.
				ListViewSubItemCollection subItems = SubItems;
				string[] texts = new string[subItems.Count - 1];
				for (int i1 = 1; i1 < subItems.Count; i1++)
				{
					texts[i1 - 1] = subItems[i1].Text;
				}
				return texts;
			}
			set
			{
				ListViewSubItemCollection subItems = SubItems;
				for (int i1 = 0; i1 < value.Length; i1++)
				{
					// value[0] maps to SubItems[1], so the first column is never written. Entries
					// beyond the existing subitems are appended.
					if (i1 >= subItems.Count - 1) subItems.Add(value[i1]);
					else subItems[i1 + 1].Text = value[i1];
				}
			}
		}

		/// <summary>
		/// リストビューの見出しを含まない、詳細項目の内容を指定します。
		/// </summary>
		[説明("項目の詳細に含まれる内容")]
		public string[] 詳細内容
		{
			get
			{
				// Returns every subitem, including index 0, which holds the item's own text.
				ListViewSubItemCollection subItems = SubItems;
				string[] texts = new string[subItems.Count];
				for (int i1 = 0; i1 < texts.Length; i1++)
				{
					texts[i1] = subItems[i1].Text;
				}
				return texts;
			}
			set
			{
				ListViewSubItemCollection subItems = SubItems;
				for (int i1 = 0; i1 < value.Length; i1++)
				{
					// value[0] goes to Text and the rest map index for index. A shorter array
					// leaves the trailing subitems unchanged.
					if (i1 == 0) Text = value[0];
					else if (i1 + 1 > subItems.Count) subItems.Add(value[i1]);
					else subItems[i1].Text = value[i1];
				}
			}
		}

		/// <summary>
		/// この項目が選ばれているかどうかを表す、論理値を取得または設定します。
		/// </summary>
		[説明("項目が選択状態であるかどうか")]
		public bool 選択中
		{
			get
			{
				return Selected;
			}
			set
			{
				Selected = value;
			}
		}

		/// <summary>
		/// 画面上のオブジェクトセット内の項目の位置を表す番号を取得します。
		/// </summary>
		[説明("項目の位置を表す番号を表します")]
		public int 番号
		{
			get
			{
				// Index is zero-based; the number is 1-based like リストビュー's 選択番号 and 挟む. It is
				// 0 while the item is in no list.
				return Index + 1;
			}
		}

		/// <summary>
		/// 項目の文字の色を表す、色ステータスを取得または設定します。
		/// </summary>
		[説明("項目の文字の色")]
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
		/// 項目の背景色を表す、色ステータスを取得または設定します。
		/// </summary>
		[説明("項目の背景色")]
		public Color 背景色
		{
			get
			{
				return BackColor;
			}
			set
			{
				BackColor = value;
			}
		}

		/// <summary>
		/// 項目のアイコンを取得または設定します。
		/// </summary>
		[説明("項目のアイコン")]
		[設定項目("画像", "絵")]
		public Image 画像
		{
			get
			{
				if (ImageIndex != -1)
				{
					// Reads from BigImageList on the owner; this throws when the item is not in a
					// list.
					return Owner.GetImageListHolder().BigImageList.Images[ImageIndex];
				}
				return null;
			}
			set
			{
				// Owner.imglist() runs before getExImage, so the image list is prepared first; the
				// item needs an owning list.
				Owner.ApplyImageLists();
				int val = Owner.GetImageListHolder().GetOrAddImage(value);
				ImageIndex = val;
			}
		}

		/// <summary>
		/// 項目のアイコンを設定します。
		/// </summary>
		[説明("項目のアイコン")]
		[設定項目("アイコン")]
		public Icon アイコン
		{
			set
			{
				Owner.ApplyImageLists();
				int val = Owner.GetImageListHolder().GetOrAddIcon(value);
				ImageIndex = val;
			}
		}

		/// <summary>
		/// 項目のチェック状態の有無を表す、論理値を取得または設定します。
		/// </summary>
		[説明("項目のチェック状態")]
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
		/// 任意のユーザー定義データが入っている値を取得または設定します。
		/// </summary>
		public object タグ
		{
			get
			{
				return Tag;
			}
			set
			{
				Tag = value;
			}
		}

		/// <summary>
		/// 序数を表す値で詳細項目の内容を取得します。
		/// </summary>
		[設定項目()]
		public string this[番目 ordinal]
		{
			get
			{
				int i = ordinal.Index;
				// The ordinal is treated as 1-based, so the first ordinal reads SubItems[0], the
				// item's own text. An index of 0 passes the check and then throws on SubItems[-1].
				if (i < 0 || SubItems.Count < i) return null;
				return SubItems[i-1].Text;
			}
		}
	}
}
