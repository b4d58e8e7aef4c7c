/*
 * Groups the phrases of a call's complements so that they can be looked up by particle or by
 * complement definition. The constructor makes a single pass: particle-tagged complements go into
 * a particle table, formal complements are counted, and the trailing phrases without a particle
 * become the default argument. That default may also be registered under the default particle of
 * one of the verb's overloads. The lookup, type and count members read only the table, the counts
 * and the default argument, except ContainsFormal, which rescans the raw phrases.
 */
using System.Collections.Generic;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 補語の句 (「Aを」「Bで」など) の並びを、助詞で引けるようにまとめた句です。
    /// 助詞の付かない句は既定の引数 (DefaultArgument) になります。
    /// </summary>
    public class ComplementContainer : PhraseContainer, IExpressionPhrase, IComplementsExpression
    {
        private readonly IPhrase[] phrases;
        /// <summary>
        /// Keyed by particle text; a later complement with the same particle overwrites the earlier
        /// entry but is still counted in realCount.
        /// </summary>
        private readonly ParticleTable<IPhrase> argumentTable = new ParticleTable<IPhrase>();
        private readonly IPhrase defaultArgument;
        private readonly int realCount;
        private readonly int formalCount;

        /// <summary>
        /// 補語の句の並びと、それを受ける動詞 (分からなければ null) から作ります。
        /// </summary>
        internal ComplementContainer(IPhrase[] phrases, 動詞語 verb)
        {
            this.phrases = phrases;

            // Phrases after the last particle or complement, with no particle of their own, make
            // the default argument.
            PhraseCollection rest = new PhraseCollection();
            foreach (IPhrase phrase in phrases)
            {
                // These tokens are skipped without breaking the run of default-argument phrases.
                if (PPhrase.IsWhiteSpaceNewLine(phrase) || phrase.PhraseType == PhraseTypes.カンマ字句 || phrase.PhraseType == PhraseTypes.コロン字句)
                {
                    continue;
                }
                if (phrase is 実補語句)
                {
                    実補語句 complement = phrase as 実補語句;
                    argumentTable[complement.Particle.Text] = complement.Expression;
                    realCount++;
                    // Each particle-bearing phrase clears the pending run, so only phrases after
                    // the last one survive: for 「Aを Bで C」 only C remains.
                    rest.Clear();
                }
                else if (phrase is 形式補語字句)
                {
                    formalCount++;
                    rest.Clear();
                }
                else if (phrase is 助詞字句)
                {
                    // A bare particle token is not stored, but it still ends the run before it.
                    rest.Clear();
                }
                else
                {
                    rest.Add(phrase);
                }
            }
            defaultArgument = rest.GetCombinedPhrase();

            // The default argument also answers to the default particle of the verb's procedures.
            if (defaultArgument != null && verb != null)
            {
                // Overloads are tried in order, and the first one whose default particle is not
                // yet given wins; the break means the default argument is registered under at most
                // one extra particle.
                foreach (手順定義 overload in verb.Overloads)
                {
                    IPParticle particle = overload.DefaultParticle;
                    if (particle != null && !argumentTable.ContainsKey(particle))
                    {
                        argumentTable[particle.Text] = defaultArgument;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 助詞の付かない既定の引数を取得します。なければ null です。
        /// </summary>
        public IPhrase DefaultArgument
        {
            get { return defaultArgument; }
        }

        /// <summary>
        /// 補語の数 (助詞の付いた補語、形式補語、既定の引数) を取得します。
        /// </summary>
        public int ComplementCount
        {
            // Two particle complements, one formal complement and a default argument give 2 + 1 +
            // 1 = 4; a default registered under a particle is not counted twice.
            get { return realCount + formalCount + (defaultArgument != null ? 1 : 0); }
        }

        /// <summary>
        /// 形式補語の数を取得します。
        /// </summary>
        public int FormalComplementCount
        {
            get { return formalCount; }
        }

        public bool Contains(IPParticle particle)
        {
            return argumentTable.ContainsKey(particle);
        }

        /// <summary>
        /// 指定した補語に当たる句があるかどうかを判定します。
        /// </summary>
        public bool Contains(IComplement complement)
        {
            IPhrase phrase;
            if (complement is IAttributiveComplement)
            {
                // Attributive complements map to the default argument, not to the table.
                return defaultArgument != null;
            }
            if (complement is 形式補語定義)
            {
                return ContainsFormal((complement as 形式補語定義).NamePart);
            }
            if (complement is OrdinalComplement)
            {
                // The phrase under the particle must be an ordinal phrase whose ordinal compares
                // equal; a plain phrase under the same particle does not count.
                return argumentTable.TryGetEntry((complement as OrdinalComplement).Particle, out phrase)
                    && phrase is 序数詞句
                    && (complement as OrdinalComplement).CompareOrdinal(phrase as 序数詞句);
            }
            if (complement is 実補語定義型)
            {
                return argumentTable.TryGetEntry((complement as 実補語定義型).Particle, out phrase);
            }
            return false;
        }

        /// <summary>
        /// 指定した文字列の形式補語があるかどうかを判定します。
        /// </summary>
        public bool ContainsFormal(string namePart)
        {
            foreach (IPhrase phrase in phrases)
            {
                // Exact comparison of the formal token's actual text with the name part.
                if (phrase is 形式補語字句 && phrase.ActualText == namePart)
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return argumentTable.TryGetEntry(particle, out phrase);
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            // Only attributive complements and 実補語定義型 resolve; any other kind gives false with a
            // null phrase.
            if (complement is IAttributiveComplement)
            {
                phrase = defaultArgument;
                return defaultArgument != null;
            }
            if (complement is 実補語定義型)
            {
                return argumentTable.TryGetEntry((complement as 実補語定義型).Particle, out phrase);
            }
            phrase = null;
            return false;
        }

        /// <summary>
        /// 指定した補語に与えられた句の型を返します。序数詞の補語では番号の式の型です。
        /// </summary>
        public PType GetParameterType(IComplement complement)
        {
            IPhrase phrase;
            // The null check also covers a table entry that holds null.
            if (!TryGetPhrase(complement, out phrase) || phrase == null)
            {
                return null;
            }
            if (complement is OrdinalComplement && phrase is 序数詞句)
            {
                // For an ordinal, the type of its index expression is returned instead of the
                // ordinal phrase's own type.
                return (phrase as 序数詞句).Index.GetPType();
            }
            return phrase.GetPType();
        }

        /// <summary>
        /// 受け手の補語に与えられた句の型を返します。主序数詞句ならその受け手の型です。
        /// </summary>
        public PType GetReceiverType(ISelfComplement complement)
        {
            IPhrase phrase;
            if (!TryGetPhrase(complement, out phrase) || phrase == null)
            {
                return null;
            }
            if (phrase is 主序数詞句)
            {
                // A 主序数詞句 yields its receiver's type rather than its own.
                return (phrase as 主序数詞句).ReceiverPhrase.GetPType();
            }
            return phrase.GetPType();
        }

        /// <summary>
        /// 与えられた助詞の名前の一覧を返します。
        /// </summary>
        public string[] GetParticleNames()
        {
            // Keys include a default particle registered by the constructor.
            return new List<string>(argumentTable.Keys).ToArray();
        }

        public override IPhrase[] Phrases
        {
            get { return phrases; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.ComplementContainer; }
        }
    }
}
