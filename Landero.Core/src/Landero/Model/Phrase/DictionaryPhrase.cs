/*
 * A dictionary literal that holds keys, values and the full phrase list. The constructor scans
 * every phrase in that list to decide whether they all share one type.
 */
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
	public class DictionaryPhrase : PhraseContainer, IExpressionPhrase, IConstantPhrase
	{
		public readonly string[] Keys;
		public readonly IPhrase[] Values;
		internal readonly IPhrase[] AllPhrases;
		
		private PType elementType;
		private bool isCompoundType;
		
		internal DictionaryPhrase(string[] keys, IPhrase[] values, IPhrase[] phrases)
		{
			Keys = keys;
			Values = values;
			AllPhrases = phrases;
			
			// Example: types Int, Int leave elementType as Int. Types Int, String set
			// isCompoundType and reset elementType to null, and once isCompoundType is set no
			// later phrase changes either field. An empty list leaves elementType null and
			// isCompoundType false. The scan covers all phrases passed in, not only Values.
			for(int i = 0; i < phrases.Length; ++i)
			{
				if(!isCompoundType && elementType != phrases[i].GetPType())
				{
					if(elementType == null)
					{
						elementType = phrases[i].GetPType();
					}
					else
					{
						isCompoundType = true;
						elementType = null;
					}
				}
			}
		}
		
		public override PhraseTypes PhraseType
		{
			get
			{
				return PhraseTypes.DictionaryPhrase;
			}
		}
		
		public override IPhrase[] Phrases
		{
			get
			{
				return AllPhrases;
			}
		}
		
		/// <summary>
        /// 辞書が含んでいる要素タイプを取得します。このプロパティは、（多分）ジェネリックが有効になった時に機能するようになります。
        /// </summary>
        public PType ElementType
        {
        	get
        	{
        		return elementType;
        	}
        	set
        	{
        		elementType = value;
        	}
        }
        
        /// <summary>
        /// 辞書が既存型定義に当てはまる型を格納しているか、複合型であるかを判定します。このプロパティは、辞書が格納できる将来のジェネリックが有効になった時に機能するようになります。
        /// </summary>
        public bool IsCompoundType
        {
        	get
        	{
        		return isCompoundType;
        	}
        	set
        	{
        		isCompoundType = value;
        	}
        }

		public override string ToString()
		{
			return string.Format("{0}({1})", this.Text, GetType().Name);
		}
	}
}
