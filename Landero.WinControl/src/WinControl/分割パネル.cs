/*
 * Wraps the Windows Forms split container and exposes it through Japanese-named properties, each
 * reading or writing one base property, some inverted or remapped on the way. The fixed-panel
 * property converts between Panel1/Panel2 and side names using the current orientation. A second
 * class wraps one inner panel, caching its name and child collection when the base object is set,
 * so children can then be looked up by name or listed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;

namespace Landero.WinControl
{
	[説明("左右または上下に2つのパネルが用意された部品です。\r\n\t中央の分割線を左右・上下に移動して2つのパネルの大きさを調整することができます。"), 
	種類(DocUrl = "/wincontrol/splitter.htm"),
	ToolboxItem(false),
	ToolboxBitmap(typeof(SplitContainer))]
	public class 分割パネル : SplitContainer, ILanderoClass
	{
		public 分割パネル()
			: base()
		{
			// When a site exists, both inner panels get the container's site, so anything reading
			// a panel's site sees the same one as the container.
			if (this.Site != null)
			{
				this.Panel1.Site = this.Site as ISite;
				this.Panel2.Site = this.Site as ISite;
			}
		}

		[説明("分割パネル上からすべての部品を消します"),
		自分を, 動詞(new string[]{ "すべて消す", "クリア" })]
		public void すべて消す()
		{
			this.Panel1.Controls.Clear();
			this.Panel2.Controls.Clear();
		}

		[説明("背景に表示する画像"), Category("Appearance")]
		public Image 背景画像
		{
			get
			{
				return this.BackgroundImage;
			}
			set
			{
				this.BackgroundImage = value;
			}
		}

		[説明("枠の形\r\n\t\t｛なし、線｝"), Category("Appearance")]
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

		[説明("分割パネルの大きさが変化しても固定されるパネル"), Category("Layout")]
		public パネル番号 固定パネル
		{
			// Orientation decides the name: Horizontal stacks Panel1 above Panel2, so Panel1 reads
			// as 上側, while Vertical puts it on the left; for example, Vertical with Panel2 fixed
			// returns 右側.
			get
			{
				if (this.FixedPanel == FixedPanel.None)
					return パネル番号.なし;
				if (this.Orientation == Orientation.Horizontal)
				{
					if (this.FixedPanel == FixedPanel.Panel1)
						return パネル番号.上側;
					else
						return パネル番号.下側;
				}
				else
				{
					if (this.FixedPanel == FixedPanel.Panel1)
						return パネル番号.左側;
					else
						return パネル番号.右側;
				}
			}

			// Orientation is ignored when setting: 左側 and 上側 both mean Panel1, and 右側 and 下側 both
			// mean Panel2, so setting 左側 on a horizontal split reads back as 上側.
			set
			{
				switch(value)
				{
					case パネル番号.なし:
						this.FixedPanel = FixedPanel.None;
						break;
					case パネル番号.左側:
						this.FixedPanel = FixedPanel.Panel1;
						break;
					case パネル番号.上側:
						this.FixedPanel = FixedPanel.Panel1;
						break;
					case パネル番号.右側:
						this.FixedPanel = FixedPanel.Panel2;
						break;
					case パネル番号.下側:
						this.FixedPanel = FixedPanel.Panel2;
						break;
				}
			}
		}

		[説明("分割線を固定するかどうか"), Category("Appearance")]
		public bool 固定
		{
			get
			{
				return this.IsSplitterFixed;
			}

			set
			{
				this.IsSplitterFixed = value;
			}
		}

		[説明("分割線の方向\r\n\t\t水平または垂直"), Category("Layout")]
		public Orientation 方向
		{
			get
			{
				return this.Orientation;
			}
			set
			{
				this.Orientation = value;
			}
		}

		[説明("上側または左側の最小の大きさ"), 設定項目("上側最小高さ", "左側最小幅"), Category("Behavior")]
		public int 上側最小高さ
		{
			get
			{
				return this.Panel1MinSize;
			}
			set
			{
				this.Panel1MinSize = value;
			}
		}

		[説明("分割線を固定するかどうか"), 設定項目("上側表示", "左側表示"), Category("Behavior")]
		public bool 上側表示
		{
			// Visibility is the inverse of Panel1Collapsed, so true means the first panel is
			// shown; 下側表示 does the same with Panel2Collapsed.
			get
			{
				return !this.Panel1Collapsed;
			}
			set
			{
				this.Panel1Collapsed = !value;
			}
		}

		[説明("下側の最小の高さ、または右側の最小の幅"), 設定項目("下側最小高さ", "右側最小幅"), Category("Behavior")]
		public int 下側最小高さ
		{
			get
			{
				return this.Panel2MinSize;
			}
			set
			{
				this.Panel2MinSize = value;
			}
		}

		[説明("分割パネルの大きさが変化した時に下側(または右側)を伸縮するかどうか"), 設定項目("下側表示", "右側表示"), Category("Behavior")]
		public bool 下側表示
		{
			get
			{
				return !this.Panel2Collapsed;
			}
			set
			{
				this.Panel2Collapsed = !value;
			}
		}

		[説明("上端・左端からの分割線の距離"), Category("Layout")]
		public int 分割線位置
		{
			get
			{
				return this.SplitterDistance;
			}
			set
			{
				this.SplitterDistance = value;
			}
		}

		[説明("分割線を調整する際の移動幅"), Category("Layout")]
		public int 分割線移動幅
		{
			get
			{
				return this.SplitterIncrement;
			}
			set
			{
				this.SplitterIncrement = value;
			}
		}

		[説明("分割線の幅または高さ"), Category("Layout")]
		public int 分割線幅
		{
			get
			{
				return this.SplitterWidth;
			}
			set
			{
				this.SplitterWidth = value;
			}
		}

		/// <summary>
		/// Returns Panel1 whatever the orientation, so on a horizontal split this is the upper
		/// panel, and 右側 is the lower one.
		/// </summary>
		[説明("左側のパネル")]
		public SplitterPanel 左側
		{ get { return this.Panel1; } }

		[説明("右側のパネル")]
		public SplitterPanel 右側
		{ get { return this.Panel2; } }

		[列挙体]
		public enum パネル番号
		{
			なし, 左側, 上側, 右側, 下側
		}
	}

	[種類(typeof(パネルベース)), メインスレッド, 対応型(typeof(SplitterPanel)), コード出力("", false)]
	public class 分割小パネル : ClassWarpper<SplitterPanel>, IObjectContainer, IObjectCollection
	{
		public 分割小パネル() { }

		/// <summary>
		/// Must run before lookup or listing, because it caches the wrapped panel's name and its
		/// live control collection, which the other members read; a later rename of the panel does
		/// not reach Name.
		/// </summary>
		public override void SetBaseObject(object baseObject)
		{
			base.SetBaseObject(baseObject);
			this.name = this.baseObject.Name;
			this.controls = this.baseObject.Controls;
		}

		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if (this.controls.ContainsKey(key))
				value = this.controls[key] as ILanderoClass;
			else
				value = null;
			return value != null;
		}

		[非生成]
		public object[] 子部品一覧
		{
			// Copies the children into a new array, so later additions or removals on the panel do
			// not change the returned snapshot.
			get
			{
				object[] result = new object[this.controls.Count];
				this.controls.CopyTo(result, 0);
				return result;
			}
		}

		protected string name;
		protected Control.ControlCollection controls;
		public string Name
		{
			get
			{
				return this.name;
			}
		}
	}
}
