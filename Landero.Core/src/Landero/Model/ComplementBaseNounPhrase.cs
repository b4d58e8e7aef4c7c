/*
 * Represents a base noun together with its complements and a verb token, acting as a procedure
 * prototype. Complement and particle queries, counts and the default argument are forwarded to the
 * ComplementContainer. The base noun serves as the receiver and determines ReceiverType.
 * GetReceiverType answers attributive complements from the base noun's type and all other self
 * complements through the container. The prototype flags are fixed: UseReturnValue true,
 * ForRuntime false, BaseSentence null.
 */
using System;

// MEMO:BaseNounは、LambdaブロックのMethodBodyとして使われる場合がある句です。
// ブロックのシグネチャをもとにオーバーロード解決を行うためにも、BaseNounはプロシージャである必要があります。

namespace Landero.Model
{
    /// <summary>
    /// Represents a complement base noun phrase. 
    /// Base noun is an object, which wasn't specified receiver.
    /// Default call operation is it's method. 
    /// </summary>
    public class ComplementBaseNounPhrase : PhraseContainer, IPrototypeExpression, IReceiverExpression
    {
        #region fields

        /// <summary>
        /// May be null. Receiver then returns null, and ReceiverType returns null instead of
        /// dereferencing it.
        /// </summary>
        private readonly IPhrase _BaseNoun;
        /// <summary>
        /// Represents how to calculate implicit function's method owner.
        /// </summary>
        private readonly 動詞字句 _VerbToken;

        private readonly IPhrase[] _Phrases;

        /// <summary>
        /// Every forwarding member dereferences this container, so it has to be supplied by the
        /// constructor's caller.
        /// </summary>
        private readonly ComplementContainer _Complements;

        private readonly Landero.TypeModel.PType _ScopeType;

        #endregion

        #region ctors

        /// <summary>
        /// All arguments are stored as given, with no checks or copies.
        /// </summary>
        internal ComplementBaseNounPhrase(ComplementContainer complements, IPhrase baseNoun, 動詞字句 verbToken, IPhrase[] phrases, Landero.TypeModel.PType scopeType)
        {
            this._BaseNoun = baseNoun;
            this._VerbToken = verbToken;
            this._Complements = complements;
            this._Phrases = phrases;
            this._ScopeType = scopeType;
        }

        #endregion
        public Landero.TypeModel.PType GetReceiverType(TypeModel.ISelfComplement complement)
        {
            // An attributive complement refers to the base noun itself, so its type is the base
            // noun's type. Null is returned when there is no base noun.
            if (complement is TypeModel.IAttributiveComplement)
            {
                return ReceiverType;
            }
            // Non-attributive self complements are resolved by the container, which may report the
            // receiver type differently.
            return _Complements.GetReceiverType(complement);
        }
        #region IPrototypeExpression メンバ

        public bool Contains(TypeModel.IComplement complement)
        {
            return _Complements.Contains(complement);
        }

        public Landero.TypeModel.PType GetParameterType(TypeModel.IComplement complement)
        {
            return _Complements.GetParameterType(complement);
        }
        #endregion

        #region IComplementOwner メンバ

        public bool Contains(IPParticle particle)
        {
            return _Complements.Contains(particle);
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return _Complements.TryGetPhrase(particle, out phrase);
        }

        public bool TryGetPhrase(TypeModel.IComplement complement, out IPhrase phrase)
        {
            return _Complements.TryGetPhrase(complement, out phrase);
        }
        #endregion
        public string[] GetParticleNames()
        {
            return _Complements.GetParticleNames();
        }

        #region public props

        /// <summary>
        /// 正規の動詞字句を取得します。
        /// </summary>
        public 動詞字句 動詞字句
        {
            get { return _VerbToken; }
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        #region IReceiverExpression メンバ

        public IPhrase Receiver
        {
            get { return _BaseNoun; }
        }
        #endregion

        /// <summary>
        /// レシーバの方を取得します。
        /// </summary>
        public Landero.TypeModel.PType ReceiverType
        {
            get
            {
                if (_BaseNoun == null)
                {
                    //助詞の解決時にレシーバのActualStringのみ取得したいとき
                    return null;
                }
                return _BaseNoun.GetPType();
            }
        }

        /// <summary>
        /// The default argument comes from the complement container, not from the base noun.
        /// </summary>
        public IPhrase DefaultArgument
        {
            get { return _Complements.DefaultArgument; }
        }

        public Landero.TypeModel.動詞語 PVerb
        {
            get { return _VerbToken.Verb; }
        }

        #endregion

        #region IComplementOwner メンバ


        /// <summary>
        /// Both counts are the container's, so actual and formal complement counts can differ here,
        /// unlike the fixed values in BaseNounPhrase.
        /// </summary>
        public int ComplementCount
        {
            get
            {
                return _Complements.ComplementCount;
            }
        }
        #endregion

        public int FormalComplementCount
        {
            get
            {
                return _Complements.FormalComplementCount;
            }
        }


        #region IProcedurePrototype メンバ


        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ComplementBaseNoun; }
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

        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }
    }

}
