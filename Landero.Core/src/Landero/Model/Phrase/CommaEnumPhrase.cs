/*
 * Comma-separated list of phrases. GetElements splits the children at each comma, reduces each
 * group to a single expression, and caches the result on the first call.
 */
using Landero.Model.Statement;

namespace Landero.Model.Phrase
{
	public class CommaEnumPhrase : PhraseContainer, IExpressionPhrase
	{

		#region フィールド (2)

		private readonly IPhrase[] _phrases;
		private IPhrase[] _elements;

		#endregion フィールド

		#region コンストラクタ (1)

		internal CommaEnumPhrase( IPhrase[] phrases )
		{
			_phrases = phrases;
		}

		#endregion コンストラクタ

		#region メソッド (1)

		public IPhrase[] GetElements()
		{
			if( _elements == null )
			{
				PhraseCollection result = new PhraseCollection();
				PhraseCollection phrase = new PhraseCollection();
				for( int i = 0; i < _phrases.Length; i++ )
				{
					IPhrase p = _phrases[i];
					// Only spaces and remarks are dropped; newline tokens stay in the current
					// group.
					if( p is ISpaceRemarkToken ) continue;
					if( p.PhraseType == PhraseTypes.CommaToken )
					{
						// Each comma closes the current group, even an empty one, so "a,,b" calls
						// GetSingleExpression on an empty group for the middle element. A trailing
						// comma adds no extra element because of the Count check below.
						result.Add( phrase.GetSingleExpression() );
						phrase.Clear();
					}
					else
					{
						phrase.Add( p );
					}
				}
				if( phrase.Count > 0 ) result.Add( phrase.GetSingleExpression() );

				// Cached, so later changes to the children are not reflected.
				_elements = result.ToArray();
			}
			return _elements;
		}

		#endregion メソッド

		#region IStatement メンバ (1)

		public override PhraseTypes PhraseType
		{
			get { return PhraseTypes.CommaEnumPhrase; }
		}

		#endregion IStatement メンバ

		#region 子要素を検索できる (1)

		public override IPhrase[] Phrases
		{
			get { return _phrases; }
		}

		#endregion 子要素を検索できる
	}
}
