// MEMO:BaseNounは、LambdaブロックのMethodBodyとして使われる場合がある句です。
// ブロックのシグネチャをもとにオーバーロード解決を行うためにも、BaseNounはプロシージャである必要があります。

namespace Landero.Model
{
    /// <summary>
    /// Represents a base noun phrase. 
    /// Base noun is an object, which wasn't specified receiver.
    /// Default call operation is it's method. 
    /// </summary>
    public class BaseNounPhrase : Landero.Model.ObjectAccessPhrase,
        IPrototypeExpression
    {
        #region fields

        /// <summary>
        /// Represents how to calculate implicit function's method owner.
        /// </summary>
        private readonly 動詞字句 _VerbToken;

        /// <summary>
        /// Scope type passed in by the caller and returned unchanged by ScopeType.
        /// </summary>
        private readonly Landero.TypeModel.PType _ScopeType;

        #endregion

        #region ctors

        /// <summary>
        /// The default argument becomes the inherited ReceiverPhrase and the verb token becomes
        /// MemberPhrase. That is why every complement lookup below resolves to the default
        /// argument.
        /// </summary>
        public BaseNounPhrase(IPhrase defaultArgument, 動詞字句 verbToken, IPhrase[] phrases, Landero.TypeModel.PType scopeType)
            : base(defaultArgument, verbToken, phrases)
        {
            this._VerbToken = verbToken;
            this._ScopeType = scopeType;
        }

        #endregion
        /// <summary>
        /// Only an attributive complement yields a type, the type of the default-argument receiver
        /// phrase. Any other self complement gives null. This differs from the ReceiverType
        /// property, which always returns null.
        /// </summary>
        public Landero.TypeModel.PType GetReceiverType(TypeModel.ISelfComplement complement)
        {
            if (complement is TypeModel.IAttributiveComplement)
            {
                return ReceiverPhrase.GetPType();
            }
            return null;
        }

        /// <summary>
        /// Empty because the only complement this phrase exposes is the attributive one, reached
        /// through the particle の rather than through a named particle.
        /// </summary>
        public string[] GetParticleNames()
        {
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
        /// レシーバの方を取得します。
        /// </summary>
        public Landero.TypeModel.PType ReceiverType
        {
            get { return null; }
        }

        public Landero.TypeModel.動詞語 PVerb
        {
            get { return _VerbToken.Verb; }
        }

        #endregion

        #region IPrototypeExpression メンバ

        #region IPrototypeExpression メンバ

        /// <summary>
        /// Answers true for an attributive complement only, matching TryGetPhrase and
        /// GetParameterType, which also answer only that case.
        /// </summary>
        public bool Contains(TypeModel.IComplement complement)
        {
            if (complement is TypeModel.IAttributiveComplement)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// For an attributive complement the parameter type is the receiver phrase's type. Other
        /// complements get null.
        /// </summary>
        public Landero.TypeModel.PType GetParameterType(TypeModel.IComplement complement)
        {
            if (complement is TypeModel.IAttributiveComplement)
            {
                return this.ReceiverPhrase.GetPType();
            }
            return null;
        }
        #endregion

        #region IComplementOwner メンバ

        /// <summary>
        /// Goes through TryGetPhrase(IPParticle), so this is true only when the particle equals
        /// PParticle.の.
        /// </summary>
        public bool Contains(IPParticle particle)
        {
            IPhrase phrase;
            return TryGetPhrase(particle, out phrase);
        }

        /// <summary>
        /// On success the out value is the default-argument receiver phrase. On failure it is set
        /// to null before returning false.
        /// </summary>
        public bool TryGetPhrase(TypeModel.IComplement complement, out IPhrase phrase)
        {
            if (complement is TypeModel.IAttributiveComplement)
            {
                phrase = this.ReceiverPhrase;
                return true;
            }
            phrase = null;
            return false;
        }

        /// <summary>
        /// Only the particle の maps to a phrase, again the receiver phrase. Every other particle
        /// yields null and false.
        /// </summary>
        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            if (PParticle.の.Equals(particle))
            {
                phrase = this.ReceiverPhrase;
                return true;
            }
            phrase = null;
            return false;
        }

        /// <summary>
        /// Counts the single の complement that TryGetPhrase can return, while FormalComplementCount
        /// below reports zero formal complements.
        /// </summary>
        public int ComplementCount
        {
            get
            {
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
            get { return PhraseTypes.BaseNoun; }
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
    }

}
