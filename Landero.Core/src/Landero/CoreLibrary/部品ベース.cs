/*
 * Wraps a WinForms ToolStripItem for the script runtime. Its properties read and write the wrapped
 * item directly, and the item's Click and DoubleClick are raised again with this wrapper as
 * sender. SetBaseObject must run before any property or event is used, because m_item stays null
 * until then. Static helpers use TypeMap to turn plain strip items into their script types, and
 * map theme values to the process-wide ToolStripManager renderer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Landero.RuntimeModel;
using System.Windows.Forms;
using System.Drawing;
using brirevo.Windows.Forms;
using brirevo.Controls;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 基本
	/// </summary>
	[種類(DocUrl = "html/wincontrol/strip/stripbase.htm")]
	[System.ComponentModel.ToolboxItem(false)]
	public class 部品ベース : ILanderoClass, IExtraTypeInfo
	{
		#region プロデル固有機能

		/// <summary>
		/// Set only by SetBaseObject; before that every property access throws
		/// NullReferenceException.
		/// </summary>
		private ToolStripItem m_item;

		public bool 有効
		{
			get { return m_item.Enabled; }
			set { m_item.Enabled = value; }
		}
		public bool 表示
		{
			get { return m_item.Visible; }
			set { m_item.Visible = value; }
		}
		public Size 大きさ
		{
			get { return m_item.Size; }
			set { m_item.Size = value; }
		}
		[非生成]
		public int 幅
		{
			get { return m_item.Width; }
			set { m_item.Width = value; }
		}
		[非生成]
		public int 高さ
		{
			get { return m_item.Height; }
			set { m_item.Height = value; }
		}
		public ToolStripItemAlignment 配置
		{
			get { return m_item.Alignment; }
			set { m_item.Alignment = value; }
		}
		public bool ドラッグドロップ
		{
			get { return m_item.AllowDrop; }
			set { m_item.AllowDrop = value; }
		}
		[DefaultValue(AnchorStyles.Top | AnchorStyles.Left)]
		[Category("基本")]
		public AnchorStyles 相対位置
		{
			get { return m_item.Anchor; }
			set { m_item.Anchor = value; }
		}
		public bool 自動調整
		{
			get { return m_item.AutoSize; }
			set { m_item.AutoSize = value; }
		}
		public bool 説明表示
		{
			get { return m_item.AutoToolTip; }
			set { m_item.AutoToolTip = value; }
		}

		public bool 利用可能
		{
			get { return m_item.Available; }
			set { m_item.Available = value; }
		}
		public Color 背景色
		{
			get { return m_item.BackColor; }
			set { m_item.BackColor = value; }
		}
		public Image 背景画像
		{
			get { return m_item.BackgroundImage; }
			set { m_item.BackgroundImage = value; }
		}
		public ImageLayout 背景画像配置
		{
			get { return m_item.BackgroundImageLayout; }
			set { m_item.BackgroundImageLayout = value; }
		}
		public Rectangle 位置と大きさ
		{
			get { return m_item.Bounds; }
		}
		public bool 選択可能
		{
			get { return m_item.CanSelect; }
		}
		public ToolStripItemDisplayStyle 表示位置
		{
			get { return m_item.DisplayStyle; }
			set { m_item.DisplayStyle = value; }
		}
		public DockStyle ドッキング方向
		{
			get { return m_item.Dock; }
			set { m_item.Dock = value; }
		}
		public bool ダブルクリック
		{
			get { return m_item.DoubleClickEnabled; }
			set { m_item.DoubleClickEnabled = value; }
		}
		public Color 文字色
		{
			get { return m_item.ForeColor; }
			set { m_item.ForeColor = value; }
		}
		public MergeAction 統合方法
		{
			get { return m_item.MergeAction; }
			set { m_item.MergeAction = value; }
		}
		public int 統合順
		{
			get { return m_item.MergeIndex; }
			set { m_item.MergeIndex = value; }
		}
		public string 名前
		{
			get { return m_item.Name; }
			set
			{
				// A sited item is renamed through its site rather than on the item itself.
				if (m_item.Site != null)
					m_item.Site.Name = value;
				else
					m_item.Name = value;
			}
		}
		[非生成]
		public ToolStrip 親
		{
			get { return m_item.Owner; }
			set { m_item.Owner = value; }
		}
		[非生成]
		public ToolStripItem 親項目
		{
			get { return m_item.OwnerItem; }
		}
		public bool 押された
		{
			get { return m_item.Pressed; }
		}

		public bool 選択
		{
			get { return m_item.Selected; }
		}
		public object 情報
		{
			get { return m_item.Tag; }
			set { m_item.Tag = value; }
		}
		public string 説明
		{
			get { return m_item.ToolTipText; }
			set { m_item.ToolTipText = value; }
		}

		public event EventHandler クリックされた;
		/// <summary>
		/// Raises the event again with this wrapper as sender, so script handlers get the wrapper
		/// rather than the ToolStripItem.
		/// </summary>
		private void OnClick(object sender, EventArgs e)
		{
			if (クリックされた != null)
				クリックされた(this, e);
		}
		public event EventHandler ダブルクリックされた;
		private void OnDoubleClick(object sender, EventArgs e)
		{
			if (ダブルクリックされた != null)
				ダブルクリックされた(this, e);
		}
		[除外]
		public void SetBaseObject(object baseObject)
		{
			// Null input returns early and leaves the current item and its handlers as they were.
			if (baseObject == null)
				return;
			m_item = baseObject as ToolStripItem;
			m_item.Click += new EventHandler(OnClick);
			m_item.DoubleClick += new EventHandler(OnDoubleClick);
		}

		/// <summary>
		/// Lookup uses the exact runtime type from GetType(), so a subclass of a listed type is not
		/// found unless it is added itself.
		/// </summary>
		public static Dictionary<Type, Type> TypeMap = new Dictionary<Type, Type>();
		static 部品ベース()
		{
			TypeMap.Add(typeof(ToolStripSeparator), typeof(区切り線部品));
			TypeMap.Add(typeof(ToolStripMenuItem), typeof(メニュー項目));
		}
		/// <summary>
		/// Items that already implement ILanderoClass come back unchanged. Items of a mapped type
		/// get a new instance of the script type, and an unmapped type returns null. For example, a
		/// ToolStripSeparator becomes a new 区切り線部品 built from that separator.
		/// </summary>
		public static ILanderoClass ConvertItem(ToolStripItem item)
		{
			Type m_runtimeType = item.GetType();
			if(item is ILanderoClass)
				return item as ILanderoClass;
			Type proType;
			if (TypeMap.TryGetValue(m_runtimeType, out proType))
			{
				// The mapped type needs a constructor that accepts the original item, or
				// CreateInstance throws.
				ToolStripItem newItem = Activator.CreateInstance(proType, item) as ToolStripItem;
				// Copies the settings again after construction, so the new item shows the source's
				// name, text and look.
				CopySetting(item, newItem);
				return newItem as ILanderoClass;
			}
			return null;
		}

		#endregion // プロデル固有機能

		#region テーマ

		/// <summary>
		/// Reads and replaces the global ToolStripManager renderer, not a setting of this item, and
		/// the getter never reports 自動.
		/// </summary>
		public enumテーマ テーマ
		{
			get
			{
				ToolStripRenderer render = ToolStripManager.Renderer;
				if (render is Office2007Renderer)
					return enumテーマ.Office2007;
				else if (render is ToolStripProfessionalRenderer)
					return enumテーマ.Office2003;
				else return enumテーマ.標準;
			}
			set { ToolStripManager.Renderer = GetTheme(value); }
		}

		public static enumテーマ GetThemeName(ToolStripRenderer render)
		{
			// Compared by reference: only the very instance that is the current global renderer
			// reports 自動.
			if (render == ToolStripManager.Renderer)
				return enumテーマ.自動;
			if (render is Office2007Renderer)
				return enumテーマ.Office2007;
			else if (render is ToolStripProfessionalRenderer)
				return enumテーマ.Office2003;
			else return enumテーマ.標準;
		}
		public static ToolStripRenderer GetTheme(enumテーマ value)
		{
			// 自動 returns the current global renderer, and the other three values create a new
			// renderer each call. A value outside these four returns null.
			switch (value)
			{
				case enumテーマ.自動:
					return ToolStripManager.Renderer;
				case enumテーマ.標準:
					return new ToolStripSystemRenderer();
				case enumテーマ.Office2003:
					return new ToolStripProfessionalRenderer();
				case enumテーマ.Office2007:
					return new Office2007Renderer();
			}
			return null;
		}

		/// <summary>
		/// Copies only these seven properties. Images, font, events and child items stay at the new
		/// item's defaults.
		/// </summary>
		private static void CopySetting(ToolStripItem src, ToolStripItem dest)
		{
			dest.Name = src.Name;
			dest.Text = src.Text;
			dest.TextAlign = src.TextAlign;
			dest.ToolTipText = src.ToolTipText;
			dest.BackColor = src.BackColor;
			dest.AutoSize = src.AutoSize;
			dest.DisplayStyle = src.DisplayStyle;

		}

		#endregion // テーマ
	}
}
