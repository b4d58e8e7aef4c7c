/*
 * Defines SpecialSentence subclasses that each wrap a Sentence and differ only in the PhraseTypes
 * value they report, letting the model tell managed create, call, get-property and set-property
 * sentences apart. It also defines SnippetStatement, a token that carries a raw source string as
 * its text.
 */
using Landero.Model.Phrase;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.Model.Statement
{
	/// <summary>
	/// 特殊文になる場合があるフレーズです。
	/// </summary>
	public class ManagedCreateStatement : SpecialSentence
	{
		/// <summary>
		/// Internal constructors, so only this assembly can wrap a Sentence in one of these types.
		/// </summary>
		internal ManagedCreateStatement(Sentence sentence)
			: base(sentence)
		{ }

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ManagedCreateStatement; }
		}
	}

	public class ManagedCallStatement : SpecialSentence
	{
		internal ManagedCallStatement(Sentence sentence)
			: base(sentence)
		{ }

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ManagedCallStatement; }
		}
	}

	public class ManagedGetPropertyStatement : SpecialSentence
	{
		internal ManagedGetPropertyStatement(Sentence sentence)
			: base(sentence)
		{ }

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ManagedGetPropertyStatement; }
		}
	}

	public class ManagedSetPropertyStatement : SpecialSentence
	{
		internal ManagedSetPropertyStatement(Sentence sentence)
			: base(sentence)
		{ }

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ManagedSetPropertyStatement; }
		}
	}

	public class SnippetStatement : Token
	{
		private string text;

		/// <summary>
		/// The source string is stored unchanged and returned as Text.
		/// </summary>
		internal SnippetStatement(string source)
		{
			this.text = source;
		}

		public override string Text
		{
			get { return text; }
		}

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.ManagedSetPropertyStatement; }
		}
	}
}
