/*
 * Represents one script sentence that ends in a verb, split into argument phrases keyed by their
 * particle. An instance is built either from alternating argument and particle strings plus a
 * final verb string, or by the two Create factories, which scan an existing token list backwards
 * to find the verb and the default argument just before it. All three paths end in ParsePhrases,
 * which walks the tokens forward once to fill argumentTable and parsedPhrases for the queries,
 * Text and Position to read. The particle "に" is stored and looked up under the key "へ"
 * throughout, so both spellings reach the same argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Landero.Model
{
    using Landero.RuntimeModel;
    using Landero.TypeModel;
    using Landero.Model.Phrase;
    using Landero.Parser;
    
    /// <summary>
    /// スクリプト内に記述された動詞で終わる文章を解釈するクラスです。
    /// </summary>
    public class JpExpression : ICallExpression, IExpressionPhrase
    {
        /// <summary>
        /// この文章（※中途の※）で使われている動詞を表します。
        /// </summary>
        動詞語 pVerb = null;

        /// <summary>
        /// 文章をそのまま取得します。
        /// </summary>
        protected string statement;

        /// <summary>
        /// 解析された文章です。
        /// </summary>
        protected IPhrase[] parsedPhrases;

        /// <summary>
        /// 格助詞を引数にして対応する文章を返すテーブルです。
        /// </summary>
        protected Dictionary<string, IPhrase> argumentTable;

        /// <summary>
        /// 動詞
        /// </summary>
        /// <remarks>
        /// ex.) 「動詞を終了する。」の場合、「終了する。」
        /// </remarks>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected IPhrase verbPhrase;

        /// <summary>
        /// Holds the tokens between the verb and the nearest particle or argument end before it, as
        /// found by the Create factories. The string constructor leaves it null, and Create(verb,
        /// ...) leaves it null when no such boundary exists.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        protected IPhrase defaultArgument;

        /// <summary>
        /// Filled lazily by Position from parsedPhrases, or set directly by GetPhrasesBefore to the
        /// span of the tokens it gathered.
        /// </summary>
        CodePosition position;

        /// <summary>
        /// 式を初期化します。
        /// </summary>
        /// <param name="parser"></param>
        /// <param name="scope"></param>
        /// <param name="statements"></param>
        internal JpExpression(ScriptParser parser, ParseScope scope, params string[] statements)
            : this()
        {
            // statements alternates argument text and particle, with the verb as the last entry.
            // For example {"A", "を", "B", "に", V} yields tokens A, を, B, に, V and statement
            // "AをBにV", because the loop stops once fewer than two entries remain.
            var sb = new StringBuilder();
            var list = new List<string>();
            var pps = new PhraseList();
            int i;
            for (i = 0; i < statements.Length - 1; i += 2)
            {
                sb.Append(statements[i]);
                // Each argument string is parsed on its own in the given scope, while the particle
                // is wrapped directly as a 助詞字句.
                pps.Add(parser.ParseInto(statements[i], scope));
                sb.Append(statements[i + 1]);
                pps.Add(new 助詞字句(statements[i + 1]));
                list.Add(statements[i + 1]);
            }
            var verb = statements[statements.Length - 1];
            sb.Append(verb);
            動詞語 verbTag;
            // A registered verb keeps its 動詞語 so ParsePhrases can check which particles and
            // wording it accepts. An unregistered verb becomes an UnknownVerbToken and leaves
            // pVerb null, which makes ParsePhrases treat every particle as an argument boundary.
            if (scope.Context.References.Registry.TryGet(verb, out verbTag))
            {
                verbPhrase = new 動詞字句(verb, verbTag);
                pVerb = verbTag;
            }
            else
            {
                verbPhrase = new UnknownVerbToken(verb);
            }
            pps.Add(verbPhrase);
            statement = sb.ToString();
            if (pps.Count == 0)
            {
                return;
            }

            // verbPhrase must be set first, since ParsePhrases recognises the verb by reference
            // equality with it.
            ParsePhrases(pps, scope.Context.References);
        }

        /// <summary>
        /// Scans from the end, skipping spaces and line breaks. The first 動詞字句 met becomes the
        /// verb, and the tokens between it and the nearest preceding particle or ArgumentEndToken
        /// become defaultArgument; for X, を, Y, V this takes V as verb and Y as defaultArgument. If
        /// a particle comes before any 動詞字句, the tokens after it form the verb and must name a
        /// registered verb. An empty list throws ArgumentNullException.
        /// </summary>
        internal static JpExpression Create(IList<IPhrase> phrases, ReferenceCollection references)
        {
            if (phrases.Count == 0)
                throw new ArgumentNullException("phrases");

            var expression = new JpExpression();
            var hasArgument = false;
            IPhrase viewableVerb = null;
            var list = new LinkedList<IPhrase>();
            for (var i = phrases.Count - 1; i > -1; i--)
            {
                var pp = phrases[i];
                if (pp is ISpaceRemarkToken || pp is 改行字句)
                    continue;

                if (pp is 助詞字句 || pp is ArgumentEndToken)
                {
                    hasArgument = false;
                    if (viewableVerb == null)
                    {
                        viewableVerb = PPhrase.CreatePhrase(list);
                        break;
                    }
                    expression.defaultArgument = PPhrase.CreatePhrase(list);
                    break;
                }
                var pvt = pp as 動詞字句;
                if (pvt != null && viewableVerb == null)
                {
                    viewableVerb = pp;
                    expression.pVerb = pvt.Verb;
                    list.Clear();
                    continue;
                }
                // An unknown verb or type token with no boundary before it makes the factory
                // return null below; reaching a boundary clears the flag.
                if (pp is UnknownVerbToken || pp is TypeToken)
                {
                    hasArgument = true;
                }
                list.AddFirst(pp);
            }
            if (viewableVerb == null)
                return null;

            // pVerb is still null when the verb came from the particle branch. It is then looked
            // up by text, and an unregistered text yields null.
            if (expression.pVerb == null)
            {
                references.Registry.TryGet(viewableVerb.Text, out expression.pVerb);
                if (expression.pVerb == null)
                    return null;
            }
            if (hasArgument)
                return null;

            expression.verbPhrase = viewableVerb;
            expression.ParsePhrases(phrases, references);
            return expression;
        }

        /// <summary>
        /// Uses a caller-supplied verb token. The backward scan only collects the trailing tokens
        /// after the last particle, ArgumentEndToken or TerminatorToken into defaultArgument. A
        /// null or unregistered verb yields null, and an empty list throws ArgumentNullException.
        /// </summary>
        internal static JpExpression Create(IPhrase verb, IList<IPhrase> phrases, ReferenceCollection references)
        {
            if (phrases.Count == 0)
                throw new ArgumentNullException("parameters");

            var expression = new JpExpression();
            var list = new PhraseList();
            for (var i = phrases.Count - 1; i > -1; i--)
            {
                var phrase = phrases[i];
                if (phrase is ISpaceRemarkToken || phrase is 改行字句)
                    continue;

                if (phrase is 助詞字句 || phrase is ArgumentEndToken || phrase is TerminatorToken)
                {
                    expression.defaultArgument = list.CreateParsedPhrase();
                    break;
                }
                list.Insert(0, phrase);
            }
            if (verb == null)
                return null;
            
            if (expression.pVerb == null)
            {
                references.Registry.TryGet(verb.Text, out expression.pVerb);
                if (expression.pVerb == null)
                    return null;
            }
            
            expression.verbPhrase = verb;
            expression.ParsePhrases(phrases, references);
            return expression;
        }

        private JpExpression()
        {
            argumentTable = new Dictionary<string, IPhrase>(ParticleComparer.Instance);
        }

        /// <summary>
        /// list holds the pending tokens of the argument being read, and list2 the output sequence.
        /// verbParsed becomes true once a nested expression has been read since the last accepted
        /// particle, which turns off the ParseError checks below.
        /// </summary>
        private void ParsePhrases(IList<IPhrase> phrases, ReferenceCollection references)
        {
            var list = new PhraseList();
            var list2 = new PhraseList(phrases.Count);
            var verbParsed = false;
            for (var i = 0; i < phrases.Count; i++)
            {
                var phrase = phrases[i];
                // Spaces and line breaks flush the pending tokens and are copied through in place.
                if (phrase is ISpaceRemarkToken || phrase is 改行字句)
                {
                    if (list.Count != 0)
                    {
                        list2.AddRange(list);
                        list.Clear();
                    }
                    list2.Add(phrase);
                    continue;
                }
                if (phrase == verbPhrase)
                {
                    // When the pending text matches wording the verb expects before itself, the
                    // tokens are wrapped in a ParseError. Contains(IComplement) matches such
                    // entries against FormalComplement text, and ComplementCount counts them.
                    if (!verbParsed && list.Count != 0)
                    {
                        var statement = list.ToString();
                        if (pVerb != null && pVerb.ContainsBeforeString(statement))
                        {
                            list.Add(phrase);
                            var phrase2 = new ParseError(statement, list.CreateRarsedStatement());
                            list.Clear();
                            list2.Add(phrase2);
                        }
                    }
                    list.Add(phrase);
                    continue;
                }
                // An argument end flushes the pending tokens unchanged, after the same ParseError
                // check made without any particle text.
                if (phrase is ArgumentEndToken) {
                    if (list.Count != 0)
                    {
                        if (!verbParsed)
                        {
                            var statement = list.ToString();
                            if (pVerb != null && pVerb.ContainsBeforeString(statement))
                            {
                                list2.Add(new ParseError(statement, list.CreateRarsedStatement()));
                                list.Clear();
                            }
                        }
                        if (list.Count != 0)
                        {
                            list2.AddRange(list);
                            list.Clear();
                        }
                    }
                    list2.Add(phrase);
                    continue;
                }
                if (phrase is 助詞字句 || phrase is KeywordToken || phrase is TerminatorToken)
                {
                    var particle = phrase.Text;

                    if (!verbParsed && list.Count != 0)
                    {
                        // Here the particle is part of the checked wording; for example, pending
                        // text A followed by を is checked as "Aを".
                        var statement = list.ToString() + particle;
                        if (pVerb != null && pVerb.ContainsBeforeString(statement))
                        {
                            list.Add(phrase);
                            list2.Add(new ParseError(statement, list.CreateRarsedStatement()));
                            list.Clear();
                            continue;
                        }
                    }

                    // A particle the verb does not take after an argument stays as ordinary text
                    // inside the pending argument instead of ending it.
                    if (pVerb != null && !pVerb.ContainsAfterParticle(particle))
                    {
                        list.Add(phrase);
                        continue;
                    }

                    string key;
                    if (particle == "に")
                    {
                        key = "へ";
                    }
                    else
                    {
                        key = particle;
                    }
                    // Keywords and terminators acting as particles are replaced by a 助詞字句 with the
                    // same text and position, so later scans that test for 助詞字句 find them.
                    if (!(phrase is 助詞字句))
                    {
                        phrase = new 助詞字句(particle, phrase.Position);
                    }
                    // A particle with nothing before it still registers its key with a null value.
                    // Contains and TryGetPhrase then report it, while GetPhrase and the indexer
                    // return null.
                    if (list.Count == 0)
                    {
                        argumentTable[key] = null;
                        list2.Add(phrase);
                    }
                    else
                    {
                        IPhrase phrase3;
                        if (list.Count == 1)
                        {
                            phrase3 = list[0];
                        }
                        else
                        {
                            // Several pending tokens are combined by PPhrase.Parse. A null result
                            // still stores the key but adds no phrase to the output.
                            phrase3 = PPhrase.Parse(list, references);
                        }
                        argumentTable[key] = phrase3;
                        if (phrase3 != null)
                        {
                            list2.Add(phrase3);
                        }
                        list2.Add(phrase);
                    }
                    list.Clear();
                    verbParsed = false;
                    // Following argument ends, spaces and line breaks are copied through. On the
                    // first other token, i steps back so the outer increment lands on it; for A,
                    // を, space, B, the space is copied and B is read next by the outer loop.
                    for (i++; i < phrases.Count; i++)
                    {
                        phrase = phrases[i];
                        if (phrase is ArgumentEndToken || phrase is ISpaceRemarkToken || phrase is 改行字句)
                        {
                            list2.Add(phrase);
                            continue;
                        }
                        else
                        {
                            i--;
                            break;
                        }
                    }
                    continue;
                }
                list.Add(phrase);
                verbParsed = verbParsed || phrase is IExpressionPhrase;
            }
            list2.AddRange(list);

            if (phrases.Count == 0)
                throw new ArgumentNullException("phrases");

            this.parsedPhrases = list2.ToArray();
        }

        /// <summary>
        /// Returns null both for an absent particle and for one recorded without tokens;
        /// TryGetPhrase tells the two apart.
        /// </summary>
        public IPhrase GetPhrase(string particle)
        {
            if (particle == "に")
                particle = "へ";

            IPhrase phrase;
            if (argumentTable.TryGetValue(particle, out phrase))
            {
                return phrase;
            }
            return null;
        }

        public bool TryGetPhrase(string particle, out IPhrase phrase)
        {
            if (particle == "に")
                particle = "へ";

            return argumentTable.TryGetValue(particle, out phrase);
        }

        /// <summary>
        /// Gathers the tokens before the first 助詞字句 with this text, or all tokens when none
        /// matches, flattening PhraseGroup and nested JpExpression contents and dropping spaces and
        /// line breaks. A single token is returned as it is; otherwise the tokens are rebuilt with
        /// Create, which throws when nothing was gathered.
        /// </summary>
        public IPhrase GetPhrasesBefore(string particle, ReferenceCollection references)
        {
            if (particle == "に")
                particle = "へ";

            var phrases = new PhraseList(parsedPhrases.Length);
            int i;
            for (i = 0; i < parsedPhrases.Length; i++)
            {
                var phrase = parsedPhrases[i];
                if (phrase is 助詞字句 && phrase.Text == particle)
                    break;

                if (phrase is ISpaceRemarkToken || phrase is 改行字句)
                {
                    continue;
                }
                var pp = phrase as PhraseGroup;
                if (pp != null)
                {
                    phrases.AddRange(pp.Phrases);
                    continue;
                }
                var exp = phrase as JpExpression;
                if (exp != null)
                {
                    phrases.AddRange(exp.Phrases);
                    continue;
                }
                phrases.Add(phrase);
            }
            if (phrases.Count == 1)
            {
                return phrases[0];
            }
            // Create returns null when no registered verb is found, and null is then returned.
            var result = JpExpression.Create(phrases, references);
            if (result != null)
                result.position = PPhrase.CreateCodePosition(phrases);
            return result;
        }

        public bool Contains(string particle)
        {
            if (particle == "に")
                particle = "へ";
            
            return argumentTable.ContainsKey(particle);
        }

        /// <summary>
        /// A FormalComplement matches a ParseError entry whose text equals its particle text. A
        /// ParameterComplement matches when any of its particles is a key, with "に" read as "へ".
        /// Any other complement gives false.
        /// </summary>
        public bool Contains(IComplement complement)
        {
            var result = false;
            if (complement is FormalComplement)
            {
                foreach (var phrase in parsedPhrases)
                {
                    if (phrase is ParseError && complement.ParticleText == phrase.Text)
                    {
                        result = true;
                        break;
                    }
                }
            }
            else if (complement is ParameterComplement)
            {
                var para = complement as ParameterComplement;
                foreach (var particle in para.Particles)
                {
                    string key;
                    if (particle == "に")
                        key = "へ";
                    else
                        key = particle;

                    if (argumentTable.ContainsKey(key))
                    {
                        result = true;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only methods with a default particle are affected. With one parsed phrase, that phrase
        /// is the argument. Otherwise the tokens after the last 助詞字句 are kept, skipping space and
        /// remark tokens; for example, A, を, B, V keeps B and V.
        /// </summary>
        internal void ApplyDefaultArgument(PMethodInfo method)
        {
            if (method.DefaultParticle != null)
            {
                if (parsedPhrases.Length == 1)
                {
                    this.SetArgument(method.DefaultParticle, this.parsedPhrases[0]);
                }
                else
                {
                    var list = new PhraseList();
                    foreach (var phrase in this.parsedPhrases)
                    {
                        if (phrase is ISpaceRemarkToken)
                            continue;

                        if (phrase is 助詞字句)
                        {
                            list.Clear();
                            continue;
                        }
                        list.Add(phrase);
                    }
                    this.SetArgument(method.DefaultParticle, list.CreateParsedPhrase());
                }
            }
        }

        /// <summary>
        /// A null value removes the key, unlike ParsePhrases, which keeps keys that have a null
        /// value.
        /// </summary>
        internal void SetArgument(string key, IPhrase value)
        {
            if (key == "に")
            {
                key = "へ";
            }
            if (value != null)
            {
                argumentTable[key] = value;
            }
            else
            {
                argumentTable.Remove(key);
            }
        }

        /// <summary>
        /// Returns the argument's text. A null particle, an absent key or a null-valued key all
        /// give null.
        /// </summary>
        public string this[string particle]
        {
            get
            {
                if (particle == null)
                    return null;

                if (particle == "に")
                    particle = "へ";

                IPhrase result;
                if (argumentTable.TryGetValue(particle, out result) && result != null)
                {
                    return result.Text;
                }
                return null;
            }
        }

        internal IPhrase[] Phrases
        {
            get { return parsedPhrases; }
        }

        /// <summary>
        /// 文章をそのまま取得します。
        /// </summary>
        public string Text
        {
            // Only the string constructor sets statement, so for the Create paths the text is
            // rebuilt once from parsedPhrases and then cached.
            get
            {
                if (statement == null)
                {
                    statement = PPhrase.ToString(parsedPhrases);
                }
                return statement;
            }
        }

        /// <summary>
        /// Counts only the top-level 助詞字句 and ParseError entries of parsedPhrases.
        /// </summary>
        public int ComplementCount
        {
            get
            {
                int count = 0;
                foreach (var phrase in parsedPhrases)
                {
                    if (phrase is 助詞字句)
                    {
                        count++;
                    }
                    else if (phrase is ParseError)
                    {
                        count++;
                    }
                }
                return count;
            }
        }

        public IPhrase DefaultArgument
        {
            get
            {
                return defaultArgument;
            }
        }

        /// <summary>
        /// この文章（※中途の※）で使われている動詞を表します。
        /// </summary>
        public string Verb
        {
            get
            {
                if (verbPhrase == null)
                {
                    return null;
                }
                return verbPhrase.Text;
            }
        }

        public string[] Particles
        {
            get
            {
                // Includes keys recorded with a null value, in their stored form, so "に" appears
                // as "へ".
                string[] array = new string[argumentTable.Count];
                argumentTable.Keys.CopyTo(array, 0);
                return array;
            }
        }

        public 動詞語 PVerb
        {
            get
            {
                return pVerb;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}({1}):{2}", Text, GetType().Name, Position.LineNo);
        }

        public CodePosition Position
        {
            get
            {
                // Computed from parsedPhrases on first use, unless GetPhrasesBefore already set
                // it.
                if (position == null)
                {
                    position = PPhrase.CreateCodePosition(parsedPhrases);
                }
                return position;
            }
        }
    }
}
