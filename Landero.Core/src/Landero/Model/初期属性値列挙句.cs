/*
 * Holds the phrases of an initial attribute-value list for object initialization and exposes them
 * unchanged. Its PhraseType is 設定項目初期値列挙句. AttributedTypeNamePhrase either uses one directly or
 * builds one from condition phrases.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// オブジェクト初期化に使われる初期属性値列挙句を扱います
    /// </summary>
    public class 初期属性値列挙句 : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase[] _Phrases;

        internal 初期属性値列挙句(IPhrase[] phrases)
        {
            _Phrases = phrases;
        }

        #region IPhrase メンバ

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.設定項目初期値列挙句; }
        }

        #endregion
    }
}
