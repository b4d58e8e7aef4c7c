/*
 * Holds several phrases in a list that code in the same assembly fills, and exposes them as a
 * container of the MultipleParticleDummy kind.
 */
namespace Landero.Model.Phrase
{
    public class MultipleParticleDummyPhrase : PhraseContainer
    {
        internal readonly System.Collections.Generic.List<IPhrase> phraseList = new System.Collections.Generic.List<IPhrase>();
        internal MultipleParticleDummyPhrase()
        {
        }
        /// <summary>
        /// Each read copies the list into a new array, so changing the returned array leaves
        /// phraseList unchanged.
        /// </summary>
        public override IPhrase[] Phrases { get => phraseList.ToArray(); }
        public override PhraseTypes PhraseType => PhraseTypes.MultipleParticleDummy;
        /// <summary>
        /// The type reported is the TypeInfo from 配列形.
        /// </summary>
        public override Landero.TypeModel.PType GetPType()
        => Landero.CoreLibrary.配列形.TypeInfo;
        public override string ToString()
            => $"«{Text}»（{GetType().Name}）";
    }
}
