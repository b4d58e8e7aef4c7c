/*
 * A verb rule that turns any matched text into a noun-procedure name phrase carrying the rule's
 * verb.
 */
using App.Delegates;
using Landero.Model;
using Landero.TypeModel;
using Rules;

namespace Converters
{
	/// <summary>
	/// 名詞手順の名前を指す句。
	/// </summary>
	internal class NounProcedureTokenFactory : VerbRule
	{
		internal NounProcedureTokenFactory(動詞語 動詞) : base(動詞) { }

		/// <summary>
		/// The requested type is tested as the target, so a base class or interface of 名詞手順名字句 also
		/// matches.
		/// </summary>
		public override bool IsType(System.Type 型) => 型.IsAssignableFrom(typeof(名詞手順名字句));
		public override Token FindToken(ParseContext<IPhraseResolver> 解析中, string 文字列) => new 名詞手順名字句(文字列, Verb);

	}
}
