/*
 * Wraps a WinForms tab page so that scripts can place, remove and look up child controls on it,
 * remove the page from its tab frame and select it. 作る builds a component from a type name and,
 * when the result wraps a managed Control, passes it to 貼る, which registers it with the designer
 * container if the page is sited, names it, adds it and shows it. 番号 and the parameterless 消す work
 * through 親, the parent cast to タブフレーム. Children are found by control name or by a 1-based
 * ordinal.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Landero;

namespace Landero.WinControl {

	/// <summary>
	/// タブページ
	/// </summary>
	[説明("タブの項目を表します")]
	[種類(DocUrl="/wincontrol/tabpage.htm")]
	[非表示]
	[対応型(typeof(TabPage))]
	[コード出力("", true)]
	[ToolboxItem(false)]
	public class タブページ:TabPage,ILanderoClass,IObjectContainer,IObjectCollection,IContainerItem {

		/// <summary>
		/// タブページを新規に作ります
		/// </summary>
		/// <param name="text">タブ名</param>
		public タブページ(string text):base(text) {
			this.Name = text;
			UseVisualStyleBackColor = true;
		}
		
		/// <summary>
		/// 既存のタブページを使ってタブを初期化
		/// </summary>
		/// <param name="tabPage">タブページ</param>
		public タブページ(TabPage tabPage):this(tabPage.Text) {
			// Replaces the name the chained constructor took from the text with the source page's
			// own Name.
			this.Name = tabPage.Name;
			this.Parent = tabPage.Parent;
			// Adding a control here takes it out of tabPage.Controls, so the loop walks a copy;
			// enumerating the live collection would fail once it changed.
			foreach (Control c in new System.Collections.ArrayList(tabPage.Controls)) {
				this.Controls.Add(c);
			}
		}
		
		/// <summary>
		/// 子部品を持たないタブを作成
		/// </summary>
		public タブページ() {
			UseVisualStyleBackColor = true;
		}

		/// <summary>
		/// 部品を作成して、フレーム上に表示します
		/// </summary>
		/// <exclude/>
		[説明("部品を作成して、フレーム上に表示します")]
		[自分へ]
		[部品生成]
		public ILanderoValue 作る([というAttribute][省略]PVariableName 名前,[をAttribute]PTypeName 部品名) {
			// A value that does not wrap a managed Control is returned without being placed on the
			// page.
			var value = 部品名.CreateObject<ILanderoValue>(名前);
			if (value is IPManagedValue) {
				// 貼るコマンドを実行
				var control = (value as IPManagedValue).ManagedObject as Control;
				if (control != null) {
					貼る((string)名前, control);
				}
			}
			return value;
		}

		/// <summary>
		/// 部品を貼り付けます
		/// </summary>
		/// <exclude/>
		[説明("部品を貼り付けます")]
		[自分へ]
		public void 貼る([としてAttribute][省略]string 名前,[をAttribute]Control 部品) {
			// Registers the control with the site's container only when the page is sited, and
			// uses the given name there when one is supplied.
			if (this.Site != null) {
				if (名前 == null) {
					this.Site.Container.Add(部品);
				} else {
					this.Site.Container.Add(部品,名前);
				}
			}
			// A null name leaves the control's existing Name unchanged.
			if (名前 != null) {
				部品.Name = 名前;
			}
			this.Controls.Add(部品);
			部品.Show();
		}
		
		/// <summary>
		/// フレーム上から指定した部品を消します
		/// </summary>
		[説明("フレーム上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]string 名前) {
			// Finds the child by its Name key and throws a LanderoException rather than ignoring a
			// missing name.
			if (Controls.ContainsKey(名前)) {
				Controls.RemoveByKey(名前);
			} else {
				throw new LanderoException(Messages.NamedComponentNotFound());
			}
		}
		
		/// <summary>
		/// ウィンドウ上から指定した部品を消します
		/// </summary>
		/// <exclude/>
		[説明("ウィンドウ上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]Control 部品) {
			if (Controls.Contains(部品)) {
				Controls.Remove(部品);
			} else {
				throw new LanderoException(Messages.ComponentNotFound());
			}
		}
		
		/// <summary>
		/// タブを消します
		/// </summary>
		[説明("タブを消します")]
		[自分を]
		[動詞("消す","削除")]
		public void 消す() {
			親.TabPages.Remove(this);
		}

		/// <summary>
		/// フレーム上からすべての部品を消します
		/// </summary>
		[説明("フレーム上からすべての部品を消します")]
		[自分を]
		[動詞("すべて消す","クリア")]
		public void すべて消す() {
			Controls.Clear();
		}

		/// <summary>
		/// タブページを選択します
		/// </summary>
		[説明("タブページを選択します")]
		[自分を]
		public void 選択() {
			if (Parent is TabControl) {
				(Parent as TabControl).SelectedTab = this;
			} else {
				throw new LanderoException(Messages.NotInTabControl());
			}
		}
		
		
		#region プロパティ
		
		/// <summary>
		/// ビジュアルスタイルを使って背景を描画するかどうか
		/// </summary>
		[説明("ビジュアルスタイルを使って背景を描画するかどうか")]
		[Category("Appearance")]
		public bool ビジュアルスタイル {
			get { return UseVisualStyleBackColor; }
			set { UseVisualStyleBackColor = value;}
		}
				
		/// <summary>
		/// タブの番号
		/// </summary>
		[説明("タブの番号")]
		public int 番号 {
			get {
			 	// IndexOf is 0-based, so the first tab reports 1; a page missing from the
			 	// collection gets -1 + 1 = 0.
			 	return 親.TabPages.IndexOf(this) + 1;
			}
		}
		
		/// <summary>
		/// タブにカーソルをおいた際に表示する説明
		/// </summary>
		[説明("タブにカーソルをおいた際に表示する説明")]
		public string 説明 {
			get {
				return ToolTipText;
			}
			set {
				ToolTipText = value;
			}
		}
		
		/// <summary>
		/// タブの枠の形
		/// </summary>
		[説明("タブの枠の形")]
		[Category("Appearance")]
		public BorderStyle 枠 {
			get {
				return BorderStyle;
			}
			set {
				BorderStyle = value;
			}
		}
		
		/// <summary>
		/// タブに表示するアイコン
		/// </summary>
		[説明("タブに表示するアイコン")]
		[Category("Appearance")]
		public string アイコン {
			get {
				// An empty image key is reported as null, so "no icon" always reads as null.
				if (String.IsNullOrEmpty(ImageKey)) {
					return null;
				}
				return ImageKey;
			}
			set {
				ImageKey = value;
			}
		}

		/// <summary>
		/// 項目が属するタブフレーム
		/// </summary>
		[非生成]
		[説明("項目が属するタブフレーム")]
		public タブフレーム 親 {
			get {
				return Parent as タブフレーム;
			}
		}
		#endregion
		#region イベント
		/// <summary>
		/// クリックされた時
		/// </summary>
		[説明("クリックされた時")]
		public event EventHandler クリックされた;
		
		/// <summary>
		/// ダブルクリック
		/// </summary>
		[説明("ダブルクリックされた時")]
		public event EventHandler ダブルクリックされた;
		

		/// <summary>
		/// クリックされた時の処理
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e) {
			// Subscribers of クリックされた run before base.OnClick raises the standard Click event.
			if (クリックされた != null) {
				クリックされた(this, e);
			}
			base.OnClick(e);
		}
		
		/// <summary>
		/// ダブルクリックされた時
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDoubleClick(EventArgs e) {
			if (ダブルクリックされた != null) {
				ダブルクリックされた(this, e);
			}
			base.OnDoubleClick(e);
		}
		
		#endregion
		#region 内部構造
		/// <summary>
		/// 名前で内部部品を得る
		/// </summary>
		/// <param name="key">取得したい部品の名前</param>
		/// <param name="value">フォーム上にあった部品</param>
		/// <returns>部品が見つかったかどうか</returns>
		/// <exclude/>
		[除外]
		public bool TryGeyValue(string key, out ILanderoClass value) {
			// Returns false both when no child has this key and when the child found is not an
			// ILanderoClass.
			if (Controls.ContainsKey(key)) {
				value = Controls[key] as ILanderoClass;
			} else {
				value = null;
			}
			return value != null;
		}
		
		/// <summary>
		/// 子部品一覧
		/// </summary>
		[非生成]
		[説明("この部品へ追加された部品の一覧を返します")]
		public object[] 子部品一覧 {
			get {
				var result = new object[Controls.Count];
				// Returns a snapshot, so later adds or removals do not change an array already
				// returned.
				Controls.CopyTo(result,0);
				return result;
			}
		}

		/// <summary>
		/// コレクション内の指定した位置の部品を返す
		/// </summary>
		[設定項目]
		public ILanderoClass this[番目 ordinal] {
			get {
				// Ordinals are 1-based: ordinal 1 reads Controls[0]; a child that is not an
				// ILanderoClass yields null.
				return Controls[ordinal.Index - 1] as ILanderoClass;
			}
		}
		
		/// <summary>
		/// Both explicit interface Name members forward to the control's own Name.
		/// </summary>
		string IObjectContainer.Name {
			get { return this.Name; }
		}
		
		string IContainerItem.Name {
			get { return this.Name; }
		}
		#endregion

	}

}
