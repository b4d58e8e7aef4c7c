/*
 * Contract for a type-naming phrase, which exposes its type as a PType through LanderoType.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 種類を表す句のインターフェイスです。
	/// </summary>
	public interface IPTypePhrase : IToken, IPhrase, IStatement, ICodeElement, IPendingType
	{
		PType LanderoType { get; }
	}
}
