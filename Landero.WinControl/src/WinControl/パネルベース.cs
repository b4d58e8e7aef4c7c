/*
 * Lets script code place and manage child controls in two ways: パネルベース works on a wrapped Panel
 * held in baseObject, while パネル and フレーム are themselves a Panel and a GroupBox. A part is created
 * by 作る, which builds a value from a type name and, when that value wraps a Control, hands it to
 * 貼る. 貼る registers the control with the designer container when a Site exists, names it, adds it
 * to Controls and shows it. Removing a part that is not held, by name or by control, throws a
 * LanderoException carrying an エラー文 message.
 */
using System;
using System.Windows.Forms;

namespace Landero.WinControl{
	/// <summary>
	/// パネルコンポーネントの機能0を定義します。
	/// </summary>
	[種類()]
	[System.ComponentModel.ToolboxItem(false)]
	[メインスレッド]
	public class パネルベース : ClassWarpper<Panel>
	{
		[説明("部品を作成して、パネル上に表示します")]
		[自分へ]
		public ILanderoValue 作る([というAttribute,省略]PVariableName 名前,[をAttribute]PTypeName 部品名){
			// CreateObject receives the variable name; only a result whose managed object is a
			// Control gets attached, and any other value is still returned, just not placed on the
			// panel.
			var r=部品名.CreateObject<ILanderoValue>(名前);
			if(r is IPManagedValue){
				var c=(r as IPManagedValue).ManagedObject as Control;
				if(c!=null) 貼る((string)名前,c);
			}
			return r;
		}
		[説明("部品を貼り付けます")]
		[自分へ]
		public void 貼る([としてAttribute,省略]string 名前 ,[をAttribute]Control 部品){
			// A sited panel also hands the part to its container, passing the name only when one
			// was given.
			if(this.baseObject.Site!=null){
				if(名前==null)
					this.baseObject.Site.Container.Add(部品);
				else
					this.baseObject.Site.Container.Add(部品,名前);
			}
			// A null name keeps the control's existing Name, which is the key that 消す(string) and
			// TryGeyValue look up.
			if(名前!=null) 部品.Name=名前;
			this.baseObject.Controls.Add(部品);
			部品.Show();
		}
		[説明("パネル上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]string 名前){
			// An unknown name throws rather than doing nothing, so callers learn that the part was
			// never on this panel.
			if(this.baseObject.Controls.ContainsKey(名前))
				this.baseObject.Controls.RemoveByKey(名前);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_名前_が());
		}
		[説明("ウィンドウ上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]Control 部品){
			if(this.baseObject.Controls.Contains(部品))
				this.baseObject.Controls.Remove(部品);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_オブジェクト_が());
		}
		[説明("パネルに貼り付けた画像や部品をすべて削除します")]
		[自分を][動詞("すべて消す","クリア")]
		public void すべて消す(){
			this.baseObject.Controls.Clear();	
		}
		[説明("パネルの大きさの調整方法\r\n\t\t伸縮・拡大のみ"),System.ComponentModel.Category("Layout")]
		public AutoSizeMode 自動調整方法{
			get{return this.baseObject.AutoSizeMode;}
			set{this.baseObject.AutoSizeMode=value;}
		}
		[説明("パネルに枠を表示するかどうか\r\n\t\tなし・線"),System.ComponentModel.Category("Appearance")]
		public BorderStyle 枠{
			get{return this.baseObject.BorderStyle;}
			set{this.baseObject.BorderStyle=value;}
		}
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Size 内部大きさ{
			get{return this.baseObject.AutoScrollMinSize;}
			set{this.baseObject.AutoScrollMinSize=value;}
		}
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Size スクロール領域{
			// Read-only; the width is the horizontal scroll maximum and the height is the vertical
			// one.
			get{return new System.Drawing.Size(
				this.baseObject.HorizontalScroll.Maximum,
				this.baseObject.VerticalScroll.Maximum);}
		}
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Size 内部余白{
			get{return this.baseObject.AutoScrollMargin;}
			set{this.baseObject.AutoScrollMargin=value;}
		}
		[System.ComponentModel.Category("Appearance")]
		public bool スクロールバー表示{
			get{return this.baseObject.AutoScroll;}
			set{this.baseObject.AutoScroll=value;}
		}
		[System.ComponentModel.Category("Appearance")]
		public System.Drawing.Point スクロール位置{
			get{
				// AutoScrollPosition reads as negative offsets once scrolled, so they are negated:
				// scrolled 30 pixels down reads (0,-30) and is returned as (0,30). The setter
				// passes positive values straight through.
				var p=this.baseObject.AutoScrollPosition;
				return new System.Drawing.Point(-p.X,-p.Y);
			}
			set{this.baseObject.AutoScrollPosition=new System.Drawing.Point(value.X,value.Y);}
		}
		[説明("この部品へ追加された部品の一覧を返します")]
		public object[] 子部品一覧{
			get{
				// The array is a snapshot; parts added or removed later do not change an array
				// already returned.
				var os=new object[this.baseObject.Controls.Count];
				this.baseObject.Controls.CopyTo(os,0);
				return os;
			}
		}
	}

	[コード出力("",false)]
	[説明("複数の部品をまとめることができる部品です。")]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Panel))]
	[対応型(typeof(System.Windows.Forms.Panel))]
	[種類(typeof(パネルベース), DocUrl="/wincontrol/panel.htm")]
	public class パネル : System.Windows.Forms.Panel,ILanderoClass,IObjectContainer,IObjectCollection
	{
		public パネル(){}
		EventHandler スクロールされた_;
		public event EventHandler スクロールされた
		{
			add{this.スクロールされた_+=value;}
			remove{this.スクロールされた_-=value;}
		}
		EventHandler 縦スクロールされた_;
		public event EventHandler 縦スクロールされた
		{
			add{this.縦スクロールされた_+=value;}
			remove{this.縦スクロールされた_-=value;}
		}
		EventHandler 横スクロールされた_;
		public event EventHandler 横スクロールされた
		{
			add{this.横スクロールされた_+=value;}
			remove{this.横スクロールされた_-=value;}
		}
		/// <summary>
		/// The general event fires first, then the horizontal or vertical one; any orientation
		/// other than horizontal counts as vertical. The base call comes last.
		/// </summary>
		protected override void OnScroll(ScrollEventArgs se) {
			if(this.スクロールされた_!=null) this.スクロールされた_(this,se);
			if(se.ScrollOrientation==ScrollOrientation.HorizontalScroll){
				if(this.横スクロールされた_!=null) this.横スクロールされた_(this,se);
			}else{
				if(this.縦スクロールされた_!=null) this.縦スクロールされた_(this,se);
			}
			base.OnScroll (se);
		}

		/// <summary>
		/// Returns false both when no child has the key and when that child is not an
		/// ILanderoClass.
		/// </summary>
		[除外]public bool TryGeyValue(string key, out ILanderoClass value) {
			if(this.Controls.ContainsKey(key))
				value=(this.Controls[key] as ILanderoClass);
			else value=null;
			return value!=null;
		}
		[非生成]public object[] 子部品一覧{
			get{
				var os=new object[this.Controls.Count];
				this.Controls.CopyTo(os,0);
				return os;
			}
		}
		/// <summary>
		/// Explicit interface member that reports the control's own Name.
		/// </summary>
		string IObjectContainer.Name{get{return this.Name;}}
	}

	[コード出力("",false)]
	[System.ComponentModel.ToolboxItem(false)]
	[System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.GroupBox))]
	[種類(DocUrl="/wincontrol/frame.htm")]
	[説明("複数の部品を種類別にまとめるための枠です。")]
	public class フレーム:System.Windows.Forms.GroupBox,ILanderoClass,IObjectContainer,IObjectCollection
	{
		public フレーム(){}
		[説明("部品を作成して、フレームに貼り付けます")]
		[自分へ][部品生成]
		public ILanderoValue 作る([というAttribute,省略]PVariableName 名前,[をAttribute]PTypeName 部品名){
			var r=部品名.CreateObject<ILanderoValue>(名前);
			if(r is IPManagedValue){
				var c=(r as IPManagedValue).ManagedObject as Control;
				if(c!=null) 貼る((string)名前,c);
			}
			return r;
		}
		[自分へ][動詞("貼る")]
		[部品生成]
		public object 貼る([というAttribute]PVariableName 名前,[をAttribute]PTypeName 部品名)=>作る(名前,部品名);
		[説明("部品を貼り付けます")]
		[自分へ]
		public void 貼る([としてAttribute,省略]string 名前 ,[をAttribute]Control 部品){
			// Same steps as the panel version, applied to this GroupBox directly instead of a
			// wrapped control.
			if(this.Site!=null){
				if(名前==null)
					this.Site.Container.Add(部品);
				else
					this.Site.Container.Add(部品,名前);
			}
			if(名前!=null) 部品.Name=名前;
			this.Controls.Add(部品);
			部品.Show();
		}
		[説明("フレーム上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]string 名前){
			if(this.Controls.ContainsKey(名前))
				this.Controls.RemoveByKey(名前);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_名前_が());
		}
		[説明("ウィンドウ上から指定した部品を消します")]
		[自分から]
		public void 消す([をAttribute]Control 部品){
			if(this.Controls.Contains(部品))
				this.Controls.Remove(部品);
			else
				throw new LanderoException(エラー文.部品が含まれていないエラー_オブジェクト_が());
		}
		[説明("フレーム上からすべての部品を消します")]
		[自分を][動詞("すべて消す","クリア")]
		public void すべて消す(){
			this.Controls.Clear();	
		}
		[説明("フレームの外観\r\n\t\t｛標準・ポップアップ・ボタン・フラット｝"),System.ComponentModel.Category("Appearance")]
		public FlatStyle 見た目{
			get{return this.FlatStyle;}
			set{this.FlatStyle=value;}
		}

		[除外]public bool TryGeyValue(string key, out ILanderoClass value) {
			if(this.Controls.ContainsKey(key))
				value=(this.Controls[key] as ILanderoClass);
			else value=null;
			return value!=null;
		}
		[説明("この部品へ追加された部品の一覧を返します")]
		[非生成]public object[] 子部品一覧{
			get{
				var os=new object[this.Controls.Count];
				this.Controls.CopyTo(os,0);
				return os;
			}
		}
		string IObjectContainer.Name{get{return this.Name;}}
	}
}
