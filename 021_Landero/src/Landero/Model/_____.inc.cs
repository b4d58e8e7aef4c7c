using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 終わりを表す文字列リテラルを表します。
	/// </summary>
	public class 終わり字句 : StringsToken, IConstantPhrase
	{
		internal 終わり字句(int a) : base(a)
		{
		}

		public override string this[int index]
		{
			// The index selects an entry of TokenWords.EndWords and must lie within that array.
			get { return TokenWords.EndWords[index]; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.終わり字句; }
		}
	}
}
