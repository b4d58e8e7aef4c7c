/*
 * Models two bracketed function-style phrases: a procedure call and a type expression with type
 * arguments. FunctionCallPhrase answers every complement and particle query from the shape of its
 * single ParameterPhrase. A complement container is delegated to, a comma list is indexed by a
 * simple complement's position, and any other phrase stands for index 0 or the GetToKey particle.
 * Its receiver, particle names and base sentence are always null, ForRuntime is false and
 * UseReturnValue is true. ParameteredTypePhrase holds no type of its own and reads and writes it
 * through the type token it was built from.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{
    /// <summary>
    /// 手順呼び出し句を表すクラスです。
    /// </summary>
    public class FunctionCallPhrase : MathFunctionStylePhrase, IPrototypeExpression
    {
        private readonly 動詞字句 _verbPhrase;
        /// <summary>
        /// Read from the verb phrase's Verb at construction and returned by PVerb.
        /// </summary>
        private readonly 動詞語 _verb;
        /// <summary>
        /// Stored as given, null included, and only handed back by ScopeType.
        /// </summary>
        private readonly PType _scopeType;

        internal FunctionCallPhrase(動詞字句 verb, IPhrase parameter, IPhrase[] phrases, PType scopeType)
            : base(verb, parameter, phrases)
        {
            // The verb phrase is also passed to the base as FunctionName.
            _verb = verb.Verb;
            _verbPhrase = verb;
            _scopeType = scopeType;
        }

        public Landero.TypeModel.PType GetReceiverType(Landero.TypeModel.ISelfComplement complement)
        {
            // Returns null for every complement, whatever its kind.
            return null;
        }

        public string[] GetParticleNames()
        {
            return null;
        }

        /// <summary>
        /// この数式型関数の動詞句を取得します。
        /// </summary>
        public 動詞字句 動詞字句
        {
            get { return _verbPhrase; }
        }

        public PType ReceiverType
        {
            get { return null; }
        }

        /// <summary>
        /// 述語の情報を含んだ<see cref="動詞語"/>型の値を取得します。
        /// </summary>
        public 動詞語 PVerb
        {
            get
            {
                return _verb;
            }
        }

        public PType ScopeType
        {
            get { return _scopeType; }
        }

        public bool ForRuntime
        {
            get { return false; }
        }

        public Sentence BaseSentence
        {
            get { return null; }
        }

        public bool Contains(IComplement complement)
        {
            // The checks run in order, so a container or comma list decides before the
            // complement's kind is looked at. For example, with a three-element comma list, a
            // simple complement at index 2 is present and one at index 3 is not.
            if (ParameterPhrase is ComplementContainer)
            {
                return (ParameterPhrase as ComplementContainer).Contains(complement);
            }
            else if (ParameterPhrase is カンマ列挙句)
            {
                カンマ列挙句 list = ParameterPhrase as カンマ列挙句;
                ISimpleComplement simpleComp = complement as ISimpleComplement;
                int count = list.GetElementCount();
                // For a comma list, only simple complements whose index is within the element
                // count are present.
                return simpleComp != null && simpleComp.Index < count;
            }
            else if (complement is IAttributiveComplement)
            {
                // An attributive complement matches any parameter.
                return this.ParameterPhrase != null;
            }
            else if (complement is ISimpleComplement)
            {
                // This test does not look at ParameterPhrase, so index 0 counts as present
                // whenever the parameter is neither a container nor a comma list.
                return (complement as ISimpleComplement).Index == 0;
            }
            return false;
        }

        public PType GetParameterType(IComplement complement)
        {
            if (complement is 実補語定義型)
            {
                // The cast picks the 実補語定義型 overload below instead of calling this method again.
                return GetParameterType(complement as 実補語定義型);
            }
            else if (complement is ISimpleComplement)
            {
                ISimpleComplement comp = complement as ISimpleComplement;
                // A simple complement's own declared type wins. ParameterPType is tried first,
                // then the managed ParameterType wrapped as a PType, and a complement with neither
                // gives null.
                if (comp.ParameterPType != null)
                {
                    return comp.ParameterPType;
                }
                else if (comp.ParameterType != null)
                {
                    return PTypeManaged.GetInstance(comp.ParameterType);
                }
            }
            return null;
        }

        public PType GetParameterType(実補語定義型 complement)
        {
            // A complement with the particle from GetToKey takes the whole parameter's type.
            if (complement.Particle.Text == Strings.GetToKey() && this.ParameterPhrase != null)
            {
                return this.ParameterPhrase.GetPType();
            }
            else if (this.ParameterPhrase is ComplementContainer)
            {
                // Other particles are looked up by the container. A comma list or single phrase
                // gives null here.
                return (this.ParameterPhrase as ComplementContainer).GetParameterType(complement);
            }
            return null;
        }

        public bool Contains(IPParticle particle)
        {
            IPhrase c;
            // The found phrase is thrown away, because only whether one exists matters.
            return TryGetPhrase(particle, out c);
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            if (ParameterPhrase is ComplementContainer)
            {
                // A complement container handles all particles itself; otherwise only the GetToKey
                // particle maps to the parameter.
                return (ParameterPhrase as ComplementContainer).TryGetPhrase(particle, out phrase);
            }
            else if (particle.Text == Strings.GetToKey() && this.ParameterPhrase != null)
            {
                phrase = this.ParameterPhrase;
                return true;
            }
            phrase = null;
            return false;
        }

        public int ComplementCount
        {
            get
            {
                // The count mirrors the parameter's shape. A comma list of three gives 3, a single
                // phrase gives 1, and no parameter gives 0.
                if (ParameterPhrase is ComplementContainer)
                {
                    return (ParameterPhrase as ComplementContainer).ComplementCount;
                }
                else if (ParameterPhrase is カンマ列挙句)
                {
                    return (ParameterPhrase as カンマ列挙句).GetElementCount();
                }
                else if (ParameterPhrase != null)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        public int FormalComplementCount
        {
            get
            {
                // Only a container has formal complements, so a comma list reports 0 here even
                // when ComplementCount is above 0.
                if (ParameterPhrase is ComplementContainer)
                {
                    return (ParameterPhrase as ComplementContainer).FormalComplementCount;
                }
                else
                {
                    return 0;
                }
            }
        }

        public bool UseReturnValue
        {
            get { return true; }
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            // Attributive complements are handled before the container check, so a container never
            // sees them through this method.
            if (complement is IAttributiveComplement)
            {
                // This returns true even when ParameterPhrase is null.
                phrase = ParameterPhrase;
                return true;
            }
            else if (ParameterPhrase is ComplementContainer)
            {
                return (ParameterPhrase as ComplementContainer).TryGetPhrase(complement, out phrase);
            }
            else if (complement is ISimpleComplement)
            {
                // The cast selects the ISimpleComplement overload rather than calling this one
                // again.
                return this.TryGetPhrase(complement as ISimpleComplement, out phrase);
            }
            // A call written with brackets writes no other complement (an ordinal, 「1列を」).
            phrase = null;
            return false;
        }

        public bool TryGetPhrase(ISimpleComplement comp, out IPhrase phrase)
        {
            // The same reference as comp, under a second name.
            ISimpleComplement simpleComp = comp;
            if (ParameterPhrase is カンマ列挙句)
            {
                IPhrase[] phrases = (ParameterPhrase as カンマ列挙句).GetElements();
                int index = comp.Index;
                // An index past the end, such as 3 in a three-element list, falls through to the
                // false result.
                if (index < phrases.Length)
                {
                    phrase = phrases[index];
                    return true;
                }
            }
            else if (simpleComp.Index == 0)
            {
                // A null ParameterPhrase still reaches here, so true can come with a null phrase.
                phrase = ParameterPhrase;
                return true;
            }
            phrase = null;
            return false;
        }

        internal PType[] GetParameterPTypes()
        {
            // Uses the cached element list from the base class, so a comma list gives one type per
            // element.
            IPhrase[] elements = GetElements();
            List<PType> types = new List<PType>();
            // With no parameter, an empty array is returned instead of null.
            if (elements != null)
            {
                foreach (IPhrase element in elements)
                {
                    // Each element's type is added as returned, so a null type keeps its position
                    // in the array.
                    types.Add(element.GetPType());
                }
            }
            return types.ToArray();
        }
    }

    /// <summary>
    /// 型引数を持つ型表現の句を表します。
    /// 例：Array(Of Integer)
    /// </summary>
    public class ParameteredTypePhrase : MathFunctionStylePhrase, IPTypeToken , IPendingType
    {
        private readonly IPTypeToken _declaredType;

        internal ParameteredTypePhrase(IPTypeToken typeToken, IPhrase parm, IPhrase[] phrases)
            : base(typeToken, parm, phrases)
        {
            // The type token is also the base FunctionName, and the type is read from it each
            // time.
            _declaredType = typeToken;
        }

        public override PType GetPType()
        {
            // Gives the same value as LanderoType. Both read the token on every call, so a type
            // set later through SetPendingType shows up here.
            return this._declaredType.LanderoType;
        }

        public PType LanderoType
        {
            get
            {
                return this._declaredType.LanderoType;
            }
        }

        public IPTypeToken TypeToken
        {
            get
            {
                return this._declaredType;
            }
        }

        public void SetPendingType(PType ptype)
        {
            // Passes the resolved type to the type token, which is where LanderoType is read
            // from.
            this._declaredType.SetPendingType(ptype);
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                // Overrides the MathFunctionStyle kind the base class reports, so callers can tell
                // a type expression from a call.
                return PhraseTypes.ParameteredType;
            }
        }
    }
}
