/*
 * Stores a plus or minus sign token and the phrase it applies to. Text, length and position are
 * recomputed from those two parts through PPhrase on every read. The type is the inner phrase's
 * type, so the sign does not change it.
 */
using Landero.TypeModel;
using Landero.Parser;

using Brirevo.Text;

namespace Landero.Model.Phrase
{
	/// <summary>
	/// 「-5とは」のような、単項演算子付き名前を格納するクラスです。
	/// </summary>
	public class UnaryPhrase : IPhrase
	{
		/// <summary>
		/// 符号を表らわすフレーズを取得します。
		/// </summary>
		public readonly PlusMinusOperatorToken Prefix;
		/// <summary>
		/// 名前部分を取得します。
		/// </summary>
		public readonly IPhrase Phrase;

		internal UnaryPhrase(PlusMinusOperatorToken prefix, IPhrase phrase)
		{
			this.Prefix = prefix;
			this.Phrase = phrase;
		}

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}

		/// <summary>
		/// ActualText is virtual while DisplayText and Text are not. All three return the combined
		/// sign and phrase text.
		/// </summary>
		public virtual string ActualText
		{
			get { return Text; }
		}

		public string DisplayText
		{
			get { return Text; }
		}

		public string Text
		{
			get { return PPhrase.GetText(new IPhrase[] { Prefix, Phrase }); }
		}

		public int TextLength
		{
			get { return PPhrase.GetTextLength(new IPhrase[] { Prefix, Phrase }); }
		}

		public CodePosition Position
		{
			get { return PPhrase.GetPosition(new IPhrase[] { Prefix, Phrase }); }
		}

		public PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.UnaryPhrase;
			}
		}

		public Landero.TypeModel.PType GetPType()
		{
			return Phrase.GetPType();
		}
	}
}
