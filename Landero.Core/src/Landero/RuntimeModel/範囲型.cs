/*
 * Holds two integers whose text, joined by "～", forms 内容; conversion and comparison both work on
 * that text. Enumerating the value yields every integer between the two ends inclusive, in
 * ascending order whichever end is larger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Landero.RuntimeModel;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.CoreLibrary {
/// <summary>
/// 範囲型 プリミティブクラス
/// </summary>
[種類(DocUrl="/primitive/range.htm")]
public struct 範囲型 : ILanderoValue ,IPPrimitiveClass, ILanderoClass, IPComparable, IPStringConvertable, IPConvertable, IEnumerable<int> {

	private int _begin;
	private int _end;

	#region 構築
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public 範囲型(int begin , int end){
		this._begin=begin;
		this._end=end;
	}
	#endregion

	#region ★設定項目
	#region ・開始値
	/// <summary>開始値</summary>
	[設定項目("開始値")]
	public int 開始値 {
		get { return _begin; }
		// Because this is a struct, the assignment changes only the copy it is made on.
		set { _begin = value; }
	}
	#endregion
	#region ・終了値
	/// <summary>終了値</summary>
	[設定項目("終了値")]
	public int 終了値 {
		get { return _end; }
		set { _end = value; }
	}
	#endregion
	#region ・内容
	/// <summary>内容</summary>
	[設定項目("内容")]
	public string 内容 {
		get {
			return _begin.ToString() + "～" + _end.ToString();
		}
		// Assigning 内容 has no effect; the ends change only through 開始値 and 終了値.
		set {
			// 実装しない
		}
	}
	#endregion
	#endregion


	#region インターフェイス実装
	#region ILanderoValue
	/// <exception cref="InvalidCastException"></exception>
	public bool ToManagedValue(Type managedType,out object result){
		if(managedType==null){
			result = null;
		}else if(managedType == WKTypes.String){
			result = 内容;
		}else {
			// Other targets are converted from the text, so (1,3) is converted from "1～3" rather
			// than from its numbers.
			result = PConverter.ConvertTo( 内容 , managedType );
		}
		return true;
	}
	#endregion
	#region IPPrimitiveClass
	/// <summary>
	/// 比較
	/// </summary>
	/// <param name="a"></param>
	/// <param name="b"></param>
	/// <returns></returns>
	[除外]
	bool IPComparable.Compare(IPValueType a, OperatorTypes b){
		// Ranges are compared by text: two (1,3) values give equal 内容 and pass Equal. Every other
		// operator is answered as not-equal.
		if(b==OperatorTypes.Equal){
			return ( a.内容==内容 ) ;
		}else{
			return ( a.内容!=内容 ) ;
		}
	}
	#endregion
	#region IPHasPPrimitive
	/// <summary>
	/// プリミティブを返す
	/// </summary>
	[除外]
	public PPrimitiveType PrimitiveType {
		get { return PPrimitiveType.Range;}
	}
	#endregion

	#region ILanderoClass
	/// <summary>
	/// Looked up once for the type and shared by all values.
	/// </summary>
	static PType landeroType = PluginManager.GetLanderoType(typeof(範囲型));
	public PType LanderoType {
		get {
			return landeroType;
		}
	}
	#endregion

	#region IEnumerable<int>
	/// <summary>
	/// 連続番号型のインクリメント値を返す
	/// </summary>
	/// <example>
	/// for(int i in 1…3(連続型)){
	///     WriteLine(i+"回目の処理");
	/// }
	/// ⇒
	/// 1回目の処理
	/// 2回目の処理
	/// 3回目の処理
	/// </example>
	[除外]
	public IEnumerator<int> GetEnumerator(){
		List<int> lst = new List<int>();
		int begin = _begin;
		int end   = _end;
		// Reversed ends still enumerate upward: (5,2) yields 2,3,4,5, and (4,4) goes through the
		// else branch and yields only 4.
		if(end>begin){
			for(int i=begin;i<=end;i++){
				lst.Add(i);
			}
		}else{
			for(int i=end;i<=begin;i++){
				lst.Add(i);
			}
		}
		return lst.GetEnumerator();
	}
	#endregion
	#region IEnumerable
	/// <summary>
	/// IEnumerableインスタンスを返す
	/// </summary>
	/// <returns></returns>
	[除外]
	IEnumerator IEnumerable.GetEnumerator(){
		return this.GetEnumerator();
	}
	#endregion
	#endregion
}
}
