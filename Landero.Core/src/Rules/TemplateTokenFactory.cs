/*
 * A shared resolver that wraps any matched text in a 定型字句 token and answers whether that token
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
	/// 定型名を指す句。
	/// </summary>
	internal class TemplateTokenFactory : IPhraseResolver
	{
		/// <summary>
		/// The constructor is private, so this field holds the only instance.
		/// </summary>
		internal static TemplateTokenFactory Instance = new TemplateTokenFactory();
		private TemplateTokenFactory() { }

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(定型字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(定型字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 定型字句(文字列);

	}
}
