/*
 * Groups the phrases of one complement: the child phrases, the expression among them, and the
 * attached particle. On construction it registers itself with each unknown-word child. When such a
 * word is resolved later, it can call Replace here, and the resolved phrase is swapped into both
 * the child array and the expression. Rename forwards to each refactorable child.
 */
using System;
using Landero.Parser;

using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Phrase
{
	public class ActualComplementPhrase : PhraseContainer, IExpressionPhrase, IRefactorableElement
	{
		#region フィールド (3)
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private IPhrase[] _phrases;
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private IPhrase _expression;
		[System.Diagnostics.DebuggerBrowsable( System.Diagnostics.DebuggerBrowsableState.Never )]
		private 助詞字句 _particle;

		#endregion フィールド

		#region コンストラクタ (2)

		internal ActualComplementPhrase( IPhrase[] phrases, IPhrase expression, 助詞字句 particle )
		{
			this._phrases = phrases;
			this._expression = expression;
			this._particle = particle;

			// Registration goes through DefinedByRemesh; from then on the unknown word calls
			// Replace on this object.
			foreach( IPhrase p in phrases )
			{
				if( p is 未知語字句 )
					(p as 未知語字句).DefinedByRemesh( this );
			}
		}

		/// <summary>
		/// Short form: the children are the phrase followed by the particle, and the phrase also
		/// serves as the expression.
		/// </summary>
		internal ActualComplementPhrase( IPhrase phrase, 助詞字句 particle )
			: this( new IPhrase[] { phrase, particle }, phrase, particle )
		{
		}

		#endregion コンストラクタ

		#region プロパティ (3)

		public override IPhrase[] Phrases
		{
			get { return _phrases; }
		}

		/// <summary>
		/// 代助詞を取得する
		/// </summary>
		public 助詞字句 Particle
		{
			get { return _particle; }
		}

		public IPhrase Expression
		{
			get
			{
				return _expression;
			}
		}

		#endregion プロパティ

		#region Phrase メンバ (1)

		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.ActualComplementPhrase;
			}
		}

		#endregion Phrase メンバ

		#region IRefactorableElement メンバ

		public bool Rename(INamedElement namedElement)
		{
			// The result becomes true as soon as any child is refactorable. The children's own
			// Rename results are not read.
			bool result = false;
			// 先行する自分の下にあるものを再試行させる
			foreach( IPhrase p in this.Phrases )
			{
				if( p is IRefactorableElement )
				{
					(p as IRefactorableElement).Rename( namedElement );
					result = true;
				}
			}
			return result;
		}

		public void Replace(IPhrase oldPhrase, IPhrase newPhrase)
		{
			PPhrase.Replace(_phrases, oldPhrase, newPhrase);
			// PPhrase.Replace updates the array. The expression is matched by reference here, so
			// Expression follows a replaced child.
			if( object.ReferenceEquals(_expression, oldPhrase) )
				_expression = newPhrase;
		}

		#endregion
	}
}
