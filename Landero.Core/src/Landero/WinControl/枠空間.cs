/*
 * A script-side value type wrapping a Windows Forms Padding. Named properties read and write
 * single sides and expose horizontal, vertical and size totals. The indexers map positions 1 to 4
 * onto Left, Top, Right and Bottom. ToManagedValue converts the value to a Padding, an array or
 * text, and Compare supports only equality.
 */
#region ILanderoValues

using System;
using System.Windows.Forms;

#endregion

namespace Landero.WinControl
{
	using System.Reflection;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;
	using Landero.RuntimeModel;
	
	public struct 枠空間:ILanderoValue, IPIndexer
	{
		Padding value;
		
		public 枠空間(Padding padding)
		{
			this.value=padding;
		}
		
		/// <summary>
		/// プロデュールが扱う型を取得します。
		/// </summary>
		public PType LanderoType
		{
			// Looked up from the runtime type on every access.
			get {return PluginManager.GetLanderoType(GetType());}
		}

		/// <summary>
		/// 左の距離を表す整数値を取得または設定します。
		/// </summary>
		public int 左
		{
			set {this.value.Left=value;}
			get {return value.Left;}
		}
		
		/// <summary>
		/// 右の距離を表す整数値を取得または設定します。
		/// </summary>
		public int 右
		{
			set {this.value.Right=value;}
			get {return value.Right;}
		}
		
		/// <summary>
		/// 右と左の距離の合計を取得します。
		/// </summary>
		public int 左右
		{
			get {return value.Horizontal;}
		}
		
		/// <summary>
		/// 上の距離を表す整数値を取得または設定します。
		/// </summary>
		public int 上
		{
			set {this.value.Top=value;}
			get {return value.Top;}
		}
		
		/// <summary>
		/// 下の距離を表す整数値を取得または設定します。
		/// </summary>
		public int 下
		{
			set {this.value.Bottom=value;}
			get {return value.Bottom;}
		}
		
		/// <summary>
		/// 上と下の距離の合計を取得します。
		/// </summary>
		public int 上下
		{
			get {return value.Vertical;}
		}
		
		public System.Drawing.Size 大きさ
		{
			get {return value.Size;}
		}
		
		ILanderoValue IPIndexer.this[IPhrase[] phrase, IScope scope]
		{
			// Only the first phrase is used. The setter boxes this struct, assigns through the
			// single-phrase indexer, and copies the boxed result back. Without the copy-back, the
			// change would stay in the box.
			set {
				IPIndexer boxed=this;
				boxed[phrase[0],scope]=value;
				this=(枠空間)boxed;
			}
			get {
				return ((IPIndexer)this)[phrase[0],scope];
			}
		}
		
		ILanderoValue IPIndexer.this[IPhrase phrase, IScope scope]
		{
			set {
				var func=(Landero.RuntimeModel.Scope)scope;
				// Index 1 sets Left, 2 Top, 3 Right, 4 Bottom. For example, index 3 with value 5
				// sets Right to 5. Any other index is silently ignored.
				int pLength=func.evaluate<int>(phrase);
				int right=(int)func.chk.convertPrimitive(value, WKTypes.Int);
				switch((pLength))
				{
					case 1:
						this.value.Left=(int)right;
						break;
					case 2:
						this.value.Top=(int)right;
						break;
					case 3:
						this.value.Right=(int)right;
						break;
					case 4:
						this.value.Bottom=(int)right;
						break;
				}
			}
			get {
				
				var func=(Landero.RuntimeModel.Scope)scope;
				int pLength=func.evaluate<int>(phrase);
				// An index outside 1 to 4 yields 0.
				int right=0;
				switch((pLength))
				{
					case 1:
						right=this.value.Left;
						break;
					
					case 2:
						right=this.value.Top;
						break;
					
					case 3:
						right=this.value.Right;
						break;
					
					case 4:
						right=this.value.Bottom;
						break;
				}
				
				return func.chk.auto(right);
			}
		}
		
		public bool ToManagedValue(Type managedType, out object result)
		{
			if(managedType==typeof(System.Windows.Forms.Padding))
			{
				result=this.value;
			}
			else if(WKTypes.配列ベース.IsAssignableFrom(managedType))
			{
				// The array order is Left, Top, Right, Bottom, but the text uses Top, Right,
				// Bottom, Left. For example, left 1, top 2, right 3, bottom 4 gives {1,2,3,4} as
				// an array and "{2,3,4,1}" as text.
				result=new 配列(new int[]{value.Left,value.Top,value.Right,value.Bottom});
			}
			else if(managedType==WKTypes.String)
			{
				result=内容;
			}
			else
			{
				result=null;
				return false;
			}
			return true;
		}
		
		public bool Compare(IPPrimitiveClass value, CompareTypes compareType)
		{
			if(value is 枠空間)
			{
				枠空間 obj=(枠空間)value;
				// Only Equal and NotEqual are meaningful. Every other comparison kind, and any
				// non-枠空間 operand, returns false.
				if(compareType==CompareTypes.Equal)
				{
					return this.value.Equals(obj.value);
				}
				else if(compareType==CompareTypes.NotEqual)
				{
					return !this.value.Equals(obj.value);
				}
				return false;
			}
			else
			{
				return false;
			}
		}
		
		public string 内容
		{
			get {return "{"+this.value.Top+","+this.value.Right+","+this.value.Bottom+","+this.value.Left+"}";}
		}
		
		public PPrimitiveType PrimitiveType
		{
			get {return PPrimitiveType.Struct;}
		}
	}
}
