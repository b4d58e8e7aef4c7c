/*
 * A last-in-first-out stack of phrases whose helpers read the contents back in push order,
 * reversing the top-first enumeration. Some of these helpers pop every element and so empty the
 * stack.
 */
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using System.Collections.Generic;
using System.Linq;

namespace Rules;

internal class PhraseStack : Stack<IPhrase>
{
    public PhraseStack()
    { }

    public PhraseStack(PhraseStack copy) : base(copy)
    { }

    #region プロトタイプ関係
    /// <summary>この実体の範囲。</summary>
    internal CodeRange GetRange() => PPhrase.GetRange(this.Reverse().ToArray());

    internal void SetSingle(IPhrase phrase)
    {
        Clear();
        Push(phrase);
    }

    internal PhraseCollection ToPhraseCollection()
    {
        var counts = new PhraseCollection(Count);
        // Popping and inserting each item at index 0 rebuilds push order and leaves the stack
        // empty.
        while (Count > 0)
        {
            counts.Insert(0, Pop());
        }
        return counts;
    }
    #endregion

    #region IPhrase 配列化
    /// <summary>格納されている中身について、要素が積まれた順に句を並べた配列を返す。</summary>
    /// <returns>句配列</returns>
    public IPhrase[] ToPhraseArray()
    {
        if (Count == 0)
        {
            return new IPhrase[0];
        }

        // Filling the array from its last slot while popping puts the first-pushed phrase at index
        // 0 and empties the stack.
        IPhrase[] phrs = new IPhrase[Count];
        int i = Count;
        while (Count > 0)
        {
            i--;
            phrs[i] = Pop();
        }
        return phrs;
    }
    #endregion

    #region 集合 - 唯一値
    internal IPhrase GetCombined() // 全ての句を一つの句にまとめて取得します。
    {
        if (Count == 0)
        {
            return null;
        }
        if (Count == 1)
        {
            IPhrase phr2 = Peek();
            // A lone 実補語句 is unwrapped, and its inner phrases are combined instead of returning
            // the wrapper.
            if (((phr2 is 実補語句)))
            {
                return PPhrase.CreatePhrase((phr2 as 実補語句).Phrases);
            }
            return phr2;
        }
        IPhrase[] phrs = ToArray();
        IPhrase[] phrs2 = new IPhrase[phrs.Length];
        int i = phrs.Length;
        // ToArray is top-first, so copying backwards restores push order without popping. Pushing
        // A, B, C gives [C, B, A], and i=2,1,0 then writes A, B, C into slots 0, 1, 2.
        do
        {
            i--;
            phrs2[phrs.Length - i - 1] = phrs[i];
        }
        while (i != 0);
        return PPhrase.CreatePhrase(phrs2);
    }
    #endregion

    internal int CountNonWhiteSpace()
    {
        int num = 0;
        foreach (IPhrase phr in ToArray())
        {
            if (!PPhrase.IsWhiteSpace(phr))
            {
                num++;
            }
        }
        return num;
    }

    internal int CountSignificantItems()
    {
        int num = 0;
        foreach (var phr in ToArray())
        {
            if (!PPhrase.IsWhiteSpaceNewLine(phr) && phr.PhraseType != PhraseTypes.カンマ字句)
            {
                num++;
            }
        }
        return num;
    }

    internal IPhrase PopUntilWhiteSpace()
    {
        if (Count == 0)
        {
            return null;
        }
        PhraseCollection phrs = new PhraseCollection();
        // Pops until a whitespace phrase is on top, which stays on the stack. If the top is
        // already whitespace, the collection stays empty and null is returned.
        while (Count > 0 && !PPhrase.IsWhiteSpace(Peek()))
        {
            phrs.Insert(0, Pop());
        }
        return phrs.GetCombinedPhrase();
    }
}
