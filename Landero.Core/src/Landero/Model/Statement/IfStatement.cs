/*
 * Conditional statement made of an ordered list of cases, an optional else case and an optional
 * block end. Text and TextLength both go through each case's case word, condition, sentence and
 * body, then the else case word and body, then the block end, so they cover the same parts in the
 * same order. Lookups try the cases in order and stop at the first hit, then try the else body.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
	/// <summary>
	/// if文を表します
	/// </summary>
	public class IfStatement : IStatementContainer, IControlStatement
	{
		private List<CaseIf> _cases;
		public CaseIfElse ElseCase;
		internal bool _isinline;
		internal VariableList _localVars;
		private BlockEndStatement _blockEnd;
		private CodePosition _position;

		/// <summary>
		/// Starts with no cases and no else case. Cases are added through CaseList, and the else
		/// case and block end are assigned through their members.
		/// </summary>
		internal IfStatement( CodePosition position )
		{
			_position = position;
			_cases = new List<CaseIf>();
			ElseCase = null;
		}

		public BlockEndStatement BlockEnd
		{
			get{ return _blockEnd;}
			set{ _blockEnd = value;}
		}

		public List<CaseIf> CaseList
		{
			get{ return _cases;}
		}

		#region IStatement メンバ

		public string Text
		{
			get
			{
				StringBuilder result = new StringBuilder();

				foreach( CaseIf c in _cases )
				{
					// Case parts go through PPhrase.Text, while bodies use ToString.
					result.Append( PPhrase.Text( c.Case ) );
					result.Append( PPhrase.Text( c.Condition ) );
					result.Append( PPhrase.Text( c.Sentence ) );
					result.Append( c.Statements.ToString() );
				};
				if( ElseCase != null )
				{
					result.Append( PPhrase.Text( ElseCase.Case ) );
					result.Append( ElseCase.Statements.ToString() );
				}
				// The block end is left out when null.
				if( _blockEnd != null ) result.Append( BlockEnd.Text );
				return result.ToString();
			}
		}

		public int TextLength
		{
			get
			{
				int result = 0;
				foreach( CaseIf c in _cases )
				{
					// Mirrors Text part for part, so any change there needs the matching change
					// here.
					result += PPhrase.Length( c.Case );
					result += PPhrase.Length( c.Condition );
					result += PPhrase.Length( c.Sentence );
					result += c.Statements.TextLength();
				};
				if( ElseCase != null )
				{
					result += PPhrase.Length( ElseCase.Case );
					result += ElseCase.Statements.TextLength();
				}
				if( _blockEnd != null ) result += BlockEnd.TextLength;
				return result;
			}
		}

		public CodePosition Position
		{
			get
			{
				return _position;
			}
			set
			{
				_position = value;
			}
		}

		public PhraseTypes PhraseType
		{
			get { return PhraseTypes.IfStatement; }
		}


		#endregion

		/// <summary>
		/// For example, "(IfStatement):12".
		/// </summary>
		public override string ToString()
		{
			return String.Format( "({0}):{1}", this.GetType().Name, _position.LineNo );
		}
		#region ICodeElementContainer メンバ

		public ICodeElement GetElementFromPosition(int position)
		{
			ICodeElement elem = null;
			foreach( CaseIf ci in _cases )
			{
				// The first case that finds the position wins; the else body is tried only when no
				// case did.
				elem = ci.GetElementFromPosition(position);
				if( elem != null ) break;
			}
			if( elem == null && ElseCase != null )
			{
				elem = ElseCase.Statements.GetElementFromPosition( position );
			}
			return elem;
		}

		#endregion

		#region IStatementContainer メンバ


		public IStatement GetStatementFromPosition(int position)
		{
			IStatement statement = null;
			foreach( CaseIf cl in _cases )
			{
				statement = cl.GetStatementFromPosition(position);
				if( statement != null ) break;

			}
			if( statement == null && ElseCase != null )
			{
				statement = ElseCase.Statements.GetStatement( position );
			}
			// When nothing is found, the if statement itself is returned.
			if( statement == null ) statement = this;

			return statement;
		}

		#endregion

		#region ITreatElement メンバ

		public bool Treat<T>( ICodeModelWalker<T> walker, T namedElement ) where T : class
		{
			bool result = false;
			foreach( CaseIf ci in _cases )
			{
				// Each case's condition and body are walked, and for the else case only its body.
				// The block end is not walked.
				if( walker.Walk( ci.Condition, namedElement ) ) result = true;
				if( ci.Statements.Treat<T>( walker, namedElement ) ) result = true;
			}
			if( ElseCase != null && ElseCase.Statements.Treat( walker, namedElement ) ) result = true;
			return result;
		}

		#endregion

	}
}
