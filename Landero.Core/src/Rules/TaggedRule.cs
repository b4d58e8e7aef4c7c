using System;
using App.Delegates;
using Landero;
using Landero.Model;

namespace Rules
{
	/// <summary>
	///		外部の <see cref="IPhraseResolver"/> を継承して、
	///		インスタンスを保持する機能を追加したクラスを表す。
	/// </summary>
	internal class TaggedRule<TValue> : IPhraseResolver
	{
		/// <summary>
		///		継承元と、固有の値を指定して、
		///		<see cref="TaggedRule{TValue}"/> クラスのインスタンスを構築します。
		/// </summary>
		/// <param name="source">
		///		継承元のインスタンス。
		/// </param>
		/// <param name="value">
		///		固有の値。
		/// </param>
		internal TaggedRule(IPhraseResolver source, TValue value)
		{
			// The value is only kept for Value; every interface call goes to source.
			this.value = value;
			this.source = source;
		}

		/// <summary>
		///		<see cref="IPhraseResolver.FindToken(ParseContext{IPhraseResolver}, string)"/> メソッドの実体。
		/// </summary>
		Token IPhraseResolver.FindToken(ParseContext<IPhraseResolver> parser, string source)
		{ return this.source.FindToken(parser, source); }

		/// <summary>
		///		<see cref="IPhraseResolver.IsType(Type)"/> メソッドの実体。
		/// </summary>
		bool IPhraseResolver.IsType(Type destType)
		{ return source.IsType(destType); }

		/// <summary>
		///		<see cref="IPhraseResolver.IsPhraseType(PhraseTypes)"/> メソッドの実体。
		/// </summary>
		bool IPhraseResolver.IsPhraseType(PhraseTypes condition)
		{ return source.IsPhraseType(condition); }

		/// <summary>
		///		隠されている固有の値を取得します。
		/// </summary>
		internal TValue Value() => value;


		TValue value;
		IPhraseResolver source;
	}
}
