/*
 * Represents a verb applied to an ordinal phrase, such as 『フォームの数』, as a procedure prototype whose
 * one complement is that ordinal. Complement and particle lookups succeed only when they match the
 * stored ordinal phrase, which then stands in as the parameter. Receiver and ReceiverType come
 * from the ordinal only when it is a 主序数詞句; otherwise both are null. GetParticleNames is empty.
 * The prototype flags are fixed: UseReturnValue true, ForRuntime false, BaseSentence null.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// Represents a ordinal verb phrase. 
    /// Ordinal verb is Count of something in the world.
    /// 『フォームの数』の部分が該当する。
    /// Default call operation is it's method. 
    /// </summary>
    public class OrdinalVerbPhrase : PhraseContainer, IPrototypeExpression, IReceiverExpression
    {
        #region fields

        /// <summary>
        /// Referenced by every lookup below, so the constructor must be given a non-null ordinal
        /// phrase.
        /// </summary>
        private readonly 序数詞句 _OrdinalPhrase;

        /// <summary>
        /// Represents how to calculate implicit function's method owner.
        /// </summary>
        private readonly 動詞字句 _VerbToken;

        private readonly IPhrase[] _Phrases;

        private readonly Landero.TypeModel.PType _ScopeType;

        #endregion

        #region ctors

        public OrdinalVerbPhrase(序数詞句 ordinalPhrase, 動詞字句 verbToken, IPhrase[] phrases, Landero.TypeModel.PType scopeType)
        {
            _OrdinalPhrase = ordinalPhrase;
            this._VerbToken = verbToken;
            _Phrases = phrases;
            this._ScopeType = scopeType;
        }

        #endregion

        #region overrides

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        #endregion
        /// <summary>
        /// The complement argument is ignored; every self complement gets the same receiver type.
        /// </summary>
        public Landero.TypeModel.PType GetReceiverType(TypeModel.ISelfComplement complement)
        {
            return ReceiverType;
        }

        public string[] GetParticleNames()
        {
            // Empty even though TryGetPhrase accepts an ordinal particle, because that particle is
            // matched by measure word rather than by name.
            return new string[0];
        }

        #region public props

        /// <summary>
        /// 正規の動詞字句を取得します。
        /// </summary>
        public 動詞字句 動詞字句
        {
            get { return _VerbToken; }
        }

        /// <summary>
        /// レシーバの型を取得します。
        /// </summary>
        public Landero.TypeModel.PType ReceiverType
        {
            get
            {
                // Only a 主序数詞句 carries a receiver phrase. Any other ordinal phrase yields null.
                if (_OrdinalPhrase is 主序数詞句)
                {
                    return (_OrdinalPhrase as 主序数詞句).ReceiverPhrase.GetPType();
                }
                else if (_OrdinalPhrase is 序数詞句)
                {
                    //指定序数詞法
                    return null ;
                }
                return null;
            }
        }

        public Landero.TypeModel.動詞語 PVerb
        {
            get { return _VerbToken.Verb; }
        }

        #endregion

        #region IPrototypeExpression メンバ

        public bool Contains(IPParticle particle)
        {
            IPhrase phrase;
            return TryGetPhrase(particle, out phrase);
        }

        #region IPrototypeExpression メンバ

        public bool Contains(TypeModel.IComplement complement)
        {
            // True only for an OrdinalComplement whose Match accepts the stored ordinal phrase.
            // This is the same test TryGetPhrase(IComplement) uses.
            return complement is TypeModel.OrdinalComplement && ((TypeModel.OrdinalComplement)complement).Match(_OrdinalPhrase);
        }

        public Landero.TypeModel.PType GetParameterType(TypeModel.IComplement complement)
        {
            IPhrase phrase;
            // When the complement matches, the parameter type is the stored ordinal phrase's own
            // type. Otherwise it is null.
            if (TryGetPhrase(complement, out phrase))
            {
                return phrase.GetPType();
            }
            return null;
        }

        #endregion

        #region IComplementOwner メンバ

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            if (particle is OrdinalParticle)
            {
                OrdinalParticle ordinal = particle as OrdinalParticle;
                // Both conditions must hold. The measure words must be equal, and the particle's
                // text must equal the fixed text returned by oa.ph.Bx().
                if (_OrdinalPhrase.MeasureWord == ordinal.MeasureWord && ordinal.Particle.Text == oa.ph.Bx())
                {
                    phrase = _OrdinalPhrase;
                    return true;
                }
            }
            phrase = null;
            return false;
        }

        public bool TryGetPhrase(TypeModel.IComplement complement, out IPhrase phrase)
        {
            if (complement is TypeModel.OrdinalComplement && ((TypeModel.OrdinalComplement)complement).Match(_OrdinalPhrase))
            {
                phrase = _OrdinalPhrase;
                return true;
            }
            phrase = null;
            return false;
        }

        public int ComplementCount
        {
            get
            {
                // One actual complement, the ordinal, while FormalComplementCount below reports
                // zero.
                return 1;
            }
        }

        #endregion

        public int FormalComplementCount
        {
            get
            {
                return 0;
            }
        }


        #region IProcedurePrototype メンバ


        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.OrdinalVerb; }
        }

        public Landero.TypeModel.PType ScopeType
        {
            get { return _ScopeType; }
        }

        /// <summary>
        /// 戻り値が不要であることを示す真偽値 (プロトタイプ句は常に真)
        /// </summary>
        public bool UseReturnValue
        {
            get { return true; }
        }

        /// <summary>
        /// 実行コンテキストが実行時であることを示す真偽値 (常に偽)
        /// </summary>
        public bool ForRuntime
        {
            get { return false; }
        }

        /// <summary>
        /// 基礎文句 (プロトタイプ句はnullが返る)
        /// </summary>
        public Sentence BaseSentence
        {
            get { return null; }
        }

        #endregion

        #endregion

        public IPhrase Receiver
        {
            get
            {
                // Same rule as ReceiverType: only a 主序数詞句 supplies a receiver phrase.
                if (_OrdinalPhrase is 主序数詞句)
                {
                    return (_OrdinalPhrase as 主序数詞句).ReceiverPhrase;
                }
                else if (_OrdinalPhrase is 序数詞句)
                {
                    //指定序数詞法
                    return null;
                }
                return null;
            }
        }
    }

}
