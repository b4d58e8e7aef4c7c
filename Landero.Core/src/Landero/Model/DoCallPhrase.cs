/*
 * Represents a call made on a receiver, wrapping a prototype expression that carries the verb and
 * its complements. Most prototype queries are forwarded to Prototype, but self complements are
 * decided here and the receiver type comes from the receiver phrase. The chosen procedure call
 * expression is assigned later through Argument. Until then GetPType returns null; afterwards it
 * returns the chosen method's return type. Overloads looks for candidates in three places: the
 * receiver's managed-type methods matching the verb name, then a dynamic call expression's
 * overloads, then the verb's own overloads.
 */
using System;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// レシーバ呼出句。レシーバに対し手順やクロージャを呼ぶ句です。
    /// </summary>
    public class レシーバ呼出句 : PhraseContainer, IPrototypeExpression, IDynamicCall, IReceiverExpression
    {
        private readonly IPhrase _Receiver;
        private readonly IPhrase[] _Phrases;
        /// <summary>
        /// Null until Argument is assigned, and GetPType depends on it being set together with its
        /// MethodInfo.
        /// </summary>
        private ProcedureCallExpression CallExpression;

        /// <summary>
        /// Returned as ScopeType in place of the prototype's own scope type.
        /// </summary>
        private readonly PType _EffectiveScopeType;

        public readonly IPrototypeExpression Prototype;

        internal レシーバ呼出句(IPhrase receiver, IPrototypeExpression prototype, IPhrase[] phrases, PType effectiveScope)
        {
            _Receiver = receiver;
            Prototype = prototype;
            _Phrases = phrases;
            _EffectiveScopeType = effectiveScope;
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        #region IDynamicCall メンバ

        /// <summary>
        /// この呼び出しから選ばれた手順呼び出し式を取得または設定します。
        /// </summary>
        internal ProcedureCallExpression Argument
        {
            get { return CallExpression; }
            set { CallExpression = value; }
        }

        #endregion

        #region IPhrase メンバ

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.レシーバ呼出句; }
        }

        public override PType GetPType()
        {
            if (CallExpression == null || CallExpression.MethodInfo == null)
            {
                return null;
            }
            else
            {
                return CallExpression.MethodInfo.ReturnValueType;
            }
        }

        #region プロトタイプに委譲
        /// <summary>
        /// 助詞か補語が登録されているかどうかを示す真偽値を返す.　助詞'の'はレシーバ一致判定を行う.
        /// </summary>
        public bool Contains(IComplement complement)
        {
            // Non-self complements are decided by the prototype. Self complements are decided
            // here, because the receiver before the call can fill them.
            ISelfComplement selfComplement = complement as ISelfComplement;
            if (selfComplement != null)
            {
                //自己補語(の、が)の場合
                if (selfComplement is IOrdinalComplement)
                {
                    //punned ordinalparticle
                    IOrdinalComplement ordC = selfComplement as IOrdinalComplement;

                    // Looks up whatever the prototype holds for the ordinal particle. If that
                    // phrase is a 序数詞句, the ordinal must also match, so a phrase found with a
                    // different ordinal counts as absent.
                    bool contains = Prototype.TryGetPhrase(ordC.OrdinalParticle, out IPhrase value);
                    if (value is 序数詞句)
                    {
                        contains = ordC.Match(value as 序数詞句);
                    }
                    // With its position left out (-1), the receiver before ： fills it: 「文：「いぬ」を後ろから探す」.
                    return contains || value == null && !((実補語定義)selfComplement).IsEssential;

                }
                // Any other self complement (の, が) is always reported as present, since the
                // receiver fills it.
                return true;
            }
            return Prototype.Contains(complement);

        }

        public PType GetParameterType(IComplement complement)
        {
            return Prototype.GetParameterType(complement);
        }

        public PType GetReceiverType(ISelfComplement complement)
        {
            return ReceiverType;
        }

        public PType ReceiverType
        {
            // A call with no receiver reports no receiver type rather than throwing.
            get { return Receiver == null ? null : Receiver.GetPType() ; }
        }

        public bool ForRuntime
        {
            get { return Prototype.ForRuntime; }
        }

        public Sentence BaseSentence
        {
            get { return Prototype.BaseSentence; }
        }

        public string[] GetParticleNames()
        {
            return Prototype.GetParticleNames();
        }

        public int ComplementCount
        {
            get { return Prototype.ComplementCount; }
        }

        public int FormalComplementCount
        {
            get { return Prototype.FormalComplementCount; }
        }

        public 動詞字句 動詞字句
        {
            get { return Prototype.動詞字句; }
        }

        public 動詞語 PVerb
        {
            get { return Prototype.PVerb; }
        }

        public bool Contains(IPParticle particle)
        {
            return Prototype.Contains(particle);
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return Prototype.TryGetPhrase(particle, out phrase);
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            return Prototype.TryGetPhrase(complement, out phrase);
        }

        public PType ScopeType
        {
            get { return _EffectiveScopeType; }
        }

        #endregion

        /// <summary>
        /// A new collection is built on every access, so callers should not expect changes to it to
        /// persist.
        /// </summary>
        public OverloadCollection Overloads
        {
            get
            {
                // The receiver is dereferenced directly, so reading Overloads requires a non-null
                // receiver.
                PType type = _Receiver.GetPType();
                if (type is PTypeManaged)
                {
                    OverloadCollection methods = new OverloadCollection();
                    foreach (手順定義 mi in type.Methods)
                    {
                        // Matching is by exact name against the verb's FullName only. Parameter
                        // shapes are not compared here.
                        if (mi.Name == PVerb.FullName)
                        {
                            methods.Add(mi);
                        }
                    }
                    return methods;
                }
                else if (CallExpression is DynamicCallExpression)
                {
                    //リフレクション情報相当
                    DynamicCallExpression methodExpr = CallExpression as DynamicCallExpression;
                    // An empty dynamic overload list falls through to the verb's own overloads, as
                    // does a non-dynamic or unset call expression.
                    if (methodExpr.Overloads.Count > 0)
                    {
                        return methodExpr.Overloads;
                    }
                }
                return PVerb.Overloads;
            }
        }

        #endregion
        public IPhrase Receiver
        {
            get { return _Receiver; }
        }
        public bool UseReturnValue
        {
            get { return Prototype.UseReturnValue; }
        }
        public override string ToString()
        {
            return string.Format(oa.ph.bz(), Text, this.GetType().Name);
        }
    }
}
