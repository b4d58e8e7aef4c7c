/*
 * Multi-branch statement built from the tested expression and its header sentence. Cases go into a
 * code list through AddCase and RemoveCase, and the else case is held in its own field. Lookups
 * and walking cover the expression, the code list and, for walking, the else body.
 */
using System;
using System.Collections.Generic;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
	/// <summary>
	/// Switch文を表します。
	/// </summary>
	public class SwitchStatement : IStatementContainer, IControlStatement
	{
		#region フィールド (5)

		private CodeElementCollection _codes;
		public SwitchCaseBase ElseCase;
		public IPhrase Expression;
		public Sentence Sentence;
		private CodePosition _position;
		#endregion フィールド

		#region コンストラクタ (1)

		/// <summary>
		/// _position is not set here; it keeps its default until the Position setter is used.
		/// </summary>
		internal SwitchStatement( IPhrase expression, Sentence sentence )
		{
			_codes = new CodeElementCollection();
			Expression = expression;
			ElseCase = null;
			this.Sentence = sentence;
		}

		#endregion コンストラクタ

		#region メソッド (2)

		public void AddCase( SwitchCaseBase codes )
		{
			_codes.Add( codes );

		}

		public void RemoveCase( SwitchCaseBase codes )
		{
			_codes.Remove( codes );

		}

		#endregion メソッド

		#region プロパティ (1)

		/// <summary>
		/// コードリストを取得します。
		/// </summary>
		public CodeElementCollection CodeList
		{
			get { return _codes; }
		}

		#endregion プロパティ

		#region IStatement メンバ (3)

		public string DisplayText
		{
			get { return Text; }
		}

		public string Text
		{
			// Gives only the header sentence's text.
			get { return this.Sentence.Text; }
		}


		public int TextLength
		{
			// Counts the header plus every element of the code list.
			get { return this.Sentence.TextLength + _codes.TextLength(); }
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
			get { return PhraseTypes.SwitchStatement; }
		}


		#endregion IStatement メンバ

		public override string ToString()
		{
			return String.Format( "{0}:{1}", this.GetType().Name, _position.LineNo );
		}

		#region ICodeElementContainer メンバ

		public ICodeElement GetElementFromPosition(int position)
		{
			// The expression is searched only when it contains the position; otherwise the code
			// list is searched.
			if( PPhrase.ContainsPosition(Expression, position) )
			{
				return PPhrase.GetElementFromPosition(position, Expression );
			}
			return _codes.GetElementFromPosition( position );
		}
		#endregion

		#region IStatementContainer メンバ


		public IStatement GetStatementFromPosition(int position)
		{
			// Falls back to the switch itself when no case statement holds the position.
			IStatement result = _codes.GetStatement( position );
			if( result == null ) result = this;
			return result;
		}

		#region ITreatElement メンバ

		public bool Treat<T>( ICodeModelWalker<T> walker, T namedElement ) where T : class
		{
			// Statement head にワーカーを適用し、必要なら対象 を更新する
			// 適用の結果、対象名を更新する必要があるならば、result = true
			bool result = false;
			// Walks the expression, then the header, then each case's label and body. Items in the
			// code list that are not SwitchCaseBase are skipped. The result is true if any walk
			// reports a change.
			if( walker.Walk( Expression, namedElement ) ) result = true;
			if( walker.Walk( this.Sentence, namedElement ) ) result = true;

			SwitchCaseBase caseitem;
			foreach( ICodeElement inner in _codes )
			{
				if( inner is SwitchCaseBase )
				{
					caseitem = inner as SwitchCaseBase;
					if( walker.Walk( caseitem.CaseLabel, namedElement ) ) result = true;
					if( caseitem.Statements.Treat( walker, namedElement ) ) result = true;
				}

			}
			// The else case's body is walked after the code list; its label is not walked.
			if( ElseCase != null && ElseCase.Statements.Treat( walker, namedElement ) ) result = true;
			return result;
		}

		#endregion

		#endregion
	}
}
