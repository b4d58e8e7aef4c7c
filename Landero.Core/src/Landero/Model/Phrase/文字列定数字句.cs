using System;
using System.Diagnostics;
using Landero.TypeModel;
namespace Landero.Model.Phrase
{
	/// <summary>
	/// ソース上の文字列定数を表すクラスです。
	/// </summary>
	/// <example>
	/// 「「部分ネット」」などです。
	/// </example>
	public sealed class 文字列定数字句 : Token, IConstantPhrase
	{
		/// <summary>
		/// <see cref="Token"/>で指定したトークンと同じ値を持つ、<see cref="文字列定数字句"/>を新しく初期化します。
		/// </summary>
		/// <param name="phrase">元になったトークン。</param>
		internal 文字列定数字句(Token phrase)
			: base(phrase.Range)
		{
			// The value is the token's Text taken at construction time.
			this.value = phrase.Text;
		}

		/// <summary>指定した文字列で<see cref="文字列定数字句"/>を新しく初期化します。</summary>
		/// <param name="text">文字列。</param>
		internal 文字列定数字句(string text)
			: base(CodeRange.Empty)
		{
			this.value = text;
		}

		/// <summary>指定した文字列で<see cref="文字列定数字句"/>を新しく初期化します。</summary>
		/// <param name="text">文字列。</param>
		/// <param name="range"><see cref="文字列定数字句"/>を表すコード範囲。</param>
		internal 文字列定数字句(string text, CodeRange range)
			: base(range)
		{
			this.value = text;
		}

		/// <summary>
		/// 空の文字列で<see cref="文字列定数字句"/>を新しく初期化します。</summary>
		private 文字列定数字句()
			: base(CodeRange.Empty)
		{
			// The private constructor is used only by the static Empty instance.
			this.value = string.Empty;
		}

		/// <summary> この<see cref="文字列定数字句"/>のテキスト表現を取得します。</summary>
		public override string Text
		{
			// A null value is reported as an empty string.
			get { return (this.value == null) ? string.Empty : this.value; }
		}

		/// <summary> この<see cref="文字列定数字句"/>の種類を取得します。 </summary>
		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.文字列定数字句; }
		}

		public override Landero.TypeModel.PType GetPType()
		{
			// The type is always the string type, whatever the text contains.
			return PluginManager.ConvertType(WKTypes.String);
		}

		/// <summary> 空の文字列を表すクラス変数です。</summary>
		public static 文字列定数字句 Empty = new 文字列定数字句();

		/// <summary> 型名を含めた文字列表現を取得します。</summary>
		public override string ToString()
		{
			// An example of the output is "abc(文字列定数字句)".
			return string.Format("{0}({1})", this.value, this.GetType().Name);
		}

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly string value;
	}
}
