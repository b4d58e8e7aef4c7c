/*
 * Pairs an expression with its particle token and keeps the full token run it came from. During
 * construction, each unknown word among those tokens is registered with this phrase through
 * DefinedByRemesh. Rename passes the call to every child token that can be renamed. Replace swaps
 * a token in the array and, when the replaced token is the expression, updates Expression as well.
 */
using System;
using System.Diagnostics;
using System.CodeDom;
using Landero.TypeModel;

namespace Landero.Model
{
    public class 実補語句 : PhraseContainer, IExpressionPhrase, IRefactorableElement
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly IPhrase[] _Phrases;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPhrase _Expression;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly 助詞字句 _Particle;

        /// <summary>
        /// Unknown words register this phrase so that renames can reach it later.
        /// </summary>
        internal 実補語句(IPhrase[] phrases, IPhrase expression, 助詞字句 particle)
        {
            _Phrases = phrases;
            _Expression = expression;
            _Particle = particle;

            // Only the direct entries of phrases are checked here.
            foreach (IPhrase p in phrases)
            {
                if (p is 未知語字句)
                {
                    (p as 未知語字句).DefinedByRemesh(this);
                }
            }
        }

        /// <summary>
        /// For example, expression X and particle P give Phrases {X, P}, and X is registered by the
        /// loop above if it is an unknown word.
        /// </summary>
        internal 実補語句(IPhrase expression, 助詞字句 particle)
            : this(new IPhrase[] { expression, particle }, expression, particle)
        {
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }

        public 助詞字句 Particle
        {
            get { return _Particle; }
        }

        public IPhrase Expression
        {
            get { return _Expression; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.実補語句; }
        }

        /// <summary>
        /// Reports true when any child can be renamed, whatever the child's own result.
        /// </summary>
        public override bool Rename(string oldName, INamedElement namedElement)
        {
            bool ret = false;
            // All refactorable children are visited, so the result is false only when none of them
            // is refactorable.
            foreach (IPhrase ip in this.Phrases)
            {
                if (ip is IRefactorableElement)
                {
                    (ip as IRefactorableElement).Rename(oldName, namedElement);
                    ret = true;
                }
            }
            return ret;
        }


        /// <summary>
        /// Keeps _Expression in step with the phrase array when the expression itself is replaced.
        /// </summary>
        public override void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
            PPhrase.Replace(_Phrases, oldPhrase, newPhrase);
            // _Particle is readonly, so replacing the particle token changes Phrases but not
            // Particle.
            if (_Expression == oldPhrase)
            {
                _Expression = newPhrase;
            }
        }
    }
}
