/*
 * A resolver bound to one field that builds a フィールド名字句 token from the matched text and that field,
 * and answers type and phrase-kind checks.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Rules
{
	/// <summary>
	/// フィールド名を指す句。
	/// </summary>
	internal class FieldNameTokenFactory : IPhraseResolver
	{
		/// <summary>
		/// Fixed at construction and passed to every token this resolver builds.
		/// </summary>
		readonly IPField 設定項目;
		internal FieldNameTokenFactory(IPField 設定項目) => this.設定項目 = 設定項目;

		/// <summary>
		/// 指し得るかを検証する。
		/// </summary>
		public bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(フィールド名字句));
		public bool IsPhraseType(PhraseTypes 字句種別) => 字句種別 == PPhrase.GetPhraseType(typeof(フィールド名字句));
		public Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new フィールド名字句(文字列, 設定項目);

	}
}
