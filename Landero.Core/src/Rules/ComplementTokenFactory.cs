/*
 * A shared resolver that wraps any matched text in a 形式補語字句 token and answers whether that token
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
	/// 形式補語名字句。
	/// </summary>
	internal class ComplementTokenFactory : IPhraseResolver
	{
		public static readonly ComplementTokenFactory Instance = new ComplementTokenFactory();
		/// <summary>
		/// The constructor is protected, so outside a derived class only the static Instance
		/// exists.
		/// </summary>
		protected ComplementTokenFactory() { }

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(形式補語字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(形式補語字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 形式補語字句(文字列);

	}
}
