/*
 * Holds a generic type name as a target phrase plus the raw token phrases of its type-argument
 * list. GetElements drops whitespace, newlines, commas and operator tokens, makes each remaining
 * phrase its own element, and caches the result on its first call. GetElementCount returns the
 * cached length when there is one and otherwise counts without caching. For example, tokens A,
 * comma, space, B give elements {A, B} and a count of 2.
 */
using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// ジェネリック型名句です
    /// </summary>
    public class ジェネリック型名句 : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase[] _Phrases;
        private IPhrase[] _Elements;
        /// <summary>
        /// Target is kept apart from _Phrases, and the filtering below reads only _Phrases.
        /// </summary>
        internal readonly IPhrase Target;

        internal ジェネリック型名句(IPhrase target, IPhrase[] phrases)
        {
            this.Target = target;
            _Phrases = phrases;
        }

        /// <summary>
        /// 要素型の句を取得します
        /// </summary>
        public IPhrase[] GetElements()
        {
            // Filled on the first call and reused afterwards, so every caller gets the same array
            // instance.
            if (_Elements == null)
            {
                PhraseCollection container = new PhraseCollection();
                foreach (IPhrase p in _Phrases)
                {
                    if (PPhrase.IsWhiteSpaceNewLine(p))
                    {
                        continue;
                    }
                    else if (p.PhraseType == PhraseTypes.カンマ字句)
                    {
                        continue;
                    }
                    else if (p is IOperator)
                    {
                        continue;
                    }
                    container.Add(p);
                }
                _Elements = container.ToArray();
            }
            return _Elements;
        }

        public int GetElementCount()
        {
            if (_Elements != null)
            {
                return _Elements.Length;
            }

            // This uncached count skips the same phrases as GetElements, so it matches
            // GetElements().Length.
            int count = 0;
            foreach (IPhrase p in _Phrases)
            {
                if (PPhrase.IsWhiteSpaceNewLine(p))
                {
                    continue;
                }
                else if (p.PhraseType == PhraseTypes.カンマ字句)
                {
                    continue;
                }
                else if (p is IOperator)
                {
                    continue;
                }
                count++;
            }
            return count;
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ジェネリック型名句; }
        }

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }
    }
}
