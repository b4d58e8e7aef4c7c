/*
 * Base class for tokens: each keeps a start position and optionally an explicit range, and
 * subclasses supply the text and phrase kind. Setting Position discards any explicit range, and
 * setting Range moves Position to its start, so the two stay consistent.
 */
using System.Diagnostics;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model
{
	public abstract class Token : IToken, IPhrase, IStatement, ICodeElement
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CodePosition code;
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CodeRange range;
		#region コンストラクタ
		public Token() { code = CodePosition.Empty; }
		public Token( CodePosition position ) { code = position; }
		public Token( CodeRange range ) { this.range = range; code = range.Start; }
		#endregion
		#region プロパティ
		public abstract string Text { get; }
		public virtual string ActualText { get { return Text; } }
		public virtual string DisplayText { get { return Text; } }
		public virtual int TextLength { get { return Text.Length; } }
		public CodePosition Position
		{
			get { return code; }
			set { code = value; range = null; }
		}
		/// <summary>
		/// Without a range given, the range starts at Position and spans Text; a token with neither
		/// has the empty range, which the parse cursor then fills in.
		/// </summary>
		public virtual CodeRange Range
		{
			get
			{
				if( range != null ) return range;
				// ReferenceEquals means only the shared Empty instance counts as "no position",
				// not an equal-valued one.
				if( ReferenceEquals( code, CodePosition.Empty ) ) return CodeRange.Empty;
				// Built anew on each call; for a 3-character token at position p it is
				// CodeRange(p, 3).
				return new CodeRange( code, TextLength );
			}
			set { range = value; code = value.Start; }
		}
		public abstract PhraseTypes PhraseType { get; }
		#endregion
		#region メソッド
		/// <summary>
		/// The base has no type; subclasses that carry one override this.
		/// </summary>
		public virtual PType GetPType() { return null; }
		public override string ToString()
		{
			return string.Format( "{0} ({1})@{2}",
										 Text,
										 GetType().Name,
										 code.LineNo );
		}
		#endregion
	}
}
