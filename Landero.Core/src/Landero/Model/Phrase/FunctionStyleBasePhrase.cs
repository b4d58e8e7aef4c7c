/*
 * Holds a function name and a parameter phrase, and exposes the parameter's contents as a flat
 * element array. The child phrase list comes in separately at construction and Phrases returns it
 * as given, so it need not match the parameter phrase.
 */
namespace Landero.Model.Phrase
{
    /// <summary>
    /// 関数スタイル句（型引数を含みます）
    /// </summary>
    public abstract class FunctionStyleBasePhrase : PhraseContainer, IAssignablePhrase
    {

        #region 関数スタイル
        /// <summary>
        /// 関数名。必ず識別句
        /// </summary>
        public IPhrase FunctionName;
        /// <summary>
        /// 引数である小カッコ句か二重小カッコ句、三重小カッコ句があると期待します
        /// </summary>
        public readonly IPhrase ParameterPhrase;

        #region プロパティ
        /// <summary>
        /// Flattens the parameter and caches the result: a カンマ列挙句 yields its own elements, a
        /// ComplementContainer yields its child phrases, and any other non-null phrase becomes a
        /// one-element array.
        /// </summary>
        public IPhrase[] GetElements()
        {
            if (elementsCache == null)
            {
                IPhrase t = ParameterPhrase;
                if (t is カンマ列挙句)
                {
                    var cm = t as カンマ列挙句;
                    elementsCache = cm.GetElements();
                    return elementsCache;
                }
                else if (t is ComplementContainer)
                {
                    var cm = t as ComplementContainer;
                    elementsCache = cm.Phrases;
                    return elementsCache;
                }
                else if (t == null)
                {
                    // A null result cannot be told apart from an empty cache, so each call with a
                    // null parameter comes back through this branch.
                    elementsCache = null;
                    return elementsCache;
                }
                else
                {
                    elementsCache = new IPhrase[] { t };
                    return elementsCache;
                }
            }
            return elementsCache;
        }
        #endregion
        IPhrase[] elementsCache;

        #endregion
        protected readonly IPhrase[] phrases;

        internal FunctionStyleBasePhrase(IPhrase name, IPhrase param, IPhrase[] phrases)
        {
            this.FunctionName = name;
            this.ParameterPhrase = param;
            this.phrases = phrases;
        }


        #region Phrase
        public override IPhrase[] Phrases => phrases;
        #endregion
    }
}
