namespace Internals
{
	using System.Runtime.CompilerServices;

	/// <summary>
	/// One unit of a score read by Tokenizer. The tokenizer sets the span after the token is read;
	/// until then it is SourceSpan.Unknown.
	/// </summary>
	internal abstract class Token
	{
		private SourceSpan span = SourceSpan.Unknown;

		[SpecialName]
		public abstract string Text();

		[SpecialName]
		public SourceSpan Span()
		{
			return span;
		}

		internal void SetSpan(SourceSpan span)
		{
			this.span = span;
		}
	}
}
