using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// プロジェールで扱うプリミティブ型を表す列挙型です。
	/// </summary>
	public enum PPrimitiveType
	{
		/// <summary>
		/// 任意の型であることを表します。
		/// </summary>
		物 ,
		/// <summary>
		/// 文字列型であることを表します。
		/// </summary>
		文字列 ,
		/// <summary>
		/// 整数型であることを表します。
		/// </summary>
		整数 ,
		/// <summary>
		/// 長整数型であることを表します。
		/// </summary>
		長整数 ,
		/// <summary>
		/// 倍浮動小数型であることを表します。
		/// </summary>
		倍浮動小数 ,
		/// <summary>
		/// 浮動小数型であることを表します。
		/// </summary>
		浮動小数 ,
		/// <summary>
		/// 固定小数型であることを表します。
		/// </summary>
		固定小数 ,
		/// <summary>
		/// 真偽型であることを表します。
		/// </summary>
		真偽値 ,
		/// <summary>
		/// 短整数型であることを表します。
		/// </summary>
		短整数 ,
		/// <summary>
		/// 数値型であることを表します。
		/// </summary>
		数値 ,
		/// <summary>
		/// 単一文字型であることを表します。
		/// </summary>
		単一文字 ,
		/// <summary>
		/// 列挙値型であることを表します。
		/// </summary>
		列挙値 ,
		/// <summary>
		/// 構造体型であることを表します。
		/// </summary>
		Struct ,
		/// <summary>バイナリデータ型であることを表します。</summary>
		BinaryData ,
		/// <summary>範囲型であることを表します。</summary>
		Range ,
		/// <summary>日時型であることを表します。</summary>
		DateTime ,
		/// <summary>時間間隔型であることを表します。</summary>
		TimeSpan ,
		/// <summary>色型であることを表します。</summary>
		Color ,
		/// <summary>表型であることを表します。</summary>
		Table ,
		/// <summary>画像型であることを表します。</summary>
		Image ,
		/// <summary>アイコン型であることを表します。</summary>
		Icon ,
		/// <summary>フォント型であることを表します。</summary>
		Font ,
		/// <summary>固定長配列型であることを表します。</summary>
		FixedArray ,
		/// <summary>内余白型であることを表します。</summary>
		内余白 ,
		/// <summary>型が分からないことを表します。</summary>
		不明 ,
		/// <summary>数値でないプリミティブ型であることを表します。</summary>
		Primitive ,

		// English names of the members above; they share the values of the Japanese ones.
		String = 文字列 ,
		Integer = 整数 ,
		INTEGER = 整数 ,
		Long = 長整数 ,
		Double = 倍浮動小数 ,
		Float = 浮動小数 ,
		Single = 浮動小数 ,
		Decimal = 固定小数 ,
		Boolean = 真偽値 ,
		Short = 短整数 ,
		Enumrator = 列挙値
	}

}
