/*
 * Holds a set number of ILanderoValue slots in an array sized once at construction and never
 * grown, exposing them 1-based through the indexer. Values assigned through the indexer are cloned
 * when they implement ICloneable, so a slot does not share a cloneable value with the code that
 * assigned it. ToManagedValue turns the array into CLR forms: the array itself, its text, a
 * converter's output, a typed array or a List<object>. When those give null it falls back to an
 * element-wise array whose element type comes from landeroType. Compare and GetInspectData walk
 * the slots in order, and recursive_count guards inspection against re-entry.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.RuntimeModel;

namespace Landero.RuntimeModel {
/// <summary>
/// 固定長配列
/// </summary>
public class 固定長配列 : 配列ベース {

	private ILanderoValue[] _value;
	/// <summary>
	/// Counts inspections in progress on this instance; GetInspectData returns placeholder text
	/// when it is entered while the count is 1.
	/// </summary>
	private int recursive_count = 0;

	#region 構築
	/// <summary>
	/// new固定長配列(0~999)
	/// </summary>
	public 固定長配列(int length){
		// Every slot starts null until it is assigned through the indexer.
		_value = new ILanderoValue[length];
	}
	/// <summary>
	/// new固定長配列["","","","",""]
	/// </summary>
	public 固定長配列(ILanderoValue[] arrayData){
		// The given array becomes the backing store itself, so later writes through either
		// reference are seen by both.
		_value = arrayData;
	}
	#endregion

	#region インターフェイス実装
	#region IOrdinalObject
	/// <summary>
	/// インデクサ
	/// </summary>
	[除外]
	public override ILanderoValue this[int index]{
		get {
			// Indexes are 1-based: this[3] on a length-5 array reads _value[2], this[6] returns
			// null instead of throwing, and 0 or less throws.
			if(index<1)
				throw new LanderoException( PErrors.RequirePositiveNumber );
			if(_value.Length<index) return null;

			index--;
			return _value[index];
		}
		set {
			index--;
			if(value is ICloneable) value = (ILanderoValue)((ICloneable)value).Clone();
			// Writes need 1 ≤ index ≤ length; unlike the getter, this[6] on a length-5 array
			// throws.
			if(index<0)
				throw new LanderoException( PErrors.RequirePositiveNumber );
			if(index<_value.Length){
				_value[index] = value;
			}else{
				throw new LanderoException( PErrors.RequirePositiveNumber );
			}
		}
	}
	#endregion

	#region ILanderoValue
	/// <summary>
	/// 配列クローン
	/// </summary>
	/// <returns></returns>
	public override object Clone(){
		// Array.Clone copies only the slot array, so both arrays hold the same element references.
		固定長配列 c = new 固定長配列(_value.Clone() as ILanderoValue[]);
		return c;
	}
	#endregion

	#region IEnumerable<ILanderoValue>
	/// <summary>
	/// IEnumerable<ILanderoValue>インスタンスを返す
	/// </summary>
	/// <returns></returns>
	[除外]
	public override IEnumerator<ILanderoValue> GetEnumerator(){
		// Enumerates a snapshot list, so assigning slots during enumeration does not disturb it.
		List<ILanderoValue> lst = new List<ILanderoValue>();
		lst.AddRange(_value);
		return lst.GetEnumerator();
	}
	#endregion

	#region ILanderoValue
	/// <exception cref="InvalidCastException"></exception>
	public override bool ToManagedValue(Type managedType, out object result){
		// Targets of ILanderoValue type get the array itself; String gets 内容.
		if(WKTypes.ILanderoValue.IsAssignableFrom(managedType)){
			result = this;
		}else if(managedType == WKTypes.String){
			result = 内容;
		}else if(managedType!=null){
			IPStringConverter cv;
			if( PConverter.CanConvert(this.GetType(),managedType,out cv) ){
				result = cv.FromLanderoValue(this,managedType);
			}else if(managedType.IsArray){ //配列化の用途
				Type elmType = managedType.GetElementType();
				Array array = System.Array.CreateInstance(elmType,_value.Length);
				for(int i=0;i<array.Length;i++){
					array.SetValue( PConverter.ConvertTo(elmType , _value[i] ) , i );
				}
				result = array;
			}else if(managedType==WKTypes.Object){
				// Object gets null here, which the fallback below turns into an element-wise
				// array.
				result = null;
			}else if(managedType.IsAssignableFrom(WKTypes.ILanderoValue)){
				result = this;
			}else if(managedType.IsAssignableFrom(typeof(List<object>))){
				List<object> lst = new List<object>();
				// Non-null slots are converted toward Object, and null slots stay null so
				// positions are kept.
				foreach(ILanderoValue val in _value){
					if(val!=null)	lst.Add( PConverter.ToManagedValue( val , WKTypes.Object ) );
					else lst.Add(null);
				}
				result = lst;
			}else{
				PType retType = PluginManager.ConvertType( managedType );
				if(retType==null){
					throw new LanderoException( "配列を" + managedType.Name +"へ変換できませんでした。");
				}else{
					throw new LanderoException( "配列を" + retType.Name +"へ変換できませんでした。");
				}
			}
		}else{
			result = null;
		}

		// Reached when managedType is null or Object, or when a converter returned null. For the
		// generic array type, each non-null slot is converted with no target type into an
		// object[]. Otherwise the element type of the PTypeArray in landeroType picks the CLR
		// element type, and null slots keep that type's default value.
		if(result==null){
			if(landeroType==配列ベース.GenericArrayType){
				object[] src = new object[_value.Length];
				for(int i=0;i<src.Length;i++){
					ILanderoValue val = _value[i];
					if(val!=null){
						object value = PConverter.ToManagedValue( val , null );
						src[i] = value;
					}
				}

				result = src;
			}else{
				PTypeArray pt = landeroType as PTypeArray;
				Type elemType = PTypeManaged.ConvertClrType(pt.ElementType);
				Array src = System.Array.CreateInstance(elemType,_value.Length);
				for(int i=0;i<src.Length;i++){
					ILanderoValue val = _value[i];
					if(val!=null){
						object v = PConverter.ToManagedValue( val , elemType );
						src.SetValue( v , i );
					}
				}
				result = src;
			}
		}
		return true;
	}
	#endregion

	#region IPPrimitiveClass
	/// <summary>
	/// プリミティブ比較
	/// </summary>
	/// <param name="value"></param>
	/// <param name="compareType"></param>
	/// <returns></returns>
	[除外]
	public override bool Compare(IPPrimitiveClass value , CompareTypes compareType){
		配列ベース varray = value as 配列ベース;
		if(varray==null)return false;

		// Arrays of different lengths never compare equal, whatever compareType is.
		if(this._value.Length!=varray.個数)return false;

		int i=0;
		bool equal = true;

		// Slots are paired by position. Primitive pairs use their own Compare with compareType,
		// and all other pairs must be the same reference.
		foreach(ILanderoValue v in varray){
			// When only _value[i] is primitive, primitive is null here and the slots are treated
			// as unequal.
			if(v is IPPrimitiveClass || _value[i] is IPPrimitiveClass){
				IPPrimitiveClass primitive = v as IPPrimitiveClass;
				if( primitive==null || ! ((IPComparable)primitive).Compare( ( _value[i] as IPPrimitiveClass) , compareType) ){
					equal = false;
					break;
				}
			}else if(v!=_value[i]){
				equal = false;
				break;
			}
			i++;
		}
		return equal;
	}
	#endregion

	#region IInspectable
	[除外]
	public override IInspectData GetInspectData() {
		if(recursive_count==1){
			return new StringInspectData("[循環するため省略]("+landeroType.Name+")");
		}
		recursive_count++;
		List<IInspectData> lst = new List<IInspectData>();
		// Each slot is listed with its 1-based position as a prefix such as "(1)". Inspectable
		// values are wrapped under their type name instead of being turned into text.
		for(int i = 0;i<_value.Length;i++) {
			ILanderoValue obj1 = _value[i];
			string s = "("+(i+1)+")";
			if(obj1 is 文字列 || obj1 is 文変数){
				lst.Add(new StringInspectData(s + PConverter.ToString(obj1)));
			}else if(obj1 is IInspectable){
				IInspectable obj1_inspect = obj1 as IInspectable;
				lst.Add(new VirtualInspectData(s + obj1.LanderoType.Name,obj1_inspect));
			}else{
				lst.Add(new StringInspectData(s + PConverter.ToString(obj1)));
			}
		}
		// Decremented after the loop, so the next inspection starts from the count it had before.
		recursive_count--;
		return new ListInspectData("固定配列",lst);
	}
	#endregion
	#endregion

	#region ・個数
	/// <summary>個数</summary>
	public override int 個数 {
		get {
			return _value.Length;
		}
	}
	#endregion

	/// <summary>
	/// プリミティブタイプを返す
	/// </summary>
	[除外]
	public override PPrimitiveType PrimitiveType {get{
		return PPrimitiveType.FixedArray;
	}}
}
}
