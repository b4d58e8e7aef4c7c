/*
 * Provides a tool strip panel that hosts arbitrary controls. 作る creates a value from a type name
 * and, when that value wraps a managed Control, pastes it through 貼る. 貼る registers the control
 * with the designer container when the panel is sited, names it, adds it to Controls and shows it.
 * The 消す overloads remove by name or by reference and throw LanderoException when nothing matches,
 * while すべて消す clears Controls. TryGeyValue and 子部品一覧 read the same Controls collection.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Landero.WinControl.Strip
{
	/// <summary>
	/// ツールバーを表す部品です。
	/// バー領域に複数の部品を貼り付けることができます。
	/// </summary>
	[説明("ツールバーを表す部品です。\r\n\tバー領域に複数の部品を貼り付けることができます。")]
	[種類(DocUrl = "/wincontrol/strip/toolpanel.htm")]
	[コード出力("",false)]
	[メインスレッド]
	[ToolboxItem(false)]
	public class ツールパネル : ToolStripPanel, ILanderoClass, IObjectContainer, IObjectCollection
	{
		/// <summary>自動調整方法</summary>
		[列挙体(typeof(AutoSizeMode))]
		public enum 自動調整方法enum {
			伸縮, 拡大のみ
		}

		#region Landeroメソッド

		/// <summary>
		/// 部品を作って追加する
		/// </summary>
		/// <param name="名前">部品の名前</param>
		/// <param name="部品名">追加する部品</param>
		/// <returns></returns>
		[説明("部品を作成して、パネル上に表示します")]
		[自分へ]
		[部品生成]
		public ILanderoValue 作る( [というAttribute, 省略] PVariableName 名前, [をAttribute] PTypeName 部品名 ) {
			var landeroClass = 部品名.CreateObject<ILanderoValue>( 名前 );
			// Values that do not wrap a managed object, or wrap something other than a Control,
			// are returned without being placed on the panel.
			if ( landeroClass is IPManagedValue ) {
				var control = ( landeroClass as IPManagedValue ).ManagedObject as Control;
				if ( control != null ) {
					this.貼る( 名前, control );
				}
			}
			return landeroClass;
		}

		/// <summary>
		/// 部品を貼り付けます
		/// </summary>
		/// <param name="名前">部品の名前</param>
		/// <param name="部品">追加する部品</param>
		[説明("部品を貼り付けます")]
		[自分へ]
		public void 貼る( [としてAttribute,省略] string 名前, [をAttribute] Control 部品 ) {
			// Only a sited panel adds the control to its Site's container, using 名前 as the
			// component name when one is given.
			if ( this.Site != null ) {
				if ( 名前 == null ) {
					this.Site.Container.Add( 部品 );
				}
				else {
					this.Site.Container.Add( 部品, 名前 );
				}
			}
			// A null 名前 keeps whatever Name the control already has.
			if ( 名前 != null ) {
				部品.Name = 名前;
			}
			this.Controls.Add( 部品 );
			部品.Show();
		}

		/// <summary>
		/// 指定した名前の部品を消す
		/// </summary>
		/// <param name="名前"></param>
		[説明("パネル上から指定した部品を消します")]
		[自分から]
		public void 消す( [をAttribute] string 名前 ) {
			// Checked first so that a missing name raises a localized LanderoException instead of
			// being silently ignored.
			if ( this.Controls.ContainsKey( 名前 ) ) {
				this.Controls.RemoveByKey( 名前 );
			}
			else {
				throw new LanderoException( Host.Culture[ "コントロールにはそのコントロール名のコントロールはありません" ] );
			}
		}

		/// <summary>
		/// 部品を削除する
		/// </summary>
		/// <param name="部品"></param>
		[説明("ウィンドウ上から指定した部品を消します")]
		[自分から]
		public void 消す( [をAttribute] Control 部品 ) {
			if ( this.Controls.Contains( 部品 ) ) {
				this.Controls.Remove( 部品 );
			}
			else {
				throw new LanderoException( Host.Culture[ "パネル上には指定された部品はありません" ] );
			}
		}

		/// <summary>
		/// 項目をすべて消す
		/// </summary>
		[説明("パネルに貼り付けた画像や部品をすべて削除します")]
		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す() {
			this.Controls.Clear();
		}

		/// <summary>
		/// 自動調整
		/// </summary>
		[説明( "自動調整するかどうか" )]
		[Category( "Layout" )]
		public bool 自動調整 {
			get => this.AutoSize;
			set => this.AutoSize = value;
		}

		#endregion


		/// <summary>
		/// 指定したキーの部品を取り出す
		/// </summary>
		/// <param name="key"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value)
		{
			if ( this.Controls.ContainsKey( key ) ) {
				value = this.Controls[ key ] as ILanderoClass;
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
		[説明("この部品へ追加された部品の一覧を返します")]
		public object[] 子部品一覧 {
			get {
				// Controls are copied as they are, without the wrapping that ツールバー applies to its
				// items.
				object[] values = new object[ this.Controls.Count ];
				this.Controls.CopyTo( values, 0 );

				return values;
			}
		}

		string IObjectContainer.Name => this.Name;
	}
}
