/*
 * A resolver bound to one PTypeEnum that builds a 列挙体名字句 token from the matched text and that
 * enum, and answers type and phrase-kind checks for it.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// 独自名を指す句。
	/// </summary>
	internal class EnumNameTokenFactory : IPhraseResolver
	{
		/// <summary>
		/// Internal so that MemberNameTokenFactory can read the enum's name when it builds a
		/// display name.
		/// </summary>
		internal readonly PTypeEnum enumType;
		internal EnumNameTokenFactory(PTypeEnum 列挙型) => this.enumType = 列挙型;

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(列挙体名字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(列挙体名字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 列挙体名字句(文字列, this.enumType);

	}
}
