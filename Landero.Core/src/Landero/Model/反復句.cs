/*
 * An iteration type built from an inner phrase and a trailing 反復後置句. Its type is always the array
 * type looked up through PluginManager, whatever the inner phrase is.
 */
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{

	/// <summary>
	/// 繰り返し型の定義を表す式
	/// 例：
	/// "int[]"
	/// "void FnAbc[]()"
	/// 
	/// "int[]"：ArrayTypeExpression(Left=「int」,Right=「」)
	/// "void FnAbc[]()"：ArrayTypeExpression(Left=「void FnAbc」,Right=「()」)
	/// </summary>
	public class 反復句 :
        PhraseContainer,
        IPhrase,
		IStatement
	{
		/// <summary>
		/// 配列を表す式
		/// </summary>
        public readonly IPhrase Inner;
        public readonly 反復後置句 IteratorPhrase;

        internal 反復句(IPhrase left, 反復後置句 iterator)
        {
            this.Inner = left;
            this.IteratorPhrase = iterator;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.反復句; }
        }

        public override PType GetPType()
        {
            return PluginManager.GetLanderoType(WKTypes.配列形);
        }

        #region IPhrase

        public override string ToString()
        {
            // Formats Text and the class name with the Strings.Properties.Plus pattern.
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        #endregion

        /// <summary>
        /// Builds a new one-element array holding Inner on each call, so the Text, Range and
        /// position lookup inherited from PhraseContainer cover Inner alone.
        /// </summary>
        public override IPhrase[] Phrases
        {
            get
            {
                return new IPhrase[] { Inner };
            }
        }
    }
}
