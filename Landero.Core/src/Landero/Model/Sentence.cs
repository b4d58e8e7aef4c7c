/*
 * Models one sentence of complements followed by an optional verb. The constructor files each
 * actual complement's expression in argumentTable under its particle and links formal complements
 * and the verb back to the sentence. The factory methods build sentences either from a plain
 * phrase list, resolving the verb from the last meaningful phrase, or from the parser's phrase
 * stack, popping complements and splitting an の-receiver when a verb overload expects one.
 * CallExpression is set later once a procedure is chosen; Subject and ActSubject derive from it.
 * SetParticles and Make can add further argumentTable entries after construction, but never
 * overwrite existing ones.
 */
using System.Collections.Generic;
using App.Delegates;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Rules;

namespace Landero.Model
{
    /// <summary>
    /// 補語と動詞から成る一つの文を表します。
    /// 補語の句は助詞で引け、前に続く文 (「～して」) は <see cref="Former"/> で取得できます。
    /// 動詞のない文 (「AがB」など) では動詞字句は null です。
    /// </summary>
    public class Sentence : SentenceBase, IPrototypeSentence, IComplementsExpression
    {
        private readonly 動詞字句 verbToken;
        private readonly PType scopeType;
        private ProcedureCallExpression callExpression;
        /// <summary>
        /// Starts true and changes only through SetUseReturnValue.
        /// </summary>
        private bool useReturnValue = true;

        internal Sentence(IPhrase[] phrases, 動詞字句 verbToken, PType scopeType)
        {
            // parsedPhrases and argumentTable are inherited; the table is keyed by IPParticle
            // objects, not particle text.
            this.parsedPhrases = phrases;
            this.verbToken = verbToken;
            this.scopeType = scopeType;
            foreach (IPhrase phrase in phrases)
            {
                if (phrase is 実補語句)
                {
                    実補語句 complement = phrase as 実補語句;
                    argumentTable.Store(complement.Particle.Particle, complement.Expression);
                }
                else if (phrase is 形式補語字句)
                {
                    (phrase as 形式補語字句).ParentSentence = this;
                }
            }
            if (verbToken != null)
            {
                verbToken.ParentSentence = this;
            }
        }

        #region 作成

        /// <summary>
        /// 句の並びから文を作ります。最後の句が動詞でなければ、その名前の動詞を探します。
        /// 見つからなければ動詞のない文になります。句がなければ null を返します。
        /// </summary>
        internal static Sentence Create(IList<IPhrase> phrases, IProcedureLookup context)
        {
            // A null or empty list yields null, so callers such as StatementBuilder.AddStatement
            // must check the result.
            if (phrases == null || phrases.Count == 0)
            {
                return null;
            }
            // Works on a copy, so replacing the last element with a verb token leaves the caller's
            // list untouched.
            IPhrase[] array = new IPhrase[phrases.Count];
            phrases.CopyTo(array, 0);

            int last = array.Length - 1;
            // Skips trailing whitespace and newlines, but never past index 0. Example: [Aを, B,
            // newline] stops with last = 1 (B); an all-whitespace list ends with last = 0.
            while (last > 0 && PPhrase.IsWhiteSpaceNewLine(array[last]))
            {
                last--;
            }
            動詞字句 verb = array[last] as 動詞字句;
            動詞語 found;
            // The lookup happens only when that phrase is not already a verb token and a context
            // exists; the match is on its ActualText, and a miss leaves the sentence without a
            // verb.
            if (verb == null && context != null && context.TryGetVerb(array[last].ActualText, out found))
            {
                verb = new 動詞字句(array[last], found);
                array[last] = verb;
            }
            // Without a context the scope type is null.
            return new Sentence(array, verb, context == null ? null : context.DefaultConstruct());
        }

        /// <summary>
        /// 条件などに書かれた句の並びを文として読みます。<see cref="Create(IList{IPhrase}, IProcedureLookup)"/> と同じです。
        /// </summary>
        internal static Sentence Parse(PhraseCollection phrases, IProcedureLookup context)
        {
            return Create(phrases, context);
        }

        /// <summary>
        /// 動詞に合った補語を句の山から取り出し、動詞と合わせて文を作ります。
        /// 補語がなければ (count が 0 なら) 動詞の句をそのまま返します。
        /// </summary>
        /// <param name="phrases">解析済みの句の山。取り出した句はなくなります。</param>
        /// <param name="verbPhrase">動詞の句。</param>
        /// <param name="verb">動詞語。</param>
        /// <param name="context">解析コンテキスト。</param>
        /// <param name="count">動詞に合った補語の数。</param>
        internal static IPhrase Create(PhraseStack phrases, IPhrase verbPhrase, 動詞語 verb, IProcedureLookup context, int count)
        {
            // With no complements, nothing is popped and the verb phrase is returned as is, not as
            // a Sentence.
            if (count == 0)
            {
                return verbPhrase;
            }
            // The stack holds the latest phrase on top; the matched complements are taken off
            // until count of them are found, then put back into source order.
            List<IPhrase> taken = new List<IPhrase>();
            int found = 0;
            // Popping stops once count complements are found or the stack empties. Other phrases
            // popped along the way stay in the sentence without being counted. Example: stack top
            // Bに, space, Aを with count 2 gives taken = [Aを, space, Bに].
            while (found < count && phrases.Count > 0)
            {
                IPhrase phrase = phrases.Pop();
                taken.Insert(0, phrase);
                if (IsComplementPhrase(phrase))
                {
                    found++;
                }
            }
            // Splitting happens before the verb is appended, so only complement phrases are
            // examined.
            SplitReceiver(taken, verb);
            動詞字句 verbToken = verbPhrase as 動詞字句;
            if (verbToken == null)
            {
                // A verb phrase that is not yet a 動詞字句 is wrapped together with the resolved 動詞語.
                verbToken = new 動詞字句(verbPhrase, verb);
            }
            taken.Add(verbToken);
            // context is dereferenced here without a null check, so this overload needs a non-null
            // context.
            return new Sentence(taken.ToArray(), verbToken, context.DefaultConstruct());
        }

        /// <summary>
        /// 「名簿の2と3を交換する」: where a procedure of the verb takes its receiver with の ([自分("の")]) and the particle of
        /// the first complement, that complement 「名簿の2」 is read as the receiver 「名簿の」 and 「2と」.
        /// </summary>
        private static void SplitReceiver(List<IPhrase> taken, 動詞語 verb)
        {
            // Only the first actual complement is considered for a split.
            int index = taken.FindIndex(phrase => phrase is 実補語句);
            実補語句 complement = index == -1 ? null : taken[index] as 実補語句;
            ObjectAccessPhrase access = complement == null ? null : complement.Expression as ObjectAccessPhrase;
            // Only an exact ObjectAccessPhrase or an インデクサアクセス句 qualifies; any other subclass of
            // ObjectAccessPhrase is left unchanged.
            if (access == null || !(access is インデクサアクセス句 || access.GetType() == typeof(ObjectAccessPhrase)))
            {
                return;
            }
            // A null or indefinite receiver type places no constraint on the overload's declaring
            // type in the check below.
            PType receiverType = access.ReceiverPhrase.GetPType();
            // of is the position of the first の token inside the access phrase.
            int of = new List<IPhrase>(access.Phrases).FindIndex(phrase => phrase is 連体詞の字句);
            // A split needs the の and an overload that takes its receiver as an attributive
            // complement, also accepts the complement's particle, and whose declaring type accepts
            // the receiver type.
            if (of == -1 || !verb.Overloads.Exists(o => o.FindReceiverComplement() is IAttributiveComplement && o.ContainsParticle(complement.Particle.Text)
                && (receiverType == null || PType.IsIndefinite(receiverType) || o.DeclaringType.IsAssignable(receiverType))))
            {
                return;
            }
            // Example: phrases [名簿, の, 2] give of = 1, so the receiver is GetRange(0, 1) = [名簿]
            // and the member is GetRange(2, 3 - 1 - 1) = [2].
            List<IPhrase> receiver = new List<IPhrase>(access.Phrases).GetRange(0, of);
            List<IPhrase> member = new List<IPhrase>(access.Phrases).GetRange(of + 1, access.Phrases.Length - of - 1);
            // The の token is re-created as a particle so that the receiver phrase ends with a real
            // 助詞字句.
            助詞字句 particle = new 助詞字句(access.Phrases[of].Text, access.Phrases[of].Range);
            receiver.Add(particle);
            member.Add(complement.Particle);
            taken[index] = new 実補語句(member.ToArray(), access.MemberPhrase, complement.Particle);
            // The member complement overwrites the original slot, and the receiver is inserted
            // before it, which keeps source order.
            taken.Insert(index, new 実補語句(receiver.ToArray(), access.ReceiverPhrase, particle));
        }

        /// <summary>
        /// 動詞の補語として数える句かどうかを判定します。
        /// </summary>
        private static bool IsComplementPhrase(IPhrase phrase)
        {
            // Only these five phrase kinds count toward count in Create; whitespace and anything
            // else is carried along uncounted.
            return phrase is 実補語句 || phrase is 形式補語字句 || phrase is DoubleQuotedPhrase || phrase is 序数詞句 || phrase is 複文句;
        }

        #endregion

        #region 文の情報

        /// <summary>
        /// 動詞字句を取得します。動詞のない文では null です。
        /// </summary>
        public 動詞字句 動詞字句
        {
            get { return verbToken; }
        }

        /// <summary>
        /// 動詞語を取得します。動詞のない文では null です。
        /// </summary>
        public 動詞語 PVerb
        {
            get { return verbToken == null ? null : verbToken.Verb; }
        }

        /// <summary>
        /// 前に続く文 (「～して」の形) を取得します。なければ null です。
        /// </summary>
        public 複文句 Former
        {
            get
            {
                // Returns the first 複文句 in source order.
                foreach (IPhrase phrase in parsedPhrases)
                {
                    if (phrase is 複文句)
                    {
                        return phrase as 複文句;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// この文から選ばれた手順呼び出し式を取得または設定します。
        /// </summary>
        public ProcedureCallExpression CallExpression
        {
            get { return callExpression; }
            set { callExpression = value; }
        }

        /// <summary>
        /// 実行時に選ばれた手順を記録します。解析時に手順が決まっていなかった文は、この手順の呼び出し式を持つようになります。
        /// </summary>
        internal void SetSelectedOverload(手順定義 overload)
        {
            // Fills the call expression only when none was chosen yet; a null overload or an
            // existing expression leaves it unchanged.
            if (callExpression == null && overload != null)
            {
                callExpression = new StaticCallExpression(this, overload);
            }
        }

        /// <summary>
        /// 文が書かれている種類を取得します。
        /// </summary>
        public PType ScopeType
        {
            get { return scopeType; }
        }

        public Sentence BaseSentence
        {
            get { return this; }
        }

        public bool ForRuntime
        {
            get { return false; }
        }

        /// <summary>
        /// 文の値 (手順の戻り値) が使われるかどうかを取得します。文の終わりにある文では偽です。
        /// </summary>
        public bool UseReturnValue
        {
            get { return useReturnValue; }
        }

        /// <summary>
        /// 文の値が使われるかどうかを設定します。
        /// </summary>
        internal void SetUseReturnValue(bool value)
        {
            useReturnValue = value;
        }

        /// <summary>
        /// 手順が働きかける相手 (受け手の補語に書かれた句) の種類を取得します。
        /// </summary>
        internal PType Subject
        {
            get
            {
                // Null when no procedure is chosen or the chosen procedure has no receiver
                // complement; otherwise GetReceiverType resolves the type of the matching phrase.
                手順定義 method = callExpression == null ? null : callExpression.MethodInfo;
                if (method == null || method.レシーバ補語 == null)
                {
                    return null;
                }
                return GetReceiverType(method.レシーバ補語);
            }
        }

        /// <summary>
        /// 手順を持つ種類 (文の主体) を取得します。
        /// </summary>
        internal PType ActSubject
        {
            get
            {
                手順定義 method = callExpression == null ? null : callExpression.MethodInfo;
                return method == null ? null : method.DeclaringType;
            }
        }

        #endregion

        #region 補語

        /// <summary>
        /// 与えられた助詞の名前の一覧を取得します。
        /// </summary>
        public string[] GetParticleNames()
        {
            // Order follows argumentTable's key enumeration.
            return new List<string>(argumentTable.Keys).ToArray();
        }

        public PType GetParameterType(IComplement complement)
        {
            if (complement is 実補語定義型)
            {
                // base: the overload taking 実補語定義型 is SentenceBase's; unqualified, this
                // method would pick itself again (derived-class overloads win) and never return.
                return base.GetParameterType(complement as 実補語定義型);
            }
            return null;
        }

        public bool TryGetPhrase(IComplement complement, out IPhrase phrase)
        {
            if (complement is 実補語定義型)
            {
                // Looks up by the complement's particle through the inherited overload; other
                // complement kinds report no phrase.
                return TryGetPhrase((complement as 実補語定義型).Particle, out phrase);
            }
            phrase = null;
            return false;
        }

        /// <summary>
        /// 助詞の付かない句 (最後の補語より後の句) を、指定した助詞の補語として登録します。
        /// すでにその助詞の補語があれば変えません。
        /// </summary>
        internal void SetParticles(IPParticle[] particles)
        {
            // rest collects the phrases after the last particle, actual complement or 複文句, which
            // resets it. Whitespace and the verb are skipped. Example: [Aを, B, C, verb] leaves
            // rest = [B, C].
            PhraseCollection rest = new PhraseCollection();
            foreach (IPhrase phrase in parsedPhrases)
            {
                if (PPhrase.IsWhiteSpace(phrase) || phrase == verbToken)
                {
                    continue;
                }
                if (phrase is 助詞字句 || phrase is 実補語句 || phrase is 複文句)
                {
                    rest.Clear();
                }
                else
                {
                    rest.Add(phrase);
                }
            }
            // When GetCombinedPhrase gives null, no particle is registered.
            IPhrase argument = rest.GetCombinedPhrase();
            if (argument == null)
            {
                return;
            }
            // The same combined phrase is stored under every particle that is still missing.
            foreach (IPParticle particle in particles)
            {
                if (!argumentTable.ContainsKey(particle))
                {
                    argumentTable.Store(particle, argument);
                }
            }
        }

        /// <summary>
        /// 前に続く文の動詞が予約動詞 (増やす、減らすなど) のとき、その補語をこの文の補語として使えるようにします。
        /// </summary>
        internal void Make(ReservedVerbs verbType)
        {
            // Only actual complements directly in the former sentence's phrases are copied.
            // Particles this sentence already has keep their own expressions, since those were
            // stored first in the constructor.
            複文句 former = Former;
            if (former == null)
            {
                return;
            }
            foreach (IPhrase phrase in former.Phrases)
            {
                if (phrase is 実補語句)
                {
                    実補語句 complement = phrase as 実補語句;
                    if (!argumentTable.ContainsKey(complement.Particle.Particle))
                    {
                        argumentTable.Store(complement.Particle.Particle, complement.Expression);
                    }
                }
            }
        }

        #endregion

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.Sentence; }
        }
    }
}
