/*
 * Wraps WinForms status-strip items for a scripting layer: a status bar that creates, inserts,
 * removes and looks up child items by name or by 1-based position, plus label, button,
 * status-label and combo-box items that expose their WinForms properties and events under Japanese
 * names. Creation takes an ICreatorService from the host, then a shared helper builds, names and
 * decorates the item before the caller appends or inserts it into Items. The names set there are
 * the keys that removal by name and TryGeyValue later look up. Script positions are 1-based and
 * are converted to 0-based indexes before they reach the WinForms collections.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Landero;


namespace Landero.WinControl.Strip
{
	/// <summary>
	/// 現在の状況を表示するための部品です。
	/// 	バー領域に複数の部品を貼り付けることができます。
	/// </summary>
	[説明("現在の状況を表示するための部品です。\r\n\tバー領域に複数の部品を貼り付けることができます。"), 種類(DocUrl = "/wincontrol/statusbar.htm"), ToolboxBitmap(typeof(StatusStrip)), メインスレッド]
	[ToolboxItem(false)]
	public class ステータスバー : StatusStrip, ILanderoClass, IObjectContainer, IObjectCollection
	{
		#region Property...

		/// <summary>
		/// Maps between a theme choice and the strip's Renderer through 部品ベース helpers; reading
		/// returns whatever name those helpers derive from the current Renderer.
		/// </summary>
		public テーマ選択肢 テーマ
		{
			get{ return 部品ベース.GetThemeName( Renderer ) ; }
			set { Renderer = 部品ベース.GetTheme( value ) ; }
		}

		/// <summary>追加する画像の透明色</summary>
		[説明("追加する画像の透明色"), CategoryAttribute("Appearance")]
		public Color 透明色{ get{ return 画像透明色 ; } set{ 画像透明色 = value ; } }
		private Color 画像透明色 ;
		
	/// <summary>
	/// Setting an explicit scaling size also clears the auto-adjust flag, so to keep auto-adjust
	/// on, set 画像サイズ first and 画像サイズ自動調整 afterwards.
	/// </summary>
	public Size 画像サイズ
	{
		get{ return ImageScalingSize ; }
		set { ImageScalingSize = value ; 画像自動調整 = false ; }
	}
	bool 画像自動調整 ;
		
	public bool 画像サイズ自動調整
	{
		get{ return 画像自動調整 ; }
		set { 画像自動調整 = value ; }
	}

		#endregion

		/// <summary>
		/// Starts in manager render mode so the strip draws with the ToolStripManager renderer
		/// until テーマ assigns a specific Renderer.
		/// </summary>
		public ステータスバー()
		{
			RenderMode = ToolStripRenderMode.ManagerRenderMode ;
		}

		#region バー部品の管理...

		/// <summary>
		/// Appends a new item at the end of the bar; when 部品名 is omitted the helper falls back to a
		/// 状況ラベル部品, otherwise it builds the named part type.
		/// </summary>
		[説明("ステータスバーへラベルを追加します")]
		[自分へ, 動詞("作る", "追加")]
		public ILanderoClass 作る([というAttribute, 省略] PVariableName 名前, [をAttribute, 省略] PLiteral 部品名, [でAttribute, 省略] Image アイコン, IreHost host)
		{
			ICreatorService manager = host.GetSerivce<ICreatorService>() ;
			var item = 追加する_項目作成(名前, (string)部品名, アイコン, manager) ;
			Items.Add( item ) ;
			// Yields null when the created item does not implement ILanderoClass.
			return item as ILanderoClass ;
		}

		/// <summary>
		/// Same operation as 作る, reachable with the として particle for the name instead of という.
		/// </summary>
		[説明("ステータスバーへラベルを追加します")]
		[自分へ, 動詞("作る", "追加")]
		public ILanderoClass 作る2([としてAttribute] PVariableName 名前, [をAttribute, 省略] PLiteral 部品名, [でAttribute, 省略] Image アイコン, IreHost host)
		{
			return 作る(名前,部品名,アイコン,host) ;
		}

		/// <summary>
		/// Shared by 作る and 挟む: builds the item through the creator service, gives it the script
		/// variable name and an optional icon, but leaves adding it to Items to the caller.
		/// </summary>
		ToolStripItem 追加する_項目作成( PVariableName name, string S部品名, Image icon, ICreatorService manager )
		{
		//	名前を指定して作る
			ToolStripItem item ;
			
			if( S部品名 != null )
			{
				item = バー部品.CreateFromName( S部品名, name, manager, Site ) ;
			}
			else
			//	状況ラベル部品
			{
				item = manager.CreateObject<状況ラベル部品>( name ) ;
				item.Text = S部品名 ;
			}
			// A sited item is renamed through its Site so the designer's view stays consistent;
			// either way the resulting Name is the key used by 消す(string) and TryGeyValue.
			if( item.Site != null ) item.Site.Name = ( string )name ;
			else					item.Name = ( string )name ;
			// The icon is only assigned when supplied, so an image the created item already
			// carries is kept when none is given.
			if( icon != null ) item.Image = icon ;
			return item ;
		}

		/// <summary>
		/// Inserts at a 1-based position: 番号 1 puts the item first, and 番号 3 on a bar of five items
		/// places it before the current third item.
		/// </summary>
		[説明("ステータスバーへ部品を挿入します")]
		public ILanderoClass 挟む([自分序数詞("番", "へ")] int 番号, [というAttribute, 省略] PVariableName 名前, [をAttribute] string 部品名, [でAttribute, 省略] Image アイコン, IreHost host)
		{
			ICreatorService manager = host.GetSerivce<ICreatorService>() ;
			var item = 追加する_項目作成(名前, 部品名, アイコン, manager) ;
			Items.Insert(番号-1, item) ;
			return item as ILanderoClass ;
		}

		/// <summary>
		/// Removes by item Name, the key assigned when the item was created here.
		/// </summary>
		[説明("ステータスバーから指定したラベルを削除します")]
		[動詞("消す", "削除")]
		public void 消す([をAttribute] string 名前)
		{
			this.Items.RemoveByKey( 名前 ) ;
		}

		/// <summary>
		/// 1-based position, so 番号 1 removes the first item.
		/// </summary>
		[説明("ステータスバーから指定したラベルを削除します")]
		[動詞("消す", "削除")]
		public void 消す([自分序数詞("番", "を")] int 番号)
		{
			this.Items.RemoveAt( 番号-1 ) ;
		}

		[説明("ステータスバーから指定したラベルを削除します")]
		[動詞("消す", "削除")]
		public void 消す([をAttribute] ToolStripItem 項目)
		{
			this.Items.Remove( 項目 ) ;
		}
		
		[説明("ステータスバーからすべてのラベルを削除します")]
		[自分を, 動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			this.Items.Clear() ;
		}
		#endregion

		/// <summary>
		/// Items.Add overloads that take text or an image route through this, so they produce
		/// 状況ラベル部品 items, which implement ILanderoClass and can therefore be found by TryGeyValue.
		/// </summary>
		protected override ToolStripItem CreateDefaultItem(string text, Image image, EventHandler onClick)
		{
			return new 状況ラベル部品( text, image, onClick ) ;
		}

		#region IObjectContainer

		/// <summary>
		/// Looks an item up by its Name; value is set on every path, and the result is true exactly
		/// when value is non-null.
		/// </summary>
		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if( Items.ContainsKey( key ) )
			{
				// An item that is not an ILanderoClass also yields false.
				value = Items[ key ] as ILanderoClass ;
			}
			else value = null ;
			return value != null ;
		}

		/// <summary>
		/// Builds the child list from each item's WrapItem result, skipping null results.
		/// </summary>
		[非生成]
		public object[] 子部品一覧
		{
			get
			{
				ToolStripItem[] items = new ToolStripItem[ Items.Count ] ;
				int n = 0 ;
				foreach( ToolStripItem item in Items ) {
					items[ n ] = バー部品.WrapItem( item ) ;
					if( items[ n ] != null ) n++ ;
				}
				// Shrinks the array to the count actually filled: with three items of which one
				// wraps to null, n ends at 2 and the array is resized to length 2.
				if( n < items.Length ) {
					Array.Resize( ref items, n ) ;
				}
				return items ;
			}	
		}

		/// <summary>
		/// Explicit implementation that exposes the strip's own Name to IObjectContainer callers.
		/// </summary>
		string IObjectContainer.Name
		{
			get
			{
				return Name ;
			}
		}
		
		
		#endregion
	}
	
//-------------------------------------------------------------

	/// <summary>
	/// バー領域に貼り付けることができるラベル
	/// </summary>
	[説明("バー領域に貼り付けることができるラベル"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/striplabel.htm"), 対応型(typeof(ToolStripLabel)), メインスレッド]
	[ToolboxItem(false)]
	public class ラベル部品 : ToolStripLabel, IContainerItem, ILanderoClass
	{
		/// <summary>
		/// Chains to the parameterless constructor.
		/// </summary>
		public ラベル部品(ToolStripLabel item) : this()
		{}

		public ラベル部品()
		{ }

		#region Property...

		/// <summary>ラベルの見出し</summary>
		[説明("ラベルの見出し"), CategoryAttribute("Data")]
		public string 内容{ get{ return this.Text ; } set{ this.Text = value ; } }

		/// <summary>文字の表示位置
		/// 		｛下中央・左下・右下・中央・左・右・上中央・左上・右上｝</summary>
		[説明("文字の表示位置\r\n\t\t｛下中央・左下・右下・中央・左・右・上中央・左上・右上｝")]
		public System.Drawing.ContentAlignment 文字配置{ get{ return this.TextAlign ; } set{ this.TextAlign = value ; } }

		/// <summary>ラベルのフォント</summary>
		[説明("ラベルのフォント")]
		public Font フォント{ get{ return this.Font ; } set{ this.Font = value ; } }

		/// <summary>ラベルに表示するアイコン</summary>
		[説明("ラベルに表示するアイコン")]
		public Image 画像 { get{ return this.Image ; } set {this.Image = value ; } }

		/// <summary>「画像」設定項目で透明にする色</summary>
		[説明("「画像」設定項目で透明にする色")]
		public Color 透明色 { get{ return this.ImageTransparentColor ; } set{ this.ImageTransparentColor = value ; } }

		#endregion
		
		/// <summary>
		/// Explicit implementation that forwards to the item's Name.
		/// </summary>
		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}


//-------------------------------------------------------------

	/// <summary>
	/// バー領域に貼り付けることができるボタン
	/// </summary>
	[説明("バー領域に貼り付けることができるボタン"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/toolbutton.htm"), 対応型(typeof(ToolStripButton)), メインスレッド]
	[ToolboxItem(false)]
	public class ボタン部品 : ToolStripButton, IContainerItem, ILanderoClass
	{
	#region イベントの定義
	/// <summary>
	/// Custom event with its own backing delegate, raised from OnClick.
	/// </summary>
	public event EventHandler クリックされた
	{
		add { クリックされたEvent += value;}
		remove { クリックされたEvent -= value ; }
	}
	EventHandler クリックされたEvent ;
	/// <summary>
	/// Handlers of クリックされた run before base.OnClick, so they see the click before the standard Click
	/// handlers do.
	/// </summary>
	protected override void OnClick(EventArgs e)
	{
		if( クリックされたEvent != null ) クリックされたEvent(this, e) ;
		base.OnClick(e);
	}
	#endregion

	#region Property...
		public ボタン部品(ToolStripButton item)
		{ }

		/// <summary>ボタンの内容</summary>
		[説明("ボタンの内容"), CategoryAttribute("Data")]
		public string 内容{ get{ return this.Text ; } set{ this.Text = value ; } }

		/// <summary>ボタンがチェック状態かどうか</summary>
		[説明("ボタンがチェック状態かどうか")]
		public bool チェック{ get{ return this.Checked ; } set {this.Checked = value ; } }

		/// <summary>ボタンがチェック状態かどうか</summary>
		[説明("ボタンがチェック状態かどうか")]
		public bool チェック可能{ get{ return this.CheckOnClick ; } set {this.CheckOnClick = value ; } }

		/// <summary>表示するアイコン</summary>
		[説明("表示するアイコン")]
		public Image 画像 { get{ return this.Image ; } set {this.Image = value ; } }

		/// <summary>「画像」設定項目で透明にする色</summary>
		[説明("「画像」設定項目で透明にする色")]
		public Color 透明色 { get{ return this.ImageTransparentColor ; } set{ this.ImageTransparentColor = value ; } }

		/// <summary>文字と図形の配置の関係
		/// 		｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝</summary>
		[説明("文字と図形の配置の関係\r\n\t\t｛下中央・左下・右下・中央・中段左・中段右・上中央・左上・右上｝"), CategoryAttribute("Layout")]
		public System.Windows.Forms.TextImageRelation 文字画像配置
		{
			get{ return this.TextImageRelation ; }
			set{ this.TextImageRelation = value ; }
		}

		#endregion
		
		/// <summary>
		/// Turns off image scaling so the icon draws at its own size rather than being stretched to
		/// the strip's scaling size.
		/// </summary>
		public ボタン部品()
		{
			ImageScaling = ToolStripItemImageScaling.None ;
		}
		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}


//-------------------------------------------------------------

	/// <summary>
	/// ステータスバーに表示するためのラベル部品です
	/// </summary>
	[説明("ステータスバーに表示するためのラベル部品です"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/statuslabel.htm"), 対応型(typeof(ToolStripStatusLabel)), メインスレッド]
	[ToolboxItem(false)]
	public class 状況ラベル部品 : ToolStripStatusLabel, IContainerItem, ILanderoClass
	{
		/// <summary>
		/// Chains to the parameterless constructor.
		/// </summary>
		public 状況ラベル部品(ToolStripStatusLabel item) : this()
		{}

		#region Property...

		/// <summary>見出し</summary>
		[説明("見出し"), CategoryAttribute("Data")]
		public string 内容{ get{ return this.Text ; } set{ this.Text = value ; } }

		/// <summary>文字の表示位置
		/// 		｛下中央・左下・右下・中央・左・右・上中央・左上・右上｝</summary>
		[説明("文字の表示位置\r\n\t\t｛下中央・左下・右下・中央・左・右・上中央・左上・右上｝")]
		public System.Drawing.ContentAlignment 文字配置{ get{ return this.TextAlign ; } set{ this.TextAlign = value ; } }

		/// <summary>引き延ばすかどうか</summary>
		[説明("引き延ばすかどうか")]
		public bool 引き伸ばし	{ get{ return this.Spring ; } set{ this.Spring = value ; } }

		/// <summary>配置</summary>
		[説明("配置")]
		public System.Windows.Forms.ToolStripItemAlignment 配置	{ get{ return this.Alignment ; } set{ this.Alignment = value ; } }

		/// <summary>境界線</summary>
		[説明("境界線")]
		public System.Windows.Forms.ToolStripStatusLabelBorderSides 境界線	{ get{ return this.BorderSides ; } set{ this.BorderSides = value ; } }

		/// <summary>枠</summary>
		[説明("枠")]
		public System.Windows.Forms.Border3DStyle 枠	{ get{ return this.BorderStyle ; } set{ this.BorderStyle = value ; } }

		/// <summary>表示する画像</summary>
		[説明("表示する画像")]
		public Image 画像 { get{ return this.Image ; } set {this.Image = value ; } }

		/// <summary>「画像」設定項目で透明色にする色</summary>
		[説明("「画像」設定項目で透明色にする色")]
		public Color 透明色 { get{ return this.ImageTransparentColor ; } set{ this.ImageTransparentColor = value ; } }

		#endregion

		public 状況ラベル部品()
		{ }
		/// <summary>
		/// Used by the status bar's CreateDefaultItem, passing text, image and click handler
		/// straight to the base label.
		/// </summary>
		public 状況ラベル部品( string text, Image image, EventHandler onClick ) : base( text, image, onClick )
		{ }
		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}


//-------------------------------------------------------------

	/// <summary>
	/// バー領域に貼り付けることができる選択リストの部品です。
	/// </summary>
	[説明("バー領域に貼り付けることができる選択リストの部品です。"), 種類(typeof(部品ベース), DocUrl = "/wincontrol/strip/stripcombo.htm"), 対応型(typeof(ToolStripComboBox)), メインスレッド]
	[ToolboxItem(false)]
	public class 選択リスト部品 : ToolStripComboBox, IContainerItem, ILanderoClass
	{
		#region イベントの定義
		/// <summary>
		/// Raised from OnKeyPress, not from mouse movement; the WinForms key arguments are wrapped
		/// in LanderoKeyPressEventArgs before the base handling runs.
		/// </summary>
		[説明("部品の上にマウスを移動した")]
		public event LanderoEventHandler 入力された
		{
			add { 入力されたEvent = (LanderoEventHandler)System.Delegate.Combine( 入力されたEvent, value ) ; }
			remove { 入力されたEvent = (LanderoEventHandler)System.Delegate.Remove( 入力されたEvent, value ) ; }
		}
		LanderoEventHandler 入力されたEvent ;

		protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
		{ if( 入力されたEvent != null ) 入力されたEvent( this, new LanderoKeyPressEventArgs( e ) ) ; base.OnKeyPress (e);  }
		#endregion

		#region Property...
		public 選択リスト部品(ToolStripComboBox item) : this()
		{}

		/// <summary>
		/// AutoSize is off so the combo keeps the width it is given instead of resizing to its
		/// content.
		/// </summary>
		public 選択リスト部品()
		{
			AutoSize = false ;
		}

		/// <summary>見出し</summary>
		[説明("選択リストで選択されている内容"), CategoryAttribute("Data")]
		public string 内容{ get{ return this.Text ; } set{ this.Text = value ; } }

		/// <summary>テキストボックスへ選択肢以外の文字を入力することができるかどうか</summary>
		[説明("テキストボックスへ選択肢以外の文字を入力することができるかどうか")]
		public bool 入力可能{ get{ return this.DropDownStyle == ComboBoxStyle.DropDown ; } set{ this.DropDownStyle = value ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList ; } }
		
		/// <summary>見出し</summary>
		[説明("選択リストで選択されている内容"), 非生成]
		public object 選択項目{ get{ return this.SelectedItem ; } set{ this.SelectedItem = value ; } }

		/// <summary>文字の字体</summary>
		[説明("文字の字体")]
		public System.Drawing.Font フォント{ get{ return this.Font ; } set{ this.Font = value ; } }

		/// <summary>最大表示項目数</summary>
		[説明("最大表示項目数")]
		public int 最大表示項目数{ get{ return this.MaxDropDownItems ; } set{ this.MaxDropDownItems = value ; } }

		[説明("◎")]
		[設定項目("選択窓幅", "ドロップダウン幅")]
		public int 選択窓幅{ get{ return this.DropDownWidth ; } set{ this.DropDownWidth = value ; } }

		[説明("◎")]
		[設定項目("選択窓高さ", "ドロップダウン高さ")]
		public int 選択窓高さ{ get{ return this.DropDownHeight ; } set{ this.DropDownHeight = value ; } }

		[説明("◎")]
		[設定項目("選択窓表示", "ドロップダウン中")]
		public bool 選択窓表示{ get{ return this.DroppedDown ; } set{ this.DroppedDown = value ; } }

		[説明("◎")]
		public bool 自動調整{ get{ return this.IntegralHeight ; } set{ this.IntegralHeight = value ; } }

		[説明("◎")]
		[設定項目("並べ替え", "並び替え")]
		public bool 並べ替え{ get{ return this.Sorted ; } set{ this.Sorted = value ; } }

		/// <summary>最大文字数</summary>
		[説明("最大文字数")]
		public int 最大文字数{ get{ return this.MaxLength ; } set{ this.MaxLength = value ; } }

		/// <summary>選択番号</summary>
		[説明("選択番号")]
		public int 選択番号{ get{ return this.SelectedIndex + 1 ; } set{ this.SelectedIndex = value - 1 ; } }

		/// <summary>選択内容</summary>
		[説明("選択内容")]
		public string 選択内容{ get{ return this.SelectedText ; } set{ this.SelectedText = value ; } }

		/// <summary>選択文字数</summary>
		[説明("選択文字数")]
		public int 選択文字数{ get{ return this.SelectionLength ; } set{ this.SelectionLength = value ; } }

		/// <summary>選択開始位置</summary>
		[説明("選択開始位置")]
		public int 選択開始位置{ get{ return this.SelectionStart ; } set{ this.SelectionStart = value ; } }

		/// <summary>選択肢の一覧</summary>
		[説明("選択肢として表示する項目の一覧")]
		public string[] 一覧
		{
			// Enumerates Items as strings, so this getter expects the list to hold only strings,
			// as the add and insert methods here provide.
			get {
				string[] items = new string[ Items.Count ] ;
				int n = 0 ;
				foreach( string pp in Items ) {
					items[ n++ ] = pp ;
				}
				return items ;
			}
			// Replaces the whole list: existing choices are cleared before the new array is added.
			set {
				Items.Clear() ;
				Items.AddRange( value ) ;
			}
		}
		#endregion

		[説明("内容を一番最後へ追加します")]
		[自分へ, 動詞("加える", "追加")]
		public void 加える([をAttribute] string 内容)
		{
			Items.Add( 内容 ) ;
		}

		[説明("内容を一番最後へ追加します")]
		[自分へ, 動詞("加える", "追加")]
		public void 加える([をAttribute] string[] 内容)
		{
			Items.AddRange( 内容 ) ;
		}

		[説明("内容を一番最後へ追加します")]
		[自分へ]
		public void 一括追加([をAttribute] string[] 内容)
		{
			Items.AddRange( 内容 ) ;
		}

		/// <summary>
		/// 1-based position: 番号 1 inserts at the front.
		/// </summary>
		[説明("内容を指定した位置へ挿入します")]
		public void 挟む([自分序数詞("番", "へ")] int 番号, [をAttribute] string 内容)
		{
			Items.Insert( 番号-1, 内容 ) ;
		}

		[説明("内容を指定した位置へ挿入します")]
		public void 挟む([自分序数詞("番", "へ")] int 番号, [をAttribute] string[] 内容)
		{
			// Each element goes one slot further on, keeping the array's order: 番号 2 with
			// ["a","b"] puts "a" at index 1 and "b" at index 2, both after the original first
			// item.
			for( int n = 0 ; n < 内容.Length ; n++ )
			{
				Items.Insert( 番号+n-1, 内容[n] ) ;
			}
		}

		[説明("指定した項目を消します")]
		[自分から, 動詞("消す")]
		public void 消す([をAttribute] string 項目)
		{
			Items.Remove( 項目 ) ;
		}

		/// <summary>
		/// 1-based position, so 番号 1 removes the first choice.
		/// </summary>
		[説明("指定した項目を消します")]
		[動詞("消す")]
		public void 消す([自分序数詞("番", "を")] int 番号)
		{
			Items.RemoveAt( 番号-1 ) ;
		}

		[説明("リストからすべての項目を削除します")]
		[自分を, 動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			Items.Clear() ;
		}

		/// <summary>
		/// Suspends drawing while many items are added; each call should be matched by 更新終了.
		/// </summary>
		[説明("描画を抑制します")]
		public void 更新開始()
		{
			BeginUpdate() ;
		}
	
		[説明("描画の抑制を解除します")]
		public void 更新終了()
		{
			EndUpdate() ;
		}

		#region イベントの定義

		[説明("項目が変更された時")]
		public event System.EventHandler 変更された
		{
			add { 変更されたEvent += value ; } 
			remove { 変更されたEvent -= value ; } 
		}
		private event System.EventHandler 変更されたEvent ;

		/// <summary>
		/// The base handling runs first, so the standard SelectedIndexChanged handlers fire before
		/// 変更された.
		/// </summary>
		protected override void OnSelectedIndexChanged(System.EventArgs e)
		{
			base.OnSelectedIndexChanged (e);
			if( 変更されたEvent != null ) 変更されたEvent(this, e) ;
		}

		[説明("項目が選択された時")]
		public event System.EventHandler 選択された
		{
			add { 選択されたEvent += value ; } 
			remove { 選択されたEvent -= value ; } 
		}
		private event System.EventHandler 選択されたEvent ;

		/// <summary>
		/// Fires only for selections the user commits, after the standard SelectionChangeCommitted
		/// handlers.
		/// </summary>
		protected override void OnSelectionChangeCommitted(System.EventArgs e)
		{
			base.OnSelectionChangeCommitted(e);
			if( 選択されたEvent != null ) 選択されたEvent(this, e) ;
		}

		public event System.EventHandler ドロップダウンが開かれた
		{
			add { ドロップダウンが開かれたEvent += value ; } 
			remove { ドロップダウンが開かれたEvent -= value ; } 
		}
		private event System.EventHandler ドロップダウンが開かれたEvent ;

		/// <summary>
		/// Raised after the base handling when the drop-down list opens.
		/// </summary>
		protected override void OnDropDown(System.EventArgs e)
		{
			base.OnDropDown(e);
			if( ドロップダウンが開かれたEvent != null ) ドロップダウンが開かれたEvent(this, e) ;
		}

		public event System.EventHandler ドロップダウンが閉じられた
		{
			add { ドロップダウンが閉じられたEvent += value ; } 
			remove { ドロップダウンが閉じられたEvent -= value ; } 
		}
		private event System.EventHandler ドロップダウンが閉じられたEvent ;

		/// <summary>
		/// Raised after the base handling when the drop-down list closes.
		/// </summary>
		protected override void OnDropDownClosed(System.EventArgs e)
		{
			base.OnDropDownClosed(e);
			if( ドロップダウンが閉じられたEvent != null ) ドロップダウンが閉じられたEvent(this, e) ;
		}
		#endregion

		/// <summary>
		/// Explicit implementation that forwards to the item's Name.
		/// </summary>
		string IContainerItem.Name {
			get {
				return Name ;
			}
		}
	}

}
