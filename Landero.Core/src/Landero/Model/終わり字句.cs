using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 終わりを表す文字列リテラルを表します。
	/// </summary>
	public class 終わり字句 : Landero.Parser.StringsToken, IConstantPhrase
	{
		internal 終わり字句(int a) : base(a)
		{
		}

		public override string this[int index]
		{
			// The index selects an entry of Words.終わり予約語 and must lie within that array.
			get { return Words.終わり予約語[index]; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.終わり字句; }
		}
	}
}
