/*
 * A shared resolver that wraps any matched text in a 定数値名字句 token and answers type and phrase-kind
 * checks against that token.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// 定数を指す句。
	/// </summary>
	internal class ConstantValueTokenFactory : IPhraseResolver
	{
		internal static ConstantValueTokenFactory Instance = new ConstantValueTokenFactory();
		private ConstantValueTokenFactory() { }

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(定数値名字句));
		/// <summary>
		/// The expected kind is taken from the token type through PPhrase.GetPhraseType, so it
		/// follows the same type IsType checks.
		/// </summary>
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(定数値名字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 定数値名字句(文字列);

	}
}
