/*
 * A shared resolver that turns matched text into an イベント手順名字句 token and answers whether that token
 * type or its phrase kind is wanted.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// イベント手順名を指す句。
	/// </summary>
	internal class EventProcedureNameTokenFactory : IPhraseResolver
	{
		internal static EventProcedureNameTokenFactory Instance = new EventProcedureNameTokenFactory();
		private EventProcedureNameTokenFactory() { }

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(イベント手順名字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(イベント手順名字句));
		/// <summary>
		/// This resolver keeps no state, so the token's second argument is null and the text is the
		/// only input.
		/// </summary>
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new イベント手順名字句(文字列, null);

	}
}
