/*
 * A mutable list of phrases or preambles whose helpers mostly delegate to PPhrase: in-place
 * substitution of one phrase by another, resolving the type of the single significant phrase,
 * combining the list into one phrase, and computing its range. Entries for which
 * PPhrase.IsWhiteSpace is true are skipped by the type and count helpers.
 */
namespace Landero.Model.Phrase
{
    using System;
    using System.Collections.Generic;
    using Landero;
    using Landero.Model;
    using Landero.TypeModel;

    //     前文または句の集合。
    //     <see cref="T:System.Collections.Generic.List`1">静的配列</see>クラスから継承し、
    //     特に不変となることはありません。ここで扱えるものは、句または前文のインスタンス。
    public class PhraseCollection : List<IPhrase>
    {
        //     <see cref="T:Landero.Model.Phrase.PhraseCollection" />クラスの新しいインスタンスを初期化します。
        public PhraseCollection()
        {
        }

        //     <see cref="T:Landero.Model.Phrase.PhraseCollection" />クラスの新しいインスタンスを初期化します。
        //     <param name="capacity">初期容量。</param>
        public PhraseCollection(int capacity) : base(capacity)
        {
        }

        //     <see cref="T:Landero.Model.Phrase.PhraseCollection" />クラスの新しいインスタンスを初期化します。
        //     <param name="phrases">最初に得られる句の配列。</param>
        public PhraseCollection(params IPhrase[] phrases) : base(phrases)
        {
        }

        //     <see cref="T:Landero.Model.Phrase.PhraseCollection" />クラスの新しいインスタンスを初期化します。
        //     <param name="collection">最初に得られる句の集合。</param>
        public PhraseCollection(IEnumerable<IPhrase> collection) : base(collection)
        {
        }

        //     全ての句を取り除き、指定した句だけを持つ集合にします。
        //     <param name="phrase">唯一の句。</param>
        internal void ReplaceWith(IPhrase phrase)
        {
            // Clear runs before Add, so the list ends up holding exactly the given phrase,
            // whatever it held before.
            Clear();
            Add(phrase);
        }

        //     句の配置交換を行います。
        //     <param name="phr0">交換される句。</param>
        //     <param name="phr1">交換する新句。</param>
        internal void Replace2(IPhrase phr0, IPhrase phr1)
        {
            // Swapping a phrase with itself changes nothing, so the scan is skipped.
            if (phr0 == phr1)
            {
                return;
            }
            // Every matching element is replaced, not only the first. Other elements that are
            // refactorable or are phrase containers get the same substitution passed down to them.
            for (int i = 0; i < Count; i++)
            {
                IPhrase phr2 = base[i];
                if (phr2 == phr0)
                {
                    base[i] = phr1;
                }
                else if ((phr2 is IRefactorableElement))
                {
                    (phr2 as IRefactorableElement).Replace(phr0, phr1);
                }
                else if ((phr2 is IPhraseContainer))
                {
                    // The refactorable check comes first, so an element implementing both
                    // interfaces goes only through its own Replace and never through
                    // PPhrase.Replace.
                    global::Landero.Model.PPhrase.Replace((phr2 as IPhraseContainer).Phrases, phr0, phr1);
                }
            }
        }

        //     空白を除いた唯一の句の型を取得します。
        //     唯一の句の型。該当しない場合はnull。
        internal PType ResolvePType()
        {
            // A single element returns its type directly, even when that element is whitespace.
            if (Count == 1)
            {
                return base[0].GetPType();
            }
            // Otherwise exactly one non-whitespace phrase with a non-null type must exist. For
            // [space, A, space] the result is A's type, while [A, space, B] returns null when it
            // reaches B. A list of only whitespace leaves the result null.
            PType result = null;
            foreach (IPhrase phrase in this)
            {
                if (!PPhrase.IsWhiteSpace(phrase))
                {
                    if (result != null)
                    {
                        return null;
                    }
                    result = phrase.GetPType();
                    if (result == null)
                    {
                        return null;
                    }
                }
            }
            return result;
        }

        //     集合を具象句へと変換します。
        //     具象句。空の場合はnull。
        internal IPhrase GetCombinedPhrase()
        {
            // An empty list yields null and a single element is returned unwrapped. Only two or
            // more phrases are combined into a new phrase by PPhrase.CreatePhrase.
            if (Count == 0)
            {
                return null;
            }
            if (Count == 1)
            {
                return base[0];
            }
            return PPhrase.CreatePhrase((System.Collections.Generic.ICollection<IPhrase>)this);
        }

        //     集合を一つの句にまとめて得ます。
        //     句。
        internal IPhrase GetCollapsedPhrase() => PPhrase.CreateActualPhrase(this);

        //     本体の範囲を取得します。
        //     本体の範囲。
        public CodeRange GetRange() => PPhrase.GetRange(this);

        //     本体中の空白でない句の個数を取得します。
        //     空白でない句の個数。
        internal int CountNonWhiteSpace()
        {
            int num = 0;
            foreach (IPhrase phrase in this)
            {
                if (!PPhrase.IsWhiteSpace(phrase))
                {
                    num++;
                }
            }
            return num;
        }

        //     このインスタンスの文字列による表記を返します。
        //     String型の値。
        public override string ToString() => PPhrase.ToString((System.Collections.Generic.ICollection<IPhrase>)this);
    }
}
