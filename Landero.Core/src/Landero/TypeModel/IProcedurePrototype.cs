using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.TypeModel
{
	/// <summary>
	/// 手順呼び出しの原型（動詞と、与えられた補語の並び）を表します。手順定義はこれと照らし合わせて選ばれます。
	/// </summary>
	public interface IProcedurePrototype
	{
		/// <summary>呼び出しの動詞を取得します。</summary>
		動詞語 PVerb { get; }

		/// <summary>明示された受け手の種類を取得します。なければ null です。</summary>
		PType ReceiverType { get; }

		/// <summary>呼び出しが書かれている種類を取得します。</summary>
		PType ScopeType { get; }

		/// <summary>与えられた補語の数を取得します。</summary>
		int ComplementCount { get; }

		/// <summary>与えられた形式補語の数を取得します。</summary>
		int FormalComplementCount { get; }

		/// <summary>戻り値が使われるかどうかを取得します。</summary>
		bool UseReturnValue { get; }

		/// <summary>この呼び出しを含む文を取得します。</summary>
		Sentence BaseSentence { get; }

		/// <summary>指定した補語に当たる句が与えられているかどうかを判定します。</summary>
		bool Contains(IComplement complement);

		/// <summary>指定した補語に与えられた句の種類を取得します。</summary>
		PType GetParameterType(IComplement complement);

		/// <summary>指定した受け手の補語に与えられた句の種類を取得します。</summary>
		PType GetReceiverType(ISelfComplement complement);

		/// <summary>指定した補語に与えられた句を取得します。</summary>
		bool TryGetPhrase(IComplement complement, out Landero.Model.IPhrase phrase);
	}
}
