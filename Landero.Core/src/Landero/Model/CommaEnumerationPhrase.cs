/*
 * Holds a comma-separated run of phrases and splits it into elements on demand. GetElements skips
 * whitespace and newline phrases, combines the phrases between commas into one phrase per element,
 * and caches the array. GetElementCount counts the same groups without combining anything. Once
 * the cache exists, it returns the cached length.
 */
using Landero.Model.Phrase;

namespace Landero.Model
{
    /// <summary>
    /// バインダに複数の変数を代入する場合のバインダ句です
    /// </summary>
    public class カンマ列挙句 : PhraseContainer, IExpressionPhrase
    {
        private readonly IPhrase[] _Phrases;
        /// <summary>
        /// Null until GetElements runs for the first time. After that it holds the cached result,
        /// which is returned on every later call.
        /// </summary>
        private IPhrase[] _Elements;

        internal カンマ列挙句(IPhrase[] phrases)
        {
            _Phrases = phrases;
        }

        #region IPhrase メンバ

        public IPhrase[] GetElements()
        {
            if (_Elements == null)
            {
                PhraseCollection container = new PhraseCollection();

                PhraseCollection phrase = new PhraseCollection();
                //空白とカンマを削除した句で演算する
                foreach (IPhrase p in _Phrases)
                {
                    if (PPhrase.IsWhiteSpaceNewLine(p))
                    {
                        continue;
                    }
                    if (p.PhraseType == PhraseTypes.カンマ字句)
                    {
                        // Each comma closes the current group, even an empty one. For "a , b", the
                        // comma emits the group for a, and b is added after the loop.
                        container.Add(phrase.GetCombinedPhrase());
                        phrase.Clear();
                    }
                    else
                    {
                        phrase.Add(p);
                    }
                }

                // A trailing comma leaves nothing pending, so "a, b," yields two elements, not
                // three.
                if (phrase.Count != 0)
                {
                    container.Add(phrase.GetCombinedPhrase());
                }
                _Elements = container.ToArray();
            }
            return _Elements;
        }

        /// <summary>
        /// Before caching, this counts comma-separated groups the same way as GetElements(),
        /// so it matches GetElements().Length.
        /// </summary>
        public int GetElementCount()
        {
            if (_Elements != null)
            {
                return _Elements.Length;
            }

            // Each comma adds one group, and pending records content after the last comma. For "a
            // , b": the comma makes count 1, b sets pending, and the result is 2. For "a, b," the
            // result is also 2.
            int count = 0;
            bool pending = false;
            foreach (IPhrase p in _Phrases)
            {
                if (PPhrase.IsWhiteSpaceNewLine(p))
                {
                    continue;
                }
                else if (p.PhraseType == PhraseTypes.カンマ字句)
                {
                    count++;
                    pending = false;
                    continue;
                }
                pending = true;
            }
            return pending ? count + 1 : count;

        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.カンマ列挙句; }
        }

        #endregion

        public override IPhrase[] Phrases
        {
            get { return _Phrases; }
        }
    }
}
