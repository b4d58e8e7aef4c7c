/*
 * Loop statement made of a header sentence and a body of statements. The constructor sets only the
 * header and an empty body, leaving the public loop-part fields at their defaults. In inline form
 * the body is left out of Text and TextLength. Element lookup, statement lookup and walking all
 * visit the header first, then the body.
 */
using System;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
	/// <summary>
	/// for文を表します
	/// </summary>
	public class ForLoopStatement : IStatementContainer, IControlStatement
	{
		public enum ForTypes
		{
			/// <summary>
			/// n繰り返す
			/// </summary>
			Count,
			/// <summary>
			/// イ:数から数まで繰り返す
			/// </summary>
			ToNumber,
			/// <summary>
			/// の間繰り返す
			/// </summary>
			While,
			/// <summary>
			/// しばらく繰り返す
			/// </summary>
			Until,
			/// <summary>
			/// 無限に繰り返す
			/// </summary>
			Infinity,
			/// <summary>
			/// 配列の各要素について繰り返す
			/// </summary>
			Each,
		}

		#region フィールド (17) 

		private StatementCollection _statements;
		public Sentence Sentence;
		internal bool _isinline;
		public IPhrase CountVariable;
		public IPhrase LoopCount;
		public IPhrase InitValue;
		public IPhrase EndValue;
		public IPhrase Steps;
		public IPhrase IterateArray;
		public IPhrase Condition;
		public int CountBound;
		internal bool _isCount;
		public ForTypes ForLoopType;
		internal VariableList _localVars;

		#endregion フィールド

		#region コンストラクタ (1) 

		internal ForLoopStatement( Sentence header )
		{
			_statements = new StatementCollection();
			this.Sentence = header;
		}

		#endregion コンストラクタ

		#region プロパティ (7) 

		/// <summary>
		/// 文の塊を取得します
		/// </summary>
		public StatementCollection Statements
		{
			get { return _statements; }
		}

		/// <summary>
		/// 条件文を取得します
		/// </summary>
		public Sentence Header
		{
			get { return this.Sentence; }
		}

		/// <summary>
		/// for文がインライン記法で書かれているかどうかを取得します
		/// </summary>
		public bool InLine
		{
			get { return _isinline; }
		}

		#endregion プロパティ

		#region IStatement メンバ (4) 

		public string Text
		{
			get
			{
				// Inline form uses the header alone; block form appends the body's ToString.
				return _isinline ? Sentence.Text :
					Sentence.Text + Statements.ToString();
			}
		}

		public int TextLength
		{
			get
			{
				int result = Sentence.TextLength;
				// Follows the same inline rule as Text, so an edit to one needs the same edit to
				// the other.
				if( !_isinline ) result += _statements.TextLength();
				return result;
			}
		}


		public CodePosition Position
		{
			get { return Sentence.Position; }
		}

		#endregion

		public ICodeElement GetElementFromPosition(int position)
		{
			// The body is searched only when the header finds nothing.
			ICodeElement result = this.Sentence.GetElementFromPosition( position );
			if( result == null ) result = _statements.GetElementFromPosition( position );
			return result;
		}

		public IStatement GetStatementFromPosition(int position)
		{
			IStatement result = _statements.GetStatement( position );
			// A position in no body statement, including one inside the header, gives the loop
			// itself.
			if( result == null ) result = this;
			return result;
		}

		#region IStatement メンバ
		public bool Treat<T>( ICodeModelWalker<T> walker, T namedElement ) where T : class
		{
			bool result = false;
			// Both header and body are walked even when the first reports a change. The result is
			// true if either walk reports one.
			if( walker.Walk( this.Sentence, namedElement ) ) result = true;
			if( _statements.Treat( walker, namedElement ) ) result = true;
			return result;
		}

		public PhraseTypes PhraseType
		{
			get { return PhraseTypes.ForLoopStatement; }
		}

		#endregion

		public override string ToString()
		{
			return String.Format( "{0}:{1}", this.GetType().Name, this.Position.LineNo );
		}

	}
}
