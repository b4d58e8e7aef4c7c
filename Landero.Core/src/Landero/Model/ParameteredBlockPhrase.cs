/*
 * Pairs a header phrase, an anonymous procedure or closure signature, with the block it
 * introduces, and keeps the phrases it was parsed from. Its type comes from the block, so it is
 * always the anonymous-procedure type.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// パラメータ付きブロック句を扱います
    /// </summary>
    public class ParameteredBlockPhrase :PhraseContainer
    {
        private readonly IPhrase[] _Phrases;

        /// <summary>
        /// 無名手順かクロージャを表す句
        /// </summary>
        public readonly FunctionStyleBasePhrase Header;

        /// <summary>
        /// ブロック句
        /// </summary>
        public readonly ブロック句 BlockPhrase;

        internal ParameteredBlockPhrase(FunctionStyleBasePhrase header, ブロック句 blockPhrase, IPhrase[] phrases)
        {
            Header = header;
            BlockPhrase = blockPhrase;
            _Phrases = phrases;
        }

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ParameteredBlock; }
        }

        #endregion

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        public override PType GetPType()
        {
            // Forwarded to the block, whose type does not depend on the header's parameters.
            return BlockPhrase.GetPType();
        }
    }
}
