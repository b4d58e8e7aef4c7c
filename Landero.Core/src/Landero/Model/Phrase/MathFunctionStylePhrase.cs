/*
 * A function-style phrase whose kind is MathFunctionStyle; storage and element flattening come
 * from FunctionStyleBasePhrase.
 */
using Landero.TypeModel;
using Resources;
namespace Landero.Model.Phrase
{
    /// <summary>
    /// 関数スタイル式
    /// </summary>
    public class MathFunctionStylePhrase : FunctionStyleBasePhrase
    {
        #region Constructor
        internal MathFunctionStylePhrase(IPhrase name, IPhrase param, IPhrase[] phrases) : base(name, param, phrases) { }
        #endregion
        #region Phrase
        public override PhraseTypes PhraseType => PhraseTypes.MathFunctionStyle;

        public override string ToString()
        {
            // Fills a resource format string with the phrase text and the runtime type name, so a
            // derived class reports its own name.
            return string.Format(StringTable.GetString194(), Text, this.GetType().Name);
        }
        #endregion

    }
}
