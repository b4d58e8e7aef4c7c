/*
 * Base for a parsed sentence: the phrases in source order sit in parsedPhrases, and argumentTable
 * maps each particle's text to the phrase bound to it. The lookup members (GetPhrase,
 * TryGetPhrase, Contains, the indexers, GetParameterType, GetReceiverType) answer from the table,
 * while the counting and text members scan parsedPhrases. Procedure resolution checks candidate
 * complements with Contains, and once a procedure is chosen BindDefaultArgument can add the phrase
 * for its default particle. Replace keeps both structures in step when a phrase is swapped.
 */
namespace Landero.Model
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using Phrase;
    using TypeModel;
    using RuntimeModel;

    /// <summary>
    /// 文を表すクラス。
    /// </summary>
    public abstract class SentenceBase : PhraseContainer, IRefactorableElement, IComplementOwner, IStatement
    {
        /// <summary>
        /// 文の命令語と各句を連結させた文字列。
        /// </summary>
        protected string statement;

        /// <summary>
        /// provides statement and its phrases and argument in the sentence.
        /// </summary>
        protected IPhrase[] parsedPhrases;

        /// <summary>
        /// 助詞文字列がkey,句がvalueのテーブル。存在しない文字列を与えたら
        /// nullを返す。
        /// </summary>
        protected ParticleTable<IPhrase> argumentTable =
            new ParticleTable<IPhrase>();


        /// <summary>
        /// 初期化
        /// </summary>
        protected SentenceBase()
        {
        }

        /// <summary>
        /// 句を取得する。
        /// </summary>
        /// <param name="particle">助詞の文字列</param>
        /// <returns>句</returns>
        public IPhrase GetPhrase(string particle)
        {
            // String overloads convert the text with PParticle.Create and then use the same table
            // lookup as the particle overloads.
            return this.GetPhrase(PParticle.Create(particle));
        }

        /// <summary>
        /// 句を取得する。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <returns>句</returns>
        public IPhrase GetPhrase(IPParticle particle)
        {
            IPhrase phrase;
            // A particle with no entry yields null rather than an exception.
            if (this.argumentTable.TryGetEntry(particle, out phrase))
            {
                return phrase;
            }
            return null;
        }

        /// <summary>
        /// 句を取得する。
        /// </summary>
        /// <param name="particle">助詞の文字列</param>
        /// <returns>句</returns>
        public bool TryGetPhrase(string particle, out IPhrase phrase)
        {
            return this.TryGetPhrase(PParticle.Create(particle),
                out phrase);
        }

        /// <summary>
        /// 句を取得する。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <returns>句</returns>
        public bool TryGetPhrase(IPParticle particle, out IPhrase phrase)
        {
            return this.argumentTable.TryGetEntry(particle, out phrase);
        }

        /// <summary>
        /// 助詞が存在するかどうかを取得する。
        /// </summary>
        /// <param name="particleString">助詞</param>
        /// <returns>助詞が存在するかどうか</returns>
        public bool Contains(string particleString)
        {
            return this.argumentTable.ContainsKey(
                PParticle.Create(particleString));
        }

        /// <summary>
        /// 助詞が存在するかどうかを取得する。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <returns>助詞が存在するかどうか</returns>
        public bool Contains(IPParticle particle)
        {
            return this.argumentTable.ContainsKey(particle);
        }

        /// <summary>
        /// 補語が一致するかどうかを検査する。
        /// </summary>
        /// <param name="complement">補語</param>
        /// <returns>一致するかどうか</returns>
        public bool Contains(IComplement complement)
        {
            bool result = false;

            // Each kind of complement has its own test; a complement of none of the listed kinds
            // never matches and returns false.
            if (complement is 形式補語定義)
            {
                var item = complement as 形式補語定義;
                // Formal complements are matched by their text in the phrase list, not through the
                // particle table.
                return this.ContainsFormal(item.NamePart);
            }
            else if (complement is SelfOrdinalComplement)
            {
                var item = complement as SelfOrdinalComplement;
                IPhrase iphrase;
                // A self-ordinal complement matches when its particle holds a 主序数詞句 whose ordinal
                // CompareOrdinal accepts.
                if (this.argumentTable.TryGetEntry(item.Particle,
                    out iphrase) &&
                    iphrase is 主序数詞句)
                {
                    var phrase = iphrase as 主序数詞句;
                    result = item.CompareOrdinal(phrase);
                }
                // With its position left out (-1), the receiver takes the ordinal's particle: 「文から「いぬ」を後ろから探す」.
                else if (iphrase != null && !(iphrase is 序数詞句) && !item.IsEssential)
                {
                    result = true;
                }
            }
            else if (complement is SelfAttributiveIndicatorComplement)
            {
                var item = complement as SelfAttributiveIndicatorComplement;
                IPhrase iphrase;
                if (this.argumentTable.TryGetEntry(item.Particle,
                    out iphrase) &&
                    iphrase is ObjectAccessPhrase)
                {
                    result = true;
                }
            }
            else if (complement is OrdinalComplement)
            {
                var item = complement as OrdinalComplement;
                IPhrase iphrase;
                // An ordinal complement needs a 序数詞句 under its particle with an accepted ordinal;
                // any other phrase there fails.
                if (this.argumentTable.TryGetEntry(item.Particle,
                    out iphrase) &&
                    iphrase is 序数詞句)
                {
                    var phrase = iphrase as 序数詞句;
                    result = item.CompareOrdinal(phrase);
                }
            }
            else if (complement is 実補語定義)
            {
                var item = complement as 実補語定義;
                IPhrase iphrase;
                // A real complement only needs its particle to be present, whatever phrase it
                // carries.
                result = this.argumentTable.TryGetEntry(item.Particle,
                    out iphrase);
            }
            return result;
        }

        /// <summary>
        /// テキストにより、指定した文字列に一致する助詞句が含まれるかどうかを
        /// 検査する。
        /// </summary>
        /// <param name="namePart">使用テキスト</param>
        /// <returns>検査結果</returns>
        public bool ContainsFormal(string namePart)
        {
            bool result = false;
            // The comparison is against each formal phrase's ActualText as written, and the first
            // match ends the scan.
            for (int i = 0; i < this.parsedPhrases.Length; ++i)
            {
                IPhrase phrase = this.parsedPhrases[i];
                if (phrase is 形式補語字句)
                {
                    var item = phrase as 形式補語字句;
                    if (namePart == item.ActualText)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// 指定した補語に対する句の型を可能ならば返す。
        /// </summary>
        /// <param name="complement">補語</param>
        /// <returns>引数型あるいはnull</returns>
        public PType GetParameterType(実補語定義型 complement)
        {
            IPhrase param;
            if (this.argumentTable.TryGetEntry(complement.Particle, out param) && 
                param != null)
            {
                // For an ordinal complement the type comes from the ordinal's index expression,
                // not from the whole ordinal phrase.
                if (complement is OrdinalComplement &&
                    param is 序数詞句)
                {
                    return (param as 序数詞句).Index.GetPType();
                }

                return param.GetPType();
            }
            return null;
        }

        public PType GetReceiverType(ISelfComplement complement)
        {
            IPhrase param;
            // The complement is cast to 実補語定義型 to read its particle, so callers must pass
            // complements of that kind.
            if (this.argumentTable.TryGetEntry(((実補語定義型)complement).Particle, out param) && param != null)
            {
                var selfOrdinal = complement as SelfOrdinalComplement;
                var recvOrdinal = param as 主序数詞句;
                // When a self-ordinal complement accepts the 主序数詞句 bound to it, the receiver type
                // is that of the phrase being indexed; otherwise it is the bound phrase's own
                // type.
                if (selfOrdinal != null &&
                    recvOrdinal != null &&
                    selfOrdinal.CompareOrdinal(recvOrdinal))
                {
                    return (param as 主序数詞句).ReceiverPhrase.GetPType();
                }
                return param.GetPType();
            }
            return null;
        }


        /// <summary>
        /// 所持する助詞の一覧を通知する。
        /// </summary>
        /// <param name="list">成功時に文字列が追加される</param>
        public void EnumerateParticles(List<IPParticle> list)
        {
            // Setting Capacity below the list's current Count throws, so the list should hold no
            // more items than the table has entries. Each string key is turned back into a
            // particle object.
            list.Capacity = this.argumentTable.Count;
            foreach (var kvp in this.argumentTable)
            {
                list.Add(PParticle.Create(kvp.Key));
            }
        }


        /// <summary>
        /// 手続きを得るためにかかわる型を取得する。
        /// 常にnullを返す。
        /// </summary>
        public PType ReceiverType
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// 引数の助詞を決定する
        /// </summary>
        /// <param name="methodInfo">使用する手続き</param>
        internal void BindDefaultArgument(手順定義 methodInfo)
        {
            // Procedures without a default particle leave the table untouched.
            if (methodInfo.DefaultParticle == null)
            {
                return;
            }

            // A single-phrase sentence binds that phrase to the default particle directly,
            // whatever kind of phrase it is.
            if (this.parsedPhrases.Length == 1)
            {
                this._Add(methodInfo.DefaultParticle,
                    this.parsedPhrases[0]);
                return;
            }

            var collection = new PhraseCollection();

            for (int i = 0; i < this.parsedPhrases.Length; ++i)
            {
                IPhrase phrase = this.parsedPhrases[i];
                // Whitespace phrases neither join the collection nor clear it.
                if (PPhrase.IsWhiteSpace(phrase))
                {
                    continue;
                }

                // Each particle or complement phrase clears the collection, so only the run of
                // phrases after the last one is kept. For example, A, を, B, C binds the
                // combination of B and C to the default particle.
                if (phrase is 助詞字句 || phrase is 実補語句)
                {
                    collection.Clear();
                }
                else
                {
                    collection.Add(phrase);
                }
            }

            // If the combined phrase is null, _Add removes the default particle's entry.
            this._Add(methodInfo.DefaultParticle,
                collection.GetCombinedPhrase());
        }


        /// <summary>
        /// 助詞を置き，句を登録する。
        /// nullの場合は削除する。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <param name="phrase">句</param>
        void _Add(IPParticle particle, IPhrase phrase)
        {
            // Entries are keyed by the particle's text, matching the string keys that
            // EnumerateParticles turns back into particles.
            if (phrase != null)
            {
                this.argumentTable[particle.Text] = phrase;
                return;
            }
            this.argumentTable.RemoveParticle(particle);
        }

        /// <summary>
        /// 指定した句を置き換える。
        /// </summary>
        /// <param name="oldPhrase">古い句</param>
        /// <param name="newPhrase">新しい句</param>
        public override void Replace(IPhrase oldPhrase, IPhrase newPhrase)
        {
            // Replacing a phrase with itself does nothing.
            if (oldPhrase == newPhrase)
            {
                return;
            }

            // The base class swaps the phrase in the phrase list before the particle table is
            // updated.
            base.Replace(oldPhrase, newPhrase);

            // Entries that pointed at the old phrase are gathered in a separate table and written
            // back after the loop, so argumentTable is not changed while it is being enumerated.
            // Other entries are updated in place when they can contain the old phrase.
            var table = new ParticleTable<IPhrase>();

            foreach (var pair in this.argumentTable)
            {
                var phrase = pair.Value;
                if (phrase == oldPhrase)
                {
                    table[pair.Key] = newPhrase;
                    continue;
                }
                else if (phrase is IRefactorableElement)
                {
                    (phrase as IRefactorableElement).Replace(oldPhrase, newPhrase);
                }
                else if (phrase is IPhraseContainer)
                {
                    var item = phrase as IPhraseContainer;
                    PPhrase.Replace(item.Phrases, oldPhrase, newPhrase);
                }
            }

            // When no entry pointed at the old phrase directly, there is nothing to write back.
            if (table.Count == 0)
            {
                return;
            }

            foreach (var pair in table)
            {
                this.argumentTable[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// 助詞で、句を取得する。
        /// </summary>
        /// <param name="particleString">助詞</param>
        /// <returns>助詞に関連付けられた句</returns>
        public string this[string particleString]
        {
            get { return this[PParticle.Create(particleString)]; }
        }

        /// <summary>
        /// 助詞で、句を取得する。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <returns>助詞に関連付けられた句</returns>
        public string this[IPParticle particle]
        {
            get {
                // A null particle, or a particle with no phrase, gives null; otherwise the
                // phrase's source text is returned.
                if (particle == null)
                {
                    return null;
                }

                IPhrase phrase;
                if (this.argumentTable.TryGetEntry(particle, out phrase) &&
                    phrase != null)
                {
                    return phrase.ActualText;
                }
                return null;
            }
        }

        /// <summary>
        /// 句一覧へのアクセスを提供する。
        /// </summary>
        public override IPhrase[] Phrases
        {
            get
            {
                return this.parsedPhrases;
            }
        }


        /// <summary>
        /// 文字列表現を取得する。
        /// </summary>
        public override string Text
        {
            get
            {
                // The text is built from parsedPhrases on first use and cached in statement.
                if (this.statement == null)
                {
                    this.statement =
                        PPhrase.ToString(this.parsedPhrases);
                }
                return this.statement;
            }
        }

        /// <summary>
        /// 引数の個数を取得する。
        /// </summary>
        public virtual int ComplementCount
        {
            get
            {
                int count = 0;
                // Particles, real complement phrases and formal complement phrases each count as
                // one. For example, X, を, a formal complement, Y gives 2.
                for (int i = 0; i < this.parsedPhrases.Length; ++i)
                {
                    var phrase = this.parsedPhrases[i];
                    if (phrase is 助詞字句)
                    {
                        ++count;
                        continue;
                    }
                    else if (phrase is 実補語句)
                    {
                        ++count;
                        continue;
                    }
                    else if (phrase is 形式補語字句)
                    {
                        ++count;
                        continue;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// 形式補語の個数を取得する。
        /// </summary>
        public int FormalComplementCount
        {
            get
            {
                int count = 0;
                // Counts only formal complement phrases, a subset of what ComplementCount counts.
                for (int i = 0; i < this.parsedPhrases.Length; ++i)
                {
                    if (this.parsedPhrases[i] is 形式補語字句)
                    {
                        ++count;
                    }
                }

                return count;
            }
        }

        /// <summary>
        /// 補語の文字列一覧を取得する。
        /// </summary>
        public string[] GetComplementStrings()
        {
            var result = new List<string>();
            // Only formal and real complement phrases contribute their Text, in sentence order;
            // bare particle phrases are skipped.
            for (int i = 0; i < this.parsedPhrases.Length; ++i)
            {
                var phrase = this.parsedPhrases[i];
                if (phrase is 形式補語字句)
                {
                    result.Add(phrase.Text);
                }
                else if (phrase is 実補語句)
                {
                    result.Add(phrase.Text);
                }
            }
            return result.ToArray();
        }
 
        /// <summary>
        /// 文字列とデバッグ用情報を付加した文字列を返す。
        /// </summary>
        public override string ToString()
        {
            // The result is the sentence text, then the concrete type name in parentheses, then
            // the start line number after a colon.
            return string.Format("{0}({1}):{2}",
                Text, GetType().Name, Range.Start.LineNo);
        }

        /// <summary>
        /// 助詞字句に一致する助詞を持った助詞テキストを取得する。
        /// ただし、「の」の場合は常に「の」を返す。
        /// </summary>
        /// <param name="particle">助詞</param>
        /// <returns>対象の助詞句に一致する助詞字句のテキスト</returns>
        public string GetParticleString(IPParticle particle)
        {
            // 「の」 is returned as is, without scanning the phrases.
            if (particle.Text == "の")
            {
                return particle.Text;
            }

            string result = null;
            for (int i = 0; i < this.parsedPhrases.Length; ++i)
            {
                var phrase = parsedPhrases[i];
                if (phrase is 実補語句)
                {
                    var item = phrase as 実補語句;
                    // The first complement or particle phrase, in sentence order, whose particle
                    // text the given particle contains supplies the result; the result stays null
                    // if none does.
                    if (particle.Contains(item.Particle.Text))
                    {
                        result = item.Particle.Text;
                        break;
                    }
                }
                else if (phrase is 助詞字句)
                {
                    var item = phrase as 助詞字句;
                    if (particle.Contains(item.Text))
                    {
                        result = item.Text;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// ActualTextを実装する。
        /// ただし、改行の直前の空白は含まれないことに注意。
        /// </summary>
        public override string ActualText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < this.parsedPhrases.Length; ++i)
                {
                    var phrase = this.parsedPhrases[i];

                    // Every phrase other than whitespace followed by a newline contributes its
                    // ActualText in order.
                    if (!PPhrase.IsWhiteSpaceNewLine(phrase))
                    {
                        sb.Append(phrase.ActualText);                        
                    }
                }
                return sb.ToString();
            }
        }
    }
}
