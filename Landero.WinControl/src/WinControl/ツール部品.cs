/*
 * Wraps a WinForms ToolStripItem held in the inherited baseObject and exposes its settings as
 * properties that read and write the item directly, translating values only for image scaling and
 * naming. Every property dereferences baseObject, so an item must be attached, for example through
 * SetBaseObject, before any property is used. SetBaseObject also forwards the item's Click and
 * DoubleClick events with the wrapper as sender. The static part maps raw WinForms item types to
 * wrapper types, so that ConvertItem can build a wrapper and copy basic fields over. It also
 * translates between theme choices and ToolStripRenderer instances, which the テーマ property
 * installs globally through ToolStripManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Landero.WinControl
{
	/// <summary>
	/// 項目共通の操作や設定についての説明をします。
	/// </summary>
	[説明("バー領域に貼り付けることができる部品共通の項目です。作成できません。")]
	[種類(DocUrl = "/wincontrol/strip/stripbase.htm")]
	[メインスレッド]
	[ToolboxItem(false)]
	public class ツール部品:ClassWarpper<ToolStripItem>
	{
		#region 種類
		/// <summary>
		/// 有効であるかどうかを設定します。
		/// </summary>
		[Category("Behavior")]
		[説明("有効であるかどうか")]
		public bool 有効
		{
			get { return baseObject.Enabled; }
			set { baseObject.Enabled = value; }
		}

		/// <summary>
		/// 表示するかどうかを設定します。
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(true)]
		[Localizable(true)]
		[説明("表示するかどうか")]
		public bool 表示
		{
			get { return baseObject.Visible; }
			set { baseObject.Visible = value; }
		}

		/// <summary>
		/// 部品の大きさを設定します。
		/// </summary>
		[Category("Appearance")]
		[説明("部品の大きさ")]
		public Size 大きさ
		{
			get { return baseObject.Size; }
			set { baseObject.Size = value; }
		}
		
		/// <summary>
		/// 部品の幅を設定します。
		/// </summary>
		[非生成]
		[説明("部品の幅")]
		public int 幅
		{
			get { return baseObject.Width; }
			set { baseObject.Width = value; }
		}
		/// <summary>
		/// 部品の高さを設定します。
		/// </summary>
		[非生成]
		[説明("部品の高さ")]
		public int 高さ
		{
			get { return baseObject.Height; }
			set { baseObject.Height = value; }
		}
		
		/// <summary>
		/// 部品を配置する方向を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("部品を配置する方向")]
		public ToolStripItemAlignment 配置
		{
			get { return baseObject.Alignment; }
			set { baseObject.Alignment = value; }
		}
		/// <summary>
		/// 文字を描く方向を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("文字を描く方向")]
		public ToolStripTextDirection 文字方向
		{
			get { return baseObject.TextDirection; }
			set { baseObject.TextDirection = value; }
		}
		/// <summary>
		/// 文字を配置する方向を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("文字を配置する方向")]
		public ContentAlignment 文字配置
		{
			get { return baseObject.TextAlign; }
			set { baseObject.TextAlign = value; }
		}
		/// <summary>
		/// 画像を配置する方向を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("画像を配置する方向")]
		public ContentAlignment 画像方向
		{
			get { return baseObject.ImageAlign; }
			set { baseObject.ImageAlign = value; }
		}
		/// <summary>
		/// 画像サイズを自動調整するかどうかを設定します。
		/// </summary>
		[Category("Layout")]
		[説明("画像サイズを自動調整する")]
		public bool 画像サイズ自動調整
		{
			// Maps the bool onto the two ImageScaling values. true stores SizeToFit and false
			// stores None, and the getter reports true only for SizeToFit, so a value set here
			// reads back unchanged.
			get { return baseObject.ImageScaling == ToolStripItemImageScaling.SizeToFit; }
			set { baseObject.ImageScaling = value ? ToolStripItemImageScaling.SizeToFit : ToolStripItemImageScaling.None; }
		}
		
		/// <summary>
		/// 表示位置を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("表示位置")]
		public ToolStripItemDisplayStyle 表示位置
		{
			get { return baseObject.DisplayStyle; }
			set { baseObject.DisplayStyle = value; }
		}
		
		/// <summary>
		/// 部品をドラッグ＆ドロップできるかどうかを設定します。
		/// </summary>
		[Category("Mouse")]
		[説明("ドラッグ＆ドロップ可能かどうか")]
		[Localizable(true)]
		public bool ドラッグドロップ
		{
			get { return baseObject.AllowDrop; }
			set { baseObject.AllowDrop = value; }
		}
		/// <summary>
		/// 部品をドッキングする方向を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("ドッキング方向")]
		public DockStyle ドッキング方向
		{
			get { return baseObject.Dock; }
			set { baseObject.Dock = value; }
		}
		
		
		/// <summary>
		/// 部品を配置する際の相対位置を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("部品を配置する際の相対位置")]
		[DefaultValue(AnchorStyles.Left | AnchorStyles.Top)]
		public AnchorStyles 相対位置
		{
			get { return baseObject.Anchor; }
			set { baseObject.Anchor = value; }
		}
		/// <summary>
		/// 部品を自動調整するかどうか決めます。
		/// </summary>
		[Category("Layout")]
		[説明("自動調整するかどうか")]
		public bool 自動調整
		{
			get { return baseObject.AutoSize; }
			set { baseObject.AutoSize = value; }
		}
		/// <summary>
		/// 部品の説明を自動で表示するかどうか決めます。
		/// </summary>
		[Category("Appearance")]
		[説明("説明を表示するかどうか")]
		public bool 説明表示
		{
			get { return baseObject.AutoToolTip; }
			set { baseObject.AutoToolTip = value; }
		}
		/// <summary>
		/// 部品が利用可能かどうかを決めます。
		/// </summary>
		[説明("利用可能")]
		[Category("Behavior")]
		public bool 利用可能
		{
			get { return baseObject.Available; }
			set { baseObject.Available = value; }
		}

		/// <summary>
		/// 部品の背景色を設定します。
		/// </summary>
		[Category("Appearance")]
		[説明("背景色")]
		public Color 背景色
		{
			get { return baseObject.BackColor; }
			set { baseObject.BackColor = value; }
		}
		/// <summary>
		/// 部品の背景画像を設定します。
		/// </summary>
		[Category("Appearance")]
		[説明("高さ")]
		public Image 背景画像
		{
			get { return baseObject.BackgroundImage; }
			set { baseObject.BackgroundImage = value; }
		}
		/// <summary>
		/// 背景画像を部品にどのように配置するかを決めます。
		/// </summary>
		[Category("Appearance")]
		[説明("背景画像の配置")]
		public ImageLayout 背景画像配置
		{
			get { return baseObject.BackgroundImageLayout; }
			set { baseObject.BackgroundImageLayout = value; }
		}

		/// <summary>
		/// 部品の位置と大きさを取得します。
		/// </summary>
		[説明("位置と大きさ")]
		public Rectangle 位置と大きさ
		{
			get { return baseObject.Bounds; }
		}
		/// <summary>
		/// 部品を選択できるとき true を返します。
		/// </summary>
		[説明("選択可能かどうかを表します")]
		public new bool 選択可能
		{
			get { return baseObject.CanSelect; }
		}
		
		/// <summary>
		/// 部品にマウスをダブルクリックする処理をさせを許可します。
		/// </summary>
		[Category("Action")]
		[説明("ダブルクリック")]
		public bool ダブルクリック
		{
			get { return baseObject.DoubleClickEnabled; }
			set { baseObject.DoubleClickEnabled = value; }
		}
		/// <summary>
		/// 部品に設定する文字色を設定します。
		/// </summary>
		[Category("Appearance")]
		[説明("文字色")]
		public Color 文字色
		{
			get { return baseObject.ForeColor; }
			set { baseObject.ForeColor = value; }
		}
		/// <summary>
		/// 部品間の余白（上下左右）を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("部品と部品との間隔")]
		public Padding 間隔
		{
			get { return baseObject.Margin; }
			set { baseObject.Margin = value; }
		}
		/// <summary>
		/// 部品の余白（上下左右）を設定します。
		/// </summary>
		[Category("Layout")]
		[説明("部品内部の余白")]
		public Padding 余白
		{
			get { return baseObject.Padding; }
			set { baseObject.Padding = value; }
		}
		/// <summary>
		/// 項目を合併する方法を設定します。
		/// </summary>
		[説明("統合方法")]
		public MergeAction 統合方法
		{
			get { return baseObject.MergeAction; }
			set { baseObject.MergeAction = value; }
		}
		/// <summary>
		/// 項目を統合する順番を設定します。
		/// </summary>
		[Category("Behavior")]
		[説明("統合順")]
		public new int 統合順
		{
			get { return baseObject.MergeIndex; }
			set { baseObject.MergeIndex = value; }
		}
		/// <summary>
		/// 項目の名前を設定、または取得します。
		/// </summary>
		[説明("名前")]
		public string 名前 
		{
			get { return baseObject.Name; }
			set
			{
				// When the item is sited, as in a designer, the new name goes to its site and the
				// setter returns without writing baseObject.Name. An unsited item is renamed
				// directly.
				if (baseObject.Site != null) {
					baseObject.Site.Name = value;
					return;
				}
				baseObject.Name = value;
			}
		}
		/// <summary>
		/// 項目が所属する部品
		/// </summary>
		[非生成]
		[説明("項目が属する部品")]
		public ToolStrip 親
		{
			get { return baseObject.Owner; }
			// ToolStripItem.Owner places the item in the assigned ToolStrip's Items collection, so
			// assigning here moves the item rather than just storing a reference.
			set { baseObject.Owner = value; }
		}
		/// <summary>
		/// この部品の親項目を取得します。
		/// </summary>
		[非生成]
		[説明("親項目を取得します")]
		public ToolStripItem 親項目
		{
			get { return baseObject.OwnerItem; }
		}
		/// <summary>
		/// 押されている時に true を返します。
		/// </summary>
		[説明("押されたかどうか")]
		public bool 押された
		{
			get { return baseObject.Pressed; }
		}


		/// <summary>
		/// 選択を取得します。
		/// </summary>
		[説明("選択を取得します")]
		public bool 選択
		{
			get { return baseObject.Selected; }
		}
		/// <summary>
		/// 項目と共に保存したい情報
		/// </summary>
		[Category("Data")]
		[説明("情報")]
		public new object 情報
		{
			get { return baseObject.Tag; }
			set { baseObject.Tag = value; }
		}
		/// <summary>
		/// 説明文を設定または取得します。
		/// </summary>
		[Category("Behavior")]
		[説明("説明")]
		public string 説明
		{
			get { return baseObject.ToolTipText; }
			set { baseObject.ToolTipText = value; }
		}
		/// <summary>
		/// 項目がクリックされると発生するイベントです。
		/// </summary>
		[説明("部品をクリックされた")]
		public event EventHandler クリックされた;
		/// <summary>
		/// Here e is the sender from WinForms. The event is re-raised with the wrapper as sender
		/// and the original EventArgs, and nothing happens when no handler is subscribed.
		/// </summary>
		private void Baseクリック(object e, EventArgs g)
		{
			クリックされた?.Invoke(this, g);
		}
		/// <summary>
		/// 項目がダブルクリックされると発生するイベントです。
		/// </summary>
		[説明("部品をダブルクリックされた")]
		public event EventHandler ダブルクリックされた;
		private void Baseダブルクリック(object e, EventArgs g)
		{
			ダブルクリックされた?.Invoke(this, g);
		}
		#endregion

		#region 内部使用
		[除外]
		public override void SetBaseObject(object baseObject)
		{
			// The base call runs first so that this.baseObject already holds the new item before
			// handlers are attached. The parameter shadows the field, so the null check tests the
			// argument. Each call adds another pair of handlers, so attaching the same item twice
			// raises each event twice.
			base.SetBaseObject(baseObject);
			if (baseObject == null) return;
			this.baseObject.Click += new EventHandler(Baseクリック);
			this.baseObject.DoubleClick += new EventHandler(Baseダブルクリック);
		}
		#endregion

		#region 静的
		/// <summary>
		/// Keys are exact runtime types, because ConvertItem looks up item.GetType(). A class
		/// derived from ToolStripMenuItem therefore finds no entry and converts to null.
		/// </summary>
		public static Dictionary<Type, Type> TypeMap = new Dictionary<Type, Type>();
		/// <summary>
		/// Fills TypeMap once, before the class is first used. Because Add throws on a duplicate
		/// key, other code that registers either of these two types again gets an
		/// ArgumentException.
		/// </summary>
		static ツール部品()
		{
			TypeMap.Add(typeof(ToolStripSeparator), typeof(区切り線部品));
			TypeMap.Add(typeof(ToolStripMenuItem), typeof(メニュー項目));
		}
		[除外]
		public static ILanderoClass ConvertItem(ToolStripItem item)
		{
			Type t = item.GetType();
			// The item must not be null, since GetType is called first. A sited item whose name
			// ends in the 17-character suffix ToolStripMenuItem has that suffix replaced by its
			// type name. For example, a separator named sepToolStripMenuItem becomes
			// sepToolStripSeparator, while a menu item keeps its name. This renaming runs before
			// the ILanderoClass check, so it applies to every sited item.
			if (item.Site != null && item.Name.EndsWith("ToolStripMenuItem")) {
				item.Site.Name = item.Name.Substring(0, item.Name.Length - 17) + t.Name;
			}
			// An item that already implements ILanderoClass is returned as is, without copying.
			if (item is ILanderoClass) return item as ILanderoClass;
			if (TypeMap.TryGetValue(t, out var dt)) {
				// The wrapper type must have a constructor that takes the raw item. It must also
				// derive from ToolStripItem and implement ILanderoClass, or the casts here and
				// below throw.
				var doc = (ToolStripItem)Activator.CreateInstance(dt, item);
				CopyItemInfo(item, doc);
				return (ILanderoClass)doc;
			}
			// A null result means the item's exact type has no entry in TypeMap.
			return null;
		}
		/// <summary>
		/// テーマを設定、取得します
		/// </summary>
		public テーマ選択肢 テーマ {
			get {
				// Reports the theme of the current global renderer by its type and color table.
				return 部品ベース.GetCurrentThemeName();
			}
			// Replaces the global ToolStripManager.Renderer, so the change reaches every strip
			// that draws with the manager renderer, not only this item. Choosing 自動 reassigns the
			// current renderer and so changes nothing.
			set {
				ToolStripManager.Renderer = GetTheme(value);
			}
		}
		[除外]
		public static テーマ選択肢 GetThemeName(ToolStripRenderer render)
		{
			// Order matters here. The current global renderer reports 自動 whatever its type, and
			// Office2007Renderer is tested before the general professional renderer. VS2010 and
			// VS2012 renderers are ToolStripProfessionalRenderer instances with a custom color
			// table, so GetThemeName(GetTheme(テーマ選択肢.VS2012)) gives Office2003. A
			// ToolStripSystemRenderer and anything else unmatched give 標準.
			if (render == ToolStripManager.Renderer) return テーマ選択肢.自動;
			if (render is brirevo.Controls.Office2007Renderer) return テーマ選択肢.Office2007;
			if (render is ToolStripProfessionalRenderer) return テーマ選択肢.Office2003;
			return テーマ選択肢.標準;
		}
		[除外]
		public static ToolStripRenderer GetTheme(テーマ選択肢 value)
		{
			// Every choice except 自動 creates a new renderer instance. Once the テーマ setter installs
			// that instance, a later GetThemeName on it reports 自動, because it is now the global
			// renderer.
			ToolStripRenderer render;
			switch (value) {
				case テーマ選択肢.自動:
					render = ToolStripManager.Renderer;
					break;
				case テーマ選択肢.標準:
					render = new ToolStripSystemRenderer();
					break;
				case テーマ選択肢.Office2003:
					render = new ToolStripProfessionalRenderer();
					break;
				case テーマ選択肢.Office2007:
					render = new brirevo.Controls.Office2007Renderer();
					break;
				case テーマ選択肢.VS2010:
					render = new ToolStripProfessionalRenderer(new brirevo.Controls.VS2010ColorTheme());
					break;
				case テーマ選択肢.VS2012:
					render = new ToolStripProfessionalRenderer(new brirevo.Controls.VS2012ColorTheme());
					break;
				// Values not listed here yield null, which the テーマ setter assigns to
				// ToolStripManager.Renderer as is.
				default:
					render = null;
					break;
			}
			return render;
		}
		/// <summary>
		/// Copies only seven properties: Name, Text, TextAlign, ToolTipText, BackColor, AutoSize
		/// and DisplayStyle. Any other setting, such as the image, stays as the wrapper's
		/// constructor left it.
		/// </summary>
		static void CopyItemInfo(ToolStripItem From, ToolStripItem To)
		{
			To.Name = From.Name;
			To.Text = From.Text;
			To.TextAlign = From.TextAlign;
			To.ToolTipText = From.ToolTipText;
			To.BackColor = From.BackColor;
			To.AutoSize = From.AutoSize;
			To.DisplayStyle = From.DisplayStyle;
		}
		#endregion
	}
}
