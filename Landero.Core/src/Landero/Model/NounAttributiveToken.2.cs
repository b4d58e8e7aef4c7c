/*
 * Token whose text is always の and whose phrase type is a noun attributive. ToString appends the
 * runtime type name, for example "の(連体詞の字句)".
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
	/// <summary>
	/// 修飾語・並列助詞のトークンを表します
	/// </summary>
	public class 連体詞の字句 : Token
	{

		#region コンストラクタ (1)

		public 連体詞の字句() { }

		#endregion コンストラクタ

		#region プロパティ (1)

		public override string Text
		{
			get { return "の"; }
		}

		#endregion プロパティ

		#region IToken メンバ

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.NounAttributiveToken;
			}
		}

		#endregion

		#region Object メンバ

		public override string ToString()
		{
			return String.Format("{0}({1})", this.Text, this.GetType().Name);
		}

		#endregion
	}
}
