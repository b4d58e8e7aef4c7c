/*
 * Wraps a ToolStripItem so bar parts such as toolbar buttons, menu items and separators can be
 * driven through Japanese-named properties and events. Almost every property passes straight
 * through to the wrapped item. The click and double-click events only fire once SetBaseObject has
 * been given an item and has attached handlers to it. The static half converts plain
 * ToolStripItems into their wrapper types through TypeMap and ConvertItem. It also reads and sets
 * the renderer that ToolStripManager shares across the process, expressed as a テーマ選択肢 value.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using brirevo.Controls;

using System.ComponentModel;

namespace Landero.WinControl
{
	/// <summary>
	/// このクラスは、ツールバー、メニュー、ステータスバーなどの、
	/// バー領域で利用する、部品に利用することができる機能を定義します。
	/// </summary>
	/// <remarks>
	/// バー領域に貼り付けることができる部品が、実装するクラスです。
	/// このクラス単体はツールボックスに表示されず、作成することができません。
	/// </remarks>
	[System.ComponentModel.ToolboxItem(false)]
	[種類(DocUrl="/wincontrol/strip/stripbase.htm")]
	[メインスレッド]
	[説明("バー領域に貼り付けることができる部品共通の項目です。作成することはできません。")]
	public class 部品ベース : ClassWarpper<ToolStripItem>
	{
		/// <summary>
		/// Holds the value of ドラッグドロップ. Its getter returns this field rather than reading AllowDrop
		/// back from the item.
		/// </summary>
		private bool bDragDrop;
		/// <summary>
		/// Handlers for クリックされた. They are raised from baseObject_Click, which SetBaseObject
		/// attaches to the item's Click.
		/// </summary>
		private EventHandler click;
		/// <summary>
		/// Handlers for ダブルクリックされた, raised from baseObject_DoubleClick.
		/// </summary>
		private EventHandler dblClickField;

		/// <summary>
		/// 部品を{01}有効
		/// </summary>
		[説明("有効であるかどうか")]
		[Category("Behavior")]
		public bool 有効
		{
			get
			{
				return this.baseObject.Enabled;
			}
			set
			{
				this.baseObject.Enabled = value;
			}
		}
		/// <summary>
		/// 部品を表示
		/// </summary>
		[説明("表示するかどうか")]
		[Category("Appearance")]
		public bool 表示
		{
			get
			{
				return this.baseObject.Visible;
			}
			set
			{
				this.baseObject.Visible = value;
			}
		}
		/// <summary>
		/// 部品を{03}大きさ
		/// </summary>
		[説明("部品の大きさ")]
		[Category("Appearance")]
		public System.Drawing.Size 大きさ
		{
			get
			{
				return this.baseObject.Size;
			}
			set
			{
				this.baseObject.Size = value;
			}
		}
		/// <summary>
		/// 部品を{04}幅
		/// </summary>
		[非生成]
		[説明("部品の幅")]
		public int 幅
		{
			get
			{
				return this.baseObject.Width;
			}
			set
			{
				this.baseObject.Width = value;
			}
		}
		/// <summary>
		/// 部品を{05}高さ
		/// </summary>
		[非生成]
		[説明("部品の高さ")]
		public int 高さ
		{
			get
			{
				return this.baseObject.Height;
			}
			set
			{
				this.baseObject.Height = value;
			}
		}
		/// <summary>
		/// 部品を{20=lr}配置
		/// </summary>
		[説明("部品を配置する方向")]
		[Category("Layout")]
		public System.Windows.Forms.ToolStripItemAlignment 配置
		{
			get
			{
				return this.baseObject.Alignment;
			}
			set
			{
				this.baseObject.Alignment = value;
			}
		}
		/// <summary>
		/// 部品を{23=un}文字方向
		/// </summary>
		[Category("Layout")]
		[説明("文字を描く方向")]
		public System.Windows.Forms.ToolStripTextDirection 文字方向
		{
			get
			{
				return this.baseObject.TextDirection;
			}
			set
			{
				this.baseObject.TextDirection = value;
			}
		}
		/// <summary>
		/// 部品を{文字配置}
		/// </summary>
		[説明("文字を配置する方向")]
		[Category("Layout")]
		public System.Drawing.ContentAlignment 文字配置
		{
			get
			{
				return this.baseObject.TextAlign;
			}
			set
			{
				this.baseObject.TextAlign = value;
			}
		}
		/// <summary>
		/// 部品を{画像方向}
		/// </summary>
		[説明("画像を配置する方向")]
		[Category("Layout")]
		public System.Drawing.ContentAlignment 画像方向
		{
			get
			{
				return this.baseObject.ImageAlign;
			}
			set
			{
				this.baseObject.ImageAlign = value;
			}
		}
		/// <summary>
		/// ドラッグ＆ドロップが有効か
		/// </summary>
		[Category("Mouse")]
		[説明("ドラッグ＆ドロップ可能かどうか")]
		public bool ドラッグドロップ
		{
			get
			{
				return this.bDragDrop;
			}
			set
			{
				// The value is written to both the item and the field. A later change made
				// directly to the item's AllowDrop is therefore not seen by the getter.
				this.baseObject.AllowDrop = value;
				this.bDragDrop = value;
			}
		}

		/// <summary>
		/// 部品を{06}相対位置
		/// </summary>
		[DefaultValue(AnchorStyles.Top|AnchorStyles.Left)]
		[Category("Layout")]
		[説明("部品を配置する際の相対位置")]
		public System.Windows.Forms.AnchorStyles 相対位置
		{
			get
			{
				return this.baseObject.Anchor;
			}
			set
			{
				this.baseObject.Anchor = value;
			}
		}
		/// <summary>
		/// 部品を{07}自動調整
		/// </summary>
		[Category("Layout")]
		[説明("自動調整するかどうか")]
		public bool 自動調整
		{
			get
			{
				return this.baseObject.AutoSize;
			}
			set
			{
				this.baseObject.AutoSize = value;
			}
		}
		/// <summary>
		/// 部品を説明表示
		/// </summary>
		[Category("Appearance")]
		[説明("説明を表示するかどうか")]
		public bool 説明表示
		{
			get
			{
				return this.baseObject.AutoToolTip;
			}
			set
			{
				this.baseObject.AutoToolTip = value;
			}
		}
		/// <summary>
		/// 部品を{08}利用可能
		/// </summary>
		[Category("Behavior")]
		[説明("利用可能")]
		public bool 利用可能
		{
			get
			{
				return this.baseObject.Available;
			}
			set
			{
				this.baseObject.Available = value;
			}
		}
		/// <summary>
		/// 部品を{09}背景色
		/// </summary>
		[Category("Appearance")]
		[説明("背景色")]
		public System.Drawing.Color 背景色
		{
			get
			{
				return this.baseObject.BackColor;
			}
			set
			{
				this.baseObject.BackColor = value;
			}
		}
		/// <summary>
		/// 部品を{10}背景
		/// </summary>
		[Category("Appearance")]
		[説明("高さ")]
		public System.Drawing.Image 背景画像
		{
			get
			{
				return this.baseObject.BackgroundImage;
			}
			set
			{
				this.baseObject.BackgroundImage = value;
			}
		}
		/// <summary>
		/// 部品を{10a}背景画像配置
		/// </summary>
		[Category("Appearance")]
		[説明("背景画像の配置")]
		public System.Windows.Forms.ImageLayout 背景画像配置
		{
			get
			{
				return this.baseObject.BackgroundImageLayout;
			}

			set
			{
				this.baseObject.BackgroundImageLayout = value;
			}
		}
		/// <summary>
		/// 部品を{30}位置と大きさ
		/// </summary>
		[説明("位置と大きさ")]
		public System.Drawing.Rectangle 位置と大きさ
		{
			get
			{
				return this.baseObject.Bounds;
			}
		}
		/// <summary>
		/// 選択可能か
		/// </summary>
		[説明("選択可能かどうかを表します")]
		public bool 選択可能
		{
			get
			{
				return this.baseObject.CanSelect;
			}
		}
		/// <summary>
		/// 部品を{11}表示位置
		/// </summary>
		[Category("Layout")]
		[説明("表示位置")]
		public System.Windows.Forms.ToolStripItemDisplayStyle 表示位置
		{
			get
			{
				return this.baseObject.DisplayStyle;
			}
			set
			{
				this.baseObject.DisplayStyle = value;
			}
		}
		/// <summary>
		/// 部品を{12}ドッキング
		/// </summary>
		[説明("ドッキング方向")]
		[Category("Layout")]
		public System.Windows.Forms.DockStyle ドッキング方向
		{
			get
			{
				return this.baseObject.Dock;
			}
			set
			{
				this.baseObject.Dock = value;
			}
		}
		/// <summary>
		/// 部品を{13}ダブルクリック
		/// </summary>
		[Category("Action")]
		[説明("ダブルクリック")]
		public bool ダブルクリック
		{
			get
			{
				return this.baseObject.DoubleClickEnabled;
			}
			// A ToolStripItem raises DoubleClick only while DoubleClickEnabled is true, so
			// ダブルクリックされた depends on this being set.
			set
			{
				this.baseObject.DoubleClickEnabled = value;
			}
		}
		/// <summary>
		/// 部品を{14}文字色
		/// </summary>
		[説明("文字色")]
		[Category("Appearance")]
		public System.Drawing.Color 文字色
		{
			get
			{
				return this.baseObject.ForeColor;
			}
			set
			{
				this.baseObject.ForeColor = value;
			}
		}
		/// <summary>
		/// 部品を{18}間隔
		/// </summary>
		[説明("部品と部品との間隔")]
		[Category("Layout")]
		public System.Windows.Forms.Padding 間隔
		{
			get
			{
				return this.baseObject.Margin;
			}
			set
			{
				this.baseObject.Margin = value;
			}
		}
		/// <summary>
		/// 部品を{19}余白
		/// </summary>
		[説明("部品内部の余白")]
		[Category("Layout")]
		public System.Windows.Forms.Padding 余白
		{
			get
			{
				return this.baseObject.Padding;
			}
			set
			{
				this.baseObject.Padding = value;
			}
		}
		/// <summary>
		/// 部品を{21}統合方法
		/// </summary>
		[説明("統合方法")]
		public System.Windows.Forms.MergeAction 統合方法
		{
			get
			{
				return this.baseObject.MergeAction;
			}
			set
			{
				this.baseObject.MergeAction = value;
			}
		}
		/// <summary>
		/// 部品を{22}統合順
		/// </summary>
		[Category("Behavior")]
		[説明("統合順")]
		public int 統合順
		{
			get
			{
				return this.baseObject.MergeIndex;
			}
			set
			{
				this.baseObject.MergeIndex = value;
			}
		}
		/// <summary>
		/// 部品を{02}名前
		/// </summary>
		[説明("名前")]
		public string 名前
		{
			get
			{
				return this.baseObject.Name;
			}
			set
			{
				// When the item is sited, the new name is assigned through its site; otherwise it
				// goes straight to Name.
				if (this.baseObject.Site != null)
				{
					this.baseObject.Site.Name = value;
				}
				else
				{
					this.baseObject.Name = value;
				}
			}
		}
		/// <summary>
		/// 部品を{24}親
		/// </summary>
		[説明("項目が属する部品")]
		[非生成]
		public System.Windows.Forms.ToolStrip 親
		{
			get
			{
				return this.baseObject.Owner;
			}
			set
			{
				this.baseObject.Owner = value;
			}
		}
		/// <summary>
		/// 部品を{25}親項目
		/// </summary>
		[説明("親項目を取得します")]
		[非生成]
		public System.Windows.Forms.ToolStripItem 親項目
		{
			get
			{
				return this.baseObject.OwnerItem;
			}
		}

		/// <summary>
		/// 押された
		/// </summary>
		[説明("押されたかどうか")]
		public bool 押された
		{
			get
			{
				return this.baseObject.Pressed;
			}
		}
		/// <summary>
		/// 選択
		/// </summary>
		[説明("選択を取得します")]
		public bool 選択
		{
			get
			{
				return this.baseObject.Selected;
			}
		}
		/// <summary>
		/// 部品を{26}情報
		/// </summary>
		[非生成]
		[説明("情報")]
		public object 情報
		{
			get
			{
				return this.baseObject.Tag;
			}
			set
			{
				this.baseObject.Tag = value;
			}
		}
		/// <summary>
		/// 部品を{27}説明
		/// </summary>
		[Category("Behavior")]
		[説明("説明")]
		public string 説明
		{
			get
			{
				return this.baseObject.ToolTipText;
			}
			set
			{
				this.baseObject.ToolTipText = value;
			}
		}
		/// <summary>
		/// クリックされた
		/// </summary>
		[説明("部品をクリックされた")]
		public event EventHandler クリックされた
		{
			// Adding a handler only stores it. Nothing raises it until SetBaseObject has attached
			// baseObject_Click to an item.
			add
			{
				this.click += value;
			}
			remove
			{
				this.click -= value;
			}
		}

		/// <summary>
		/// ダブルクリックされた
		/// </summary>
		[説明("部品をダブルクリックされた")]
		public event EventHandler ダブルクリックされた
		{
			add
			{
				this.dblClickField += value;
			}
			remove
			{
				this.dblClickField -= value;
			}
		}

		/// <summary>
		/// Forwards the item's Click, with the wrapper as sender in place of the raw ToolStripItem.
		/// </summary>
		private void baseObject_Click(object sender, EventArgs e)
		{
			if (this.click != null)
			{
				this.click(this, e);
			}
		}

		/// <summary>
		/// Forwards the item's DoubleClick in the same way, with the wrapper as sender.
		/// </summary>
		private void baseObject_DoubleClick(object sender, EventArgs e)
		{
			if (this.dblClickField != null)
			{
				this.dblClickField(this, e);
			}
		}

		/// <summary>
		/// [除外]
		/// 部品の変数を保持します
		/// </summary>
		[除外]
		public override void SetBaseObject(object baseObject)
		{
			base.SetBaseObject(baseObject);
			// With a null item the method returns before subscribing, so neither event can fire.
			if (baseObject == null)
			{
				return;
			}
			this.baseObject.Click += new System.EventHandler(this.baseObject_Click);
			this.baseObject.DoubleClick += new System.EventHandler(this.baseObject_DoubleClick);
		}

		/// <summary>
		/// [除外]
		/// </summary>
		public static Dictionary<Type, Type> TypeMap = new Dictionary<Type, Type>();

		static 部品ベース()
		{
			// Keys are exact runtime types. ConvertItem looks them up with item.GetType(), so a
			// subclass of ToolStripMenuItem finds no entry.
			TypeMap.Add(typeof(System.Windows.Forms.ToolStripSeparator), typeof(区切り線部品));
			TypeMap.Add(typeof(System.Windows.Forms.ToolStripMenuItem), typeof(メニュー項目));
		}

		/// <summary>
		/// [除外]
		/// ToolStripItemからILanderoClassを取得します
		/// </summary>
		[除外]
		public static ILanderoClass ConvertItem(System.Windows.Forms.ToolStripItem item)
		{
			// An item that already implements ILanderoClass is returned as it is, with no copy
			// made.
			System.Type type = item.GetType();
			// A null item has already thrown a NullReferenceException at the GetType call above.
			var iclass = item as ILanderoClass;
			if (iclass != null)
			{
				return iclass;
			}
			Type t;
			// Types that are not in the map, and do not implement ILanderoClass, give null.
			if (TypeMap.TryGetValue(type, out t))
			{
				// The mapped type needs a constructor accepting the source item, and it must
				// derive from ToolStripItem and implement ILanderoClass. Otherwise the creation or
				// one of the casts throws.
				var nitem = (System.Windows.Forms.ToolStripItem)Activator.CreateInstance(t, item);

				// Only the seven properties set in CopyToolStripItem are copied here. Anything
				// else the new item needs must come from its constructor.
				CopyToolStripItem(item, nitem);

				return (ILanderoClass)nitem;
			}
			return null;
		}


		/// <summary>
		/// Although this is an instance property, both accessors act on the process-wide
		/// ToolStripManager.Renderer. Setting it changes every strip that renders through the
		/// manager.
		/// </summary>
		public テーマ選択肢 テーマ
		{
			get
			{
				return GetCurrentThemeName();
			}
			set
			{
				// For example, VS2012 installs a professional renderer with VS2012ColorTheme, and
				// the getter then finds that color table and reports VS2012 again. Setting 自動
				// reassigns the current renderer unchanged, and the getter never reports 自動.
				ToolStripManager.Renderer = GetTheme(value);
			}
		}

		/// <summary>
		/// Reports the theme of the current ToolStripManager.Renderer by its type and color table.
		/// </summary>
		[除外]
		public static テーマ選択肢 GetCurrentThemeName()
		{
			ToolStripRenderer render = ToolStripManager.Renderer;
			// Office2007Renderer is tested first, so it is reported as Office2007 even if it also
			// matches the professional-renderer test below.
			if (render is Office2007Renderer)
			{
				return テーマ選択肢.Office2007;
			}
			else if (render is ToolStripProfessionalRenderer pro)
			{
				// Color tables other than the two VS themes, including the default one, report
				// Office2003.
				if (pro.ColorTable is VS2010ColorTheme) return テーマ選択肢.VS2010;
				if (pro.ColorTable is VS2012ColorTheme) return テーマ選択肢.VS2012;
				return テーマ選択肢.Office2003;
			}
			// Any other renderer, such as ToolStripSystemRenderer, reports 標準.
			return テーマ選択肢.標準;
		}

		/// <summary>
		/// The current manager renderer is matched first, so a renderer equal to it reports 自動,
		/// whatever its actual class.
		/// </summary>
		[除外]
		public static テーマ選択肢 GetThemeName(ToolStripRenderer render)
		{
			if (render == ToolStripManager.Renderer)
			{
				return テーマ選択肢.自動;
			}
			else if (render is Office2007Renderer)
			{
				return テーマ選択肢.Office2007;
			}
			else if (render is ToolStripProfessionalRenderer)
			{
				return テーマ選択肢.Office2003;
			}
			return テーマ選択肢.標準;
		}

		[除外]
		public static ToolStripRenderer GetTheme(テーマ選択肢 value)
		{
			// Every case except 自動 creates a new renderer instance on each call.
			switch (value)
			{
				case テーマ選択肢.自動:
					return ToolStripManager.Renderer;
				case テーマ選択肢.標準:
					return new ToolStripSystemRenderer();
				case テーマ選択肢.Office2003:
					return new ToolStripProfessionalRenderer();
				case テーマ選択肢.Office2007:
					return new Office2007Renderer();
				case テーマ選択肢.VS2010:
					return new ToolStripProfessionalRenderer(new VS2010ColorTheme());
				case テーマ選択肢.VS2012:
					return new ToolStripProfessionalRenderer(new VS2012ColorTheme());
				// A value outside the listed cases yields null.
				default:
					return null;
			}
		}

		/// <summary>
		/// Copies only name, text, text alignment, tooltip, back color, AutoSize and display style,
		/// from the source item onto the newly created wrapper item.
		/// </summary>
		private static void CopyToolStripItem(System.Windows.Forms.ToolStripItem source, System.Windows.Forms.ToolStripItem dest)
		{
			dest.Name = source.Name;
			dest.Text = source.Text;
			dest.TextAlign = source.TextAlign;
			dest.ToolTipText = source.ToolTipText;
			dest.BackColor = source.BackColor;
			dest.AutoSize = source.AutoSize;
			dest.DisplayStyle = source.DisplayStyle;
		}
	}
}
