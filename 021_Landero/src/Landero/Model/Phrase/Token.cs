using System.Diagnostics;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model
{
	/// <summary>
	/// Base of all tokens; position defaults to CodePosition.Empty when none is supplied.
	/// </summary>
	public abstract class Token : IToken, IPhrase, IStatement, ICodeElement
	{
		[DebuggerBrowsable( DebuggerBrowsableState.Never )]
		private CodePosition code;
		#region コンストラクタ
		public Token() { code = CodePosition.Empty; }
		public Token( CodePosition position ) { code = position; }
		#endregion
		#region プロパティ
		public abstract string Text { get; }
		public virtual string ActualText { get { return Text; } }
		public virtual string DisplayText { get { return Text; } }
		/// <summary>
		/// Measures Text, not ActualText or DisplayText, so subclasses overriding those do not
		/// change it.
		/// </summary>
		public int TextLength { get { return Text.Length; } }
		public CodePosition Position
		{
			get { return code; }
			set { code = value; }
		}
		#endregion
		#region メソッド
		/// <summary>
		/// Returns null unless a subclass knows its type; callers must handle null.
		/// </summary>
		public virtual IPType GetPType() { return null; }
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
