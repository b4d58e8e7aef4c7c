/*
 * A mutable list of phrases used while the tree is built. Its helpers collapse the list into one
 * phrase or one type, count the non-whitespace entries, compute its range and text, and replace
 * phrases at any nesting depth. Collapsing goes through PPhrase: GetSinglePhrase keeps layout
 * phrases, while GetPhraseFast removes them first.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
using Landero.Naked;

namespace Landero.Model
{

	/// <summary>
	/// 字句を入れておくコレクションです。
	/// </summary>
	public class PhraseCollection :
        List<IPhrase>
    {
        #region コンストラクタ

        /// <summary>
		/// デフォルトコンストラクタ
		/// </summary>
        public PhraseCollection()
        {
        }

        /// <summary>
		/// 初期容量を指定するコンストラクタ
		/// </summary>
        public PhraseCollection(int capacity)
            : base(capacity)
        {
        }

        /// <summary>
		/// 字句を初期設定するもの
		/// </summary>
        public PhraseCollection(params IPhrase[] phrases)
            : base(phrases)
        {
        }

        /// <summary>
		/// 字句を初期設定するもの
		/// </summary>
        public PhraseCollection(IEnumerable<IPhrase> collection)
            : base(collection)
        {
        }

        #endregion コンストラクタ

        /// <summary>
        /// 一つの字句だけを追加するもの
        /// </summary>
        internal void SetSinglePhrase(IPhrase phrase)
        {
            // Clears before adding, so afterwards the collection holds exactly this phrase.
            this.Clear();
            this.Add(phrase);
        }

        /// <summary>
        /// 木を構築するときに中身の字句を置換する。
        /// </summary>
        internal void ReplacePhrase(IPhrase oldPhrase, IPhrase newPhrase)
        {
            // Works like PPhrase.Replace but without its ProcedureCallExpression case. Direct
            // matches are swapped in the list, refactorable elements replace inside themselves,
            // and other containers are searched recursively.
            if (oldPhrase == newPhrase) return;

            for (int i = 0; i < this.Count; i++)
            {
                IPhrase phrase = this[i];
                if (phrase == oldPhrase)
                {
                    this[i] = newPhrase;
                }
                else if (phrase is IRefactorableElement)
                {
                    (phrase as IRefactorableElement).Replace(oldPhrase, newPhrase);
                }
                else if (phrase is IPhraseContainer)
                {
                    PPhrase.Replace((phrase as IPhraseContainer).Phrases, oldPhrase, newPhrase);
                }
            }
        }

        /// <summary>
        /// 一つだけな時はそのまま返す。
        /// </summary>
        internal PType GetSinglePType()
        {
            // A single entry answers directly, even if it is whitespace. Otherwise exactly one
            // non-whitespace phrase must exist: a second one resets the result to null, and a
            // first one with no type stops early with null. Example: [space, X] gives X's type,
            // and [X, space, Y] gives null. Line breaks and indents are not whitespace for this
            // test, so they count as phrases.
            if (this.Count == 1)
                return this[0].GetPType();
            PType first = null;
            foreach (IPhrase phrase in this)
            {
                if (!(PPhrase.IsWhiteSpace(phrase)))
                {
                    if (first != null)
                    {
                        first = null;
                        break;
                    }
                    first = phrase.GetPType();
                    if (first == null)
                        break;
                }
            }
            return first;
        }

        /// <summary>
        /// 一つだけな時はそのまま返す。
        /// </summary>
        internal IPhrase GetSinglePhrase()
        {
            // Layout phrases are kept. More than one entry goes to PPhrase.CreatePhrase, which
            // yields a ParseErrorPhrase or an 未知語字句.
            if (this.Count == 0)
                return null;
            if (this.Count == 1)
                return this[0];
            return PPhrase.CreatePhrase(this);
        }

        internal IPhrase GetPhraseFast()
        {
            // Drops comments, spaces, indents and line breaks before collapsing; returns null when
            // nothing is left.
            return PPhrase.CreateActualPhrase(this);
        }

        public CodeRange GetRange()
        {
            return PPhrase.GetRange(this);
        }

        /// <summary>
        /// Whitespaceを含まない字句の数
        /// </summary>
        internal int ValidPhraseCount
        {
            get
            {
                // Counts the entries that are not comments, spaces or single-line comments, so
                // line breaks and indents are counted.
                int result = 0;
                foreach (IPhrase phrase in this)
                {
                    if (!(PPhrase.IsWhiteSpace(phrase)))
                        result++;
                }
                return result;
            }
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public override string ToString()
        {
            return PPhrase.ToString(this);
        }

        internal IPhrase[] ToSuitableArray()
        {
            // An empty collection gives null rather than an empty array.
            if (this.Count == 0)
                return null;
            return this.ToArray();
        }
    }
}
