/*
 * A resolver bound to one PType that builds a 種類字句 token from the matched text and that type, and
 * answers type and phrase-kind checks.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// 種類名を指す句。
	/// </summary>
	internal class TypeKindTokenFactory : IPhraseResolver
	{
		readonly PType 項目型;
		public TypeKindTokenFactory(PType 項目型)
		{
			this.項目型 = 項目型;
		}
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(種類字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(種類字句));

		/// <summary>
		/// Every token gets the same PType that was given to the constructor.
		/// </summary>
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 種類字句(文字列, 項目型);

	}
}
