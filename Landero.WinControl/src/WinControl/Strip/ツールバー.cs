/*
 * Provides a toolbar control that builds items by kind or by name, names them, applies the icon
 * and transparent colour, and adds or inserts them into Items. 作る and 挟む fetch an ICreatorService
 * from the host and pass it to one of the two 生成 overloads, which share the naming and icon steps.
 * The 消す overloads and すべて消す remove items by key, by 1-based position, by reference or all at
 * once. TryGeyValue and 子部品一覧 expose items as ILanderoClass values or as wrapped items. The
 * WndProc override changes the reply to a click that activates the window, so that the click is
 * kept.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// ツールバーを表す部品です。
	/// バー領域に複数の部品を貼り付けることができます。
	/// </summary>
	[説明("ツールバーを表す部品です。\r\n\tバー領域に複数の部品を貼り付けることができます。")]
	[種類(DocUrl = "/wincontrol/toolbar.htm")]
	[ToolboxBitmap( typeof(ToolStrip) )]
	[メインスレッド]
	[ToolboxItem(false)]
	public class ツールバー : ToolStrip, ILanderoClass, IObjectContainer, IObjectCollection
	{
		/// <summary>生成された項目に追加する時に透明色とする色</summary>
		private Color _TransparentColor;
		/// <summary>画像を自動で適切なサイズに調整するかどうか</summary>
		private bool _autoImageScaling;

		/// <summary>コンストラクタ</summary>
		public ツールバー() {
			// ManagerRenderMode draws with the renderer that ToolStripManager supplies; setting
			// テーマ later replaces it with an explicit Renderer.
			this.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
		}

		#region Landeroメソッド


		/// <summary>
		/// 部品を作って追加する
		/// </summary>
		/// <param name="名前">部品の名前</param>
		/// <param name="部品名">追加する部品</param>
		/// <param name="アイコン">部品に表示するアイコン画像</param>
		/// <returns></returns>
		[説明("ツールバーへ部品を追加します")]
		[自分へ]
		[動詞("作る", "追加")]
		public ILanderoClass 作る( [というAttribute, 省略] PVariableName 名前, [をAttribute, 省略] バー部品名列挙体 部品名, [でAttribute, 省略] Image アイコン, IreHost host ) {
			// The creator service is fetched from the host on every call, so the host must provide
			// ICreatorService; the enum overload of 生成 is chosen because 部品名 is a バー部品名列挙体.
			var creator = host.GetSerivce<ICreatorService>();
			var item = 生成( 名前, 部品名, アイコン, creator );
			// Name is assigned again here after 生成, even when 生成 already named the item through
			// its Site.
			item.Name = 名前;
			this.Items.Add( item );
			// Returns null when the created item does not implement ILanderoClass, though the item
			// stays in Items either way.
			return item as ILanderoClass;
		}

		/// <summary>
		/// 部品を作って追加する
		/// </summary>
		/// <param name="名前">部品の名前</param>
		/// <param name="部品名">追加する部品</param>
		/// <param name="アイコン">部品に表示するアイコン画像</param>
		/// <returns></returns>
		[自分へ]
		[動詞("作る", "追加")]
		public ILanderoClass 作る2( [としてAttribute] PVariableName 名前, [をAttribute, 省略] バー部品名列挙体 部品名, [でAttribute, 省略] Image アイコン, IreHost host ) {
			// Differs from 作る only in the particle attribute on 名前, so both phrasings reach the
			// same creation path.
			return 作る( 名前, 部品名, アイコン, host );
		}

		private ToolStripItem 生成( PVariableName 名前, string 部品名, Image アイコン, ICreatorService creator ) {
			ToolStripItem item;
			// A given name selects the item kind through バー部品.CreateFromName; without one, a plain
			// ボタン部品 is created through the creator.
			if ( 部品名 != null ) {
				item = バー部品.CreateFromName( 部品名, 名前, creator, this.Site );
			}
			else {
				item = creator.CreateObject<ボタン部品>( 名前 );
				item.Text = 部品名;
			}
			// A sited item, as in a designer, takes the name through its Site; otherwise the plain
			// Name property is set.
			if ( item.Site != null ) {
				item.Site.Name = 名前;
			}
			else {
				item.Name = 名前;
			}

			// The colour from 透明色 is set before the image; without an icon neither property is
			// touched.
			if ( アイコン != null ) {
				item.ImageTransparentColor = this._TransparentColor;
				item.Image = アイコン;
			}

			return item;
		}

		/// <summary>
		/// Same naming and icon steps as the string overload, but the item kind comes from the enum
		/// through バー部品.CreateFromKind.
		/// </summary>
		private ToolStripItem 生成( PVariableName 名前, バー部品名列挙体 部品名, Image アイコン, ICreatorService creator ) {
			var item = バー部品.CreateFromKind( 部品名, 名前, creator, this.Site );
			if ( item.Site != null ) {
				item.Site.Name = 名前;
			}
			else {
				item.Name = 名前;
			}

			if ( アイコン != null ) {
				item.ImageTransparentColor = this._TransparentColor;
				item.Image = アイコン;
			}

			return item;
		}

		/// <summary>
		/// 部品を指定した位置に作って挿入する
		/// </summary>
		/// <param name="番号">部品を挿入する位置</param>
		/// <param name="名前">部品の名前</param>
		/// <param name="部品名">追加する部品</param>
		/// <param name="アイコン">部品に表示するアイコン画像</param>
		/// <returns></returns>
		[説明("ツールバーへ部品を挿入します")]
		public ILanderoClass 挟む(
			[自分序数詞( "番", "へ" )] int 番号,
			[というAttribute, 省略] PVariableName 名前,
			[をAttribute] string 部品名,
			[でAttribute, 省略] Image アイコン,
			IreHost host
			) {
			var creator = host.GetSerivce<ICreatorService>();
			var item = 生成( 名前, 部品名, アイコン, creator );
			// 番号 is 1-based: 番号 = 1 inserts at index 0, before the first item; values outside 1 to
			// Items.Count + 1 make Insert throw.
			this.Items.Insert( 番号 - 1, item );
			return item as ILanderoClass;
		}

		/// <summary>
		/// 指定した名前の部品を削除する
		/// </summary>
		/// <param name="名前">部品の名前</param>
		[説明("ツールバーから指定した名前の部品を消します")]
		[自分から]
		[動詞("消す","削除")]
		public void 消す( [をAttribute] string 名前 ) {
			// RemoveByKey leaves Items unchanged when no item has this key, unlike ツールパネル.消す,
			// which throws.
			this.Items.RemoveByKey( 名前 );
		}

		/// <summary>
		/// 指定した番号の項目を消す
		/// </summary>
		/// <param name="番号"></param>
		[説明("ツールバーから指定した名前の部品を消します")]
		[動詞("消す","削除")]
		public void 消す( [自分序数詞("番","を")] int 番号 ) {
			// 1-based like 挟む: 番号 = 2 removes Items[1]; 0 or a number past the end makes RemoveAt
			// throw.
			this.Items.RemoveAt( 番号 - 1 );
		}

		/// <summary>
		/// 項目を消す
		/// </summary>
		/// <param name="項目"></param>
		[説明("ツールバーから指定した名前の部品を消します")]
		[自分から]
		[動詞("消す", "削除")]
		public void 消す( [をAttribute] ToolStripItem 項目 ) {
			this.Items.Remove( 項目 );
		}

		/// <summary>
		/// 項目をすべて消す
		/// </summary>
		[説明("ツールバーからすべての部品を削除します")]
		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す() {
			this.Items.Clear();
		}

		#endregion


		/// <summary>描画テーマ</summary>
		[Category( "Appearance" )]
		public テーマ選択肢 テーマ {
			// Both directions convert through 部品ベース, so the value read back is derived from the
			// current Renderer rather than stored.
			get => 部品ベース.GetThemeName( this.Renderer );
			set => this.Renderer = 部品ベース.GetTheme( value );
		}

		/// <summary>透明色</summary>
		[説明( "追加する画像の透明色" )]
		[Category( "Appearance" )]
		public Color 透明色 { get => this._TransparentColor; set => this._TransparentColor = value; }

		/// <summary>
		/// 画像サイズ
		/// </summary>
		public Size 画像サイズ { get => ImageScalingSize; set { ImageScalingSize = value; 画像サイズ自動調整 = false; } }

		/// <summary>
		/// 画像自動伸縮するかどうか
		/// </summary>
		public bool 画像サイズ自動調整 { get => this._autoImageScaling; set => _autoImageScaling = value; }

		/// <summary>
		/// クリックでのアクティブ化時にクリックを破棄しないようにする
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough]
		protected override void WndProc( ref Message m ) {
			// The base handler runs first, so m.Result already holds its answer before it is
			// inspected and rewritten.
			base.WndProc( ref m );
			// アクティブ化してクリックを破棄する指定(2)が返ってきたら
			// アクティブ化のみ(1)へ置き換える
			if ( m.Msg == 0x21 && m.Result == ( System.IntPtr )0x2 ) {
				m.Result = ( System.IntPtr )0x1;
			}
		}


		/// <summary>
		/// 指定したキーの部品を取り出す
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		[除外]
		public bool TryGeyValue( string key, out ILanderoClass value ) {
			// Returns false both when the key is absent and when the item exists but is not an
			// ILanderoClass.
			if ( Items.ContainsKey( key ) ) {
				value = Items[ key ] as ILanderoClass;
			}
			else {
				value = null;
			}
			return value != null;
		}



		/// <summary>
		/// すべての部品を返す
		/// </summary>
		[非生成]
		public object[] 子部品一覧 {
			get {
				// Slots are filled in order and i only advances after a non-null wrap, so a null
				// result is overwritten by the next item; for example, 3 items whose second wraps
				// to null give [first, third] after the resize to i = 2.
				var values = new ToolStripItem[ Items.Count ];
				int i = 0;
				foreach ( ToolStripItem item in Items ) {
					values[ i ] = バー部品.WrapItem( item );
					if ( values[ i ] != null ) {
						i++;
					}
				}

				if ( i < values.Length ) {
					System.Array.Resize( ref values, i );
				}

				return values;
			}
		}


		/// <summary>
		/// Explicit implementation that gives IObjectContainer users the control's own Name.
		/// </summary>
		string IObjectContainer.Name => this.Name;
	}
}
