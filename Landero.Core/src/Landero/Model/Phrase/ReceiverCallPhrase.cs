/*
 * Call phrase with an explicit receiver: it holds the receiver, the call token, the prototype
 * expression it wraps and the children array given at construction. Most IPrototypeExpression
 * members forward to the prototype, and the receiver type comes from the receiver phrase. The
 * result type waits on a ProcedureCallExpression that is assigned later through CalleeExpression.
 */
using System;

using System.Collections.Generic;
using Landero.TypeModel;

namespace Landero.Model.Phrase
{
    public class ReceiverCallPhrase : PhraseContainer, IPrototypeExpression
    {
        public readonly IPhrase Receiver;

        internal readonly CallToken CallToken;

        //内包される式
        public readonly IPrototypeExpression Prototype;

        /// <summary>
        /// Returned as it is by Phrases; the array passed to the constructor is shared, not copied.
        /// </summary>
        private IPhrase[] _Phrases;

        private ProcedureCallExpression _CalleeExpression;

        internal ReceiverCallPhrase(IPhrase receiver, CallToken callToken, IPrototypeExpression prototype, IPhrase[] phrases)
        {
            this.Receiver = receiver;
            this.CallToken = callToken;
            this.Prototype = prototype;

            _Phrases = phrases;
        }

        public override IPhrase[] Phrases
        {
            get
            {
                return _Phrases;
            }
        }

        /// <summary>
        /// Assigned after construction; until then, or while its MethodInfo is unresolved, GetPType
        /// returns null.
        /// </summary>
        internal ProcedureCallExpression CalleeExpression
        {
            get
            {
                return _CalleeExpression;
            }
            set
            {
                _CalleeExpression = value;
            }
        }

        public override PhraseTypes PhraseType
        {
            get
            {
                return PhraseTypes.ReceiverCallPhrase;
            }
        }


        public override PType GetPType()
        {
            if (_CalleeExpression == null
                || _CalleeExpression.MethodInfo == null)
            {
                return null;
            }
            // Once the callee is resolved, the phrase's type is the called method's return value
            // type.
            return _CalleeExpression.MethodInfo.ReturnValueType;
        }

        /// <summary>
        /// Membership, parameter types, particles, complement counts and the verb are answered by
        /// the wrapped prototype alone.
        /// </summary>
        public bool Contains(IComplement complement)
        {
            return this.Prototype.Contains(complement);
        }

        public PType GetParameterType(IPParticle particle)
        {
            return Prototype.GetParameterType(particle);
        }

        public PType GetReceiverType(IReceiverComplement complement, bool ordinal)
        {
            // Both arguments are ignored; every query gets the receiver phrase's type.
            return this.ReceiverType;
        }

        public PType ReceiverType
        {
            get
            {
                // A missing receiver gives a null type rather than an exception.
                if (Receiver == null)
                {
                    return null;
                }
                return Receiver.GetPType();
            }
        }

        public void EnumerateParticles(List<IPParticle> list)
        {
            this.Prototype.EnumerateParticles(list);
        }

        public int ComplementCount
        {
            get
            {
                return Prototype.ComplementCount;
            }
        }

        public int FormalComplementCount
        {
            get
            {
                return Prototype.FormalComplementCount;
            }
        }

        public IPhrase VerbPhrase
        {
            get
            {
                return Prototype.VerbPhrase;
            }
        }

        public 動詞語 PVerb
        {
            get
            {
                return Prototype.PVerb;
            }
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return Prototype.TryGetPhrase(particle, out phrase);
        }


        public override string ToString()
        {
            return string.Format("{0}({1})", this.Text, this.GetType().Name);
        }
    }
}
