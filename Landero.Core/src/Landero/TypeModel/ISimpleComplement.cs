using System;
using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// 単純対格補語を表すインターフェースです。
	/// </summary>
	public interface ISimpleComplement : IComplement, ILanderoClass
	{
		/// <summary>
		/// 補語識別子を取得します。
		/// </summary>
		int	Index{get;}
		/// <summary>
		/// 補語の型を取得します。
		/// </summary>
		Type	ParameterType{get;}
		/// <summary>
		/// 補語のプロジェール型を取得します。
		/// </summary>
		PType	ParameterPType{get;}
		/// <summary>
		/// 型が合致するか調べます。
		/// </summary>
		/// <param name="argPType"></param>
		/// <returns></returns>
		MatchLevels		MatchType( PType argPType );
	}
}
