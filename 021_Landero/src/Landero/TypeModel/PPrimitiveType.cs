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
		Struct
		
	}

}
