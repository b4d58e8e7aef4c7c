/*
 * Records that pair a script phrase with an IL local, and a do-nothing phrase. PhraseBase keeps
 * the phrase and LocalPhraseBase adds the local. The subclasses add source and target types, or a
 * list of typed entries. EmptyPhrase answers every member with null, empty or zero.
 */
using System.Collections.Generic;
using System.Reflection.Emit;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace CodeGen
{
	internal abstract class PhraseBase
	{
		internal readonly IPhrase Phrase;
		internal PhraseBase(IPhrase phrase)
		{
			this.Phrase = phrase;
		}
	}

	internal abstract class LocalPhraseBase : PhraseBase
	{
		/// <summary>
		/// Public and writable, so the local can be replaced after construction.
		/// </summary>
		public LocalBuilder Builder;
		internal LocalPhraseBase(IPhrase phrase, LocalBuilder builder) : base(phrase)
		{
			this.Builder = builder;
		}
	}

	internal class TypedPhraseEntry : LocalPhraseBase
	{
		internal readonly System.Type ResultType;
		internal readonly System.Type SourceType;
		public TypedPhraseEntry(IPhrase phrase, LocalBuilder builder, System.Type sourceType, System.Type resultType) : base(phrase, builder)
		{
			base.Builder = builder;
			this.ResultType = resultType;
			this.SourceType = sourceType;
		}
	}

	internal class ListPhraseEntry : LocalPhraseBase
	{
		/// <summary>
		/// Starts empty for each instance; callers append entries one by one.
		/// </summary>
		public List<TypedPhraseEntry> Entries = new List<TypedPhraseEntry>();
		public ListPhraseEntry(IPhrase phrase, LocalBuilder builder) : base(phrase, builder)
		{
		}
	}

	internal class EmptyPhrase : IPhrase, IStatement, ICodeElement
	{
		/// <summary>
		/// The protected constructor leaves the shared Instance (or a subclass) as the only way to
		/// get one.
		/// </summary>
		protected EmptyPhrase() { }
		public string ActualText => null;
		public string DisplayText => null;
		public string Text => null;
		public CodeRange Range => CodeRange.Empty;
		public int TextLength => 0;
		/// <summary>
		/// Reports 検書句 as its phrase type, although it carries no text or range.
		/// </summary>
		public PhraseTypes PhraseType => PhraseTypes.検書句;
		public PType GetPType() => null;
		internal static EmptyPhrase Instance = new EmptyPhrase();
	}
}

namespace CodeGen.Scopes
{
	internal class ManagedLocalPhrase : LocalPhraseBase
	{
		internal IPhrase ValuePhrase;
		public ManagedLocalPhrase(IPhrase phrase, LocalBuilder builder) : base(phrase, builder)
		{
			this.Builder = builder;
			// ValuePhrase starts as the same object as the inherited Phrase; the two can later
			// diverge because ValuePhrase is writable.
			ValuePhrase = phrase;
		}
	}

	internal class TypedLocalPhrase : LocalPhraseBase
	{
		internal IPhrase SourcePhrase;
		internal System.Type TargetType;
		public TypedLocalPhrase(IPhrase phrase, LocalBuilder builder, System.Type targetType) : base(phrase, builder)
		{
			base.Builder = builder;
			this.SourcePhrase = phrase;
			TargetType = targetType;
		}
	}
}
