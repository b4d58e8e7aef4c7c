/*
 * A resolver bound to one property that builds a 設定項目名字句 token from the matched text and that
 * property; its TokenKind tag names the same kind it checks in IsPhraseType.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// 設定項目名の名前を指す句。
	/// </summary>
	[TokenKind(PhraseTypes.設定項目名字句)]
	internal class PropertyNameTokenFactory : IPhraseResolver
	{
		/// <summary>
		/// Fixed at construction and passed to every token this resolver builds.
		/// </summary>
		readonly IPPropertyInfo 設定項目;
		internal PropertyNameTokenFactory(IPPropertyInfo 設定項目) => this.設定項目 = 設定項目;

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(設定項目名字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(設定項目名字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 設定項目名字句(文字列, 設定項目);

	}
}
