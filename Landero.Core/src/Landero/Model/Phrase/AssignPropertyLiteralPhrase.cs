/*
 * Marks a 属性値代入句 as the literal-property assignment kind, passing both phrases unchanged to the
 * base constructor.
 */
namespace Landero.Model.Phrase
{
    /// <summary>
    /// 属性を代入するための式
    /// </summary>
    public class AssignPropertyLiteralPhrase : 属性値代入句
    {

        #region Constructor
        internal AssignPropertyLiteralPhrase(IPhrase c, IPhrase d) : base(c, d) { }
        #endregion
        #region Phrase
        public override PhraseTypes PhraseType => PhraseTypes.AssignPropertyLiteralPhrase;
        #endregion
    }
}
