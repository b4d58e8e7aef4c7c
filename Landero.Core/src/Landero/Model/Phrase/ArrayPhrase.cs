/*
 * Array literal held between two bracket tokens. The constructor walks the inner phrases once. It
 * drops spaces, remarks and newlines, turns a comma that directly follows another comma into a
 * null element, and keeps every other phrase as an element. While doing so it tracks whether all
 * elements share one PType. If they do, the array type is built from that element type; otherwise
 * it stays null. Phrases returns the brackets with the raw inner phrases, while ActualPhrases
 * holds only the elements.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
using Landero.Parser;

namespace Landero.Model.Phrase
{
    /// <summary>
    /// 配列リテラルネを表現します。
    /// </summary>
	public class ArrayPhrase : PhraseContainer, IExpressionPhrase, IConstantPhrase
    {
        #region フィールド (5)

        private readonly BracketToken _start;
        private readonly BracketToken _end;
        private readonly IPhrase[] _phrases;
        private readonly IPhrase[] _allPhrases;
        public readonly IPhrase[] ActualPhrases;
        private bool mixed;
        private PTypeArray arrayType;

        #endregion フィールド

        #region コンストラクタ (1)

        internal ArrayPhrase(BracketToken start, IPhrase[] phrases, BracketToken end)
        {
            this._phrases = phrases;
            this._start = start;
            this._end = end;
            List<IPhrase> actual = new List<IPhrase>(phrases.Length);
            IPhrase lastOne = null;
            PType resultType = null;
            foreach (IPhrase p in phrases)
            {
                // Skipped phrases do not update lastOne, so in "1, ,2" the space between the
                // commas is ignored and a null element is still added.
                if (p is ISpaceRemarkToken
                    || p.PhraseType == PhraseTypes.NewLineToken) continue;
                if (p.PhraseType == PhraseTypes.CommaToken)
                {
                    // Only a comma right after another comma adds an element. "1,,2" gives 1,
                    // null, 2, while a leading comma adds nothing.
                    if (lastOne != null && lastOne.PhraseType == PhraseTypes.CommaToken)
                    {
                        actual.Add(null);
                    }
                }
                else
                {
                    actual.Add(p);
                    // PTypes are compared by reference. The first element sets resultType. A later
                    // element with a different PType sets mixed and clears resultType, and after
                    // that no further checks are made. With element types A, A, B, the third
                    // element sets mixed.
                    if (!mixed && resultType != p.GetPType())
                    {
                        if (resultType == null) resultType = p.GetPType();
                        else
                        {
                            mixed = true;
                            resultType = null;
                        }
                    }
                }
                lastOne = p;
            }
            // With no elements, resultType is still null and Instantiate receives null.
            if (!mixed)
            {
                arrayType = PTypeArray.Instantiate(resultType, false);
            }
            this.ActualPhrases = actual.ToArray();
            // The capacity is two more than the inner count, for the opening and closing brackets.
            PhraseCollection all = new PhraseCollection(this._phrases.Length + 2);
            all.Add(start);
            all.AddRange(this._phrases);
            all.Add(end);
            _allPhrases = all.ToArray();
        }

        #endregion コンストラクタ

        #region プロパティ (5)

        public override IPhrase[] Phrases
        {
            get { return _allPhrases; }
        }

        public PTypeArray ArrayPType
        {
            get { return arrayType; }
        }

        #endregion プロパティ

        public override Landero.TypeModel.PType GetPType()
        {
            return arrayType;
        }

        #region IPhrase メンバ (2)

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ArrayPhrase; }
        }

        #endregion IPhrase メンバ

        #region Object メンバ

        public override string ToString()
        {
            return String.Format("{0}({1})", this.Text, this.GetType().Name);
        }
        #endregion
    }
}
