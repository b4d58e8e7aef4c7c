using System;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Parser;

namespace Converters
{
	/// <summary>
	///		内部概念。
	///		語句をパースするためのクラス。
	/// </summary>
	internal class KeywordRule : global::Rules.IKeywordMatcher, IPhraseResolver
	{
		#region 構築
		/// <summary>
		///		渡された語句種別にパースを行うクラスのインスタンスを作成します。
		/// </summary>
		private KeywordRule(Keywords languageType)
		{
			this.words = languageType;
		}
		#endregion
		#region 実装
		/// <summary>
		///		指定する型の字句解析ができるかを確認します。
		/// </summary>
		public bool IsType(Type destType)
		{ return destType.IsAssignableFrom(typeof(KeywordToken)); }

		/// <summary>
		///		指定する語句種別と一致するかを確認します。
		/// </summary>
		public bool Matches(Keywords condition)
		{ return this.words == condition; }

		/// <summary>
		///		指定する字の種類が含まれているかを確認します。
		/// </summary>
		public bool IsPhraseType(PhraseTypes condition)
		{ return (condition == Landero.Model.PPhrase.GetPhraseType(typeof(KeywordToken))); }

		/// <summary>
		///		指定した分解機を使用して新たな字句解析を行います。
		/// </summary>
		/// <param name="parser">
		///		分解するの字句解析のインスタンス。
		/// </param>
		/// <param name="source">
		///		分解する既定になっていた文字列。
		/// </param>
		public Token FindToken(ParseContext<IPhraseResolver> parser, string source)
		{ return new KeywordToken(source, words); }
		#endregion
		#region メソッド
		/// <summary>
		///		静的に作成
		/// </summary>
		internal static KeywordRule ForKeyword(Keywords keywords)
		{
			KeywordRule result;
			// One instance is cached per keyword, in a dictionary shared by parsers running at once.
			lock (lexices)
			if (lexices.TryGetValue(keywords, out result) == false)
			{
				result = new KeywordRule(keywords);
				lexices.Add(keywords, result);
			}
			return result;
		}
		#endregion
		#region 定数
		private static System.Collections.Generic.Dictionary<Keywords, KeywordRule> lexices = new System.Collections.Generic.Dictionary<Keywords, KeywordRule>();
		#endregion
		#region フィールド
		private Keywords words;
		#endregion
	}
}
