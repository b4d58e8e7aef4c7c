/*
 * A procedure parameter that is both a phrase and a complement, exposing its component phrases.
 */
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>手順に渡す引数を表わします。</summary>
	public interface IProcedureParameter : IPhrase, IComplement
	{
		IPhrase[] Phrases { get; }
	}
}
