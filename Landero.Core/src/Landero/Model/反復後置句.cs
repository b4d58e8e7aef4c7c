/*
 * A postfix iteration marker made of an array phrase followed by a keyword token. Its text and
 * range run across both, and its type is the element type of the array phrase's type.
 */
using Landero.TypeModel;

namespace Landero.Model
{

	/// <summary>
	/// 要素へのアクセス
	/// 例：
	/// "array [0]"
	/// "array list"
	/// 
	/// "list[0]"：ElementReferenceExpression(Left=OverflowStateToken("list"),Right=ExpressionToken(Text="0"),Open="[",Close="]")
	/// "array list"：ElementReferenceExpression(Left=OverflowStateToken("array"),Right=OverflowStateToken("list"))
	/// </summary>
	public class 反復後置句 :
        PhraseContainer,
        IPhrase,
		IStatement
	{
		/// <summary>
		/// ほとんどがOpenであるが、後置対策でOpenTokenではない
		/// </summary>
        internal readonly Landero.Parser.KeywordToken IteratedToken;
		/// <summary>
		/// 接続する字句
		/// </summary>
        public readonly IPhrase ArrayPhrase;

        internal 反復後置句(IPhrase arrayPhrase, Landero.Parser.KeywordToken token)
        {
            this.IteratedToken = token;
            this.ArrayPhrase = arrayPhrase;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.反復後置句; }
        }

        public override PType GetPType()
        {
            // ArrayPhrase must be non-null here; its type is passed through
            // PTypeArray.GetElementType.
            return PTypeArray.GetElementType(this.ArrayPhrase.GetPType());
        }

        public override IPhrase[] Phrases
        {
            get
            {
                // A new array is built on each call in source order, array phrase then token, so
                // writes into the returned array do not change the fields.
                return new IPhrase[] { ArrayPhrase, IteratedToken };
            }
        }

        #region IPhrase

        public override string ToString()
        {
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        #endregion
    }
}
