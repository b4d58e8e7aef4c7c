/*
 * A resolver bound to one variable that builds a 変数字句 token for it and answers whether that token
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
	/// 変数名を指す句。
	/// </summary>
	internal class VariableTokenFactory : IPhraseResolver
	{
		readonly PVariable ぶんすう;
		internal VariableTokenFactory(PVariable ぶんすう) => this.ぶんすう = ぶんすう;

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(変数字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(変数字句));
		/// <summary>
		/// The constructor takes the variable first and the text second, which is the reverse of
		/// the other token constructors here.
		/// </summary>
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 変数字句(ぶんすう, 文字列);

	}
}
