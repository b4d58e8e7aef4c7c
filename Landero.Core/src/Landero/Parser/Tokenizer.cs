/*
 * Splits a source string into tokens by trying an ordered list of token rules at each position.
 * Digit runs are read as numbers, and text no rule claims is gathered into unknown-verb tokens.
 * The constructor builds the rule list, ending with a KeywordMatcher filled with keyword groups,
 * entries and fixed words, and it builds the static trivia list of spaces and remarks. TokenCursor
 * drives it: ScanToken returns one longest-matching token at the cursor, ScanTrivia does the same
 * with the trivia rules, and ScanPhrases lists every candidate token up to the line end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.Parser
{
    internal class Tokenizer
    {
        private string source;
        private List<TokenRule> rules;
        private KeywordMatcher keywordMatcher;
        /// <summary>
        /// Static, so every Tokenizer shares it; each constructor rebuilds it with the same two
        /// rules.
        /// </summary>
        private static List<TokenRule> triviaRules;

        internal Tokenizer(string source)
        {
            this.source = source;
            // Rule order matters. FindRule keeps the earliest of the rules with the longest equal
            // match, and FindRules reports matches in this order.
            rules = new List<TokenRule>(29);
            rules.Add(ScanRule01.Instance);
            rules.Add(SpaceRule.Instance);
            rules.Add(RemarkRule.Instance);
            rules.Add(NewLineRule.Instance);
            rules.Add(ScanRule02.Instance);
            rules.Add(ScanRule03.Instance);
            rules.Add(ScanRule04.Instance);
            rules.Add(ScanRule05.Instance);
            rules.Add(ScanRule06.Instance);
            rules.Add(ScanRule07.Instance);
            rules.Add(ScanRule08.Instance);
            rules.Add(ScanRule09.Instance);
            rules.Add(ScanRule10.Instance);
            rules.Add(ScanRule11.Instance);
            rules.Add(ScanRule12.Instance);
            rules.Add(ScanRule13.Instance);
            rules.Add(ScanRule14.Instance);
            rules.Add(ScanRule15.Instance);
            rules.Add(ScanRule16.Instance);
            // The keyword matcher joins the rule list before it is filled, so every word
            // registered below takes part in matching through this one rule.
            keywordMatcher = new KeywordMatcher();
            rules.Add(keywordMatcher);
            keywordMatcher.AddGroup(KeywordGroupParser1.Instance);
            keywordMatcher.AddGroup(KeywordGroupParser2.Instance);
            keywordMatcher.Add(KeywordEntryParser1.Instance);
            keywordMatcher.AddGroup(KeywordGroupParser3.Instance);
            keywordMatcher.Add(KeywordEntryParser2.Instance);
            keywordMatcher.Add(KeywordEntryParser3.Instance);
            keywordMatcher.AddGroup(KeywordGroupParser4.Instance);
            keywordMatcher.AddGroup(EndBlockParser.Instance);
            keywordMatcher.AddGroup(KeywordGroupParser5.Instance);
            keywordMatcher.Add(KeywordEntryParser4.Instance);
            keywordMatcher.AddAll(Keywords.手順冒頭, "手順", "かどうかを判定する手順", "を求める手順", "を取得する手順", "を設定する手順", "を作る手順", "の手順", "時の手順");
            keywordMatcher.Add(Keywords.とは, "とは");
            keywordMatcher.Add(Keywords.という名前空間, "という名前空間");
            keywordMatcher.Add(Keywords.もの, "もの");
            keywordMatcher.Add(Keywords.である, "である");
            keywordMatcher.AddAll(Keywords.その他の場合, "その他の場合", "他の場合");
            keywordMatcher.Add(Keywords.分岐, "分岐");
            keywordMatcher.Add(Keywords.分岐終わり, "分岐終わり");
            keywordMatcher.AddAll(Keywords.によって分岐, "によって分岐", "について分岐");
            keywordMatcher.Add(Keywords.の場合, "の場合");
            keywordMatcher.Add(Keywords.もし, "もし");
            keywordMatcher.AddAll(Keywords.もし終わり, "もし終わり", "もしおわり");
            keywordMatcher.AddAll(Keywords.他で, "他で", "その他で");
            keywordMatcher.AddAll(Keywords.他なら, "その他なら", "他なら", "そうでなければ");
            keywordMatcher.AddAll(Keywords.なら, "ならば", "なら");
            keywordMatcher.Add(Keywords.でなければ, "でなければ");
            keywordMatcher.Add(Keywords.のいずれか, "のいずれか");
            keywordMatcher.Add(Keywords.のどちらか, "のどちらか");
            keywordMatcher.Add(Keywords.のどれか, "のどれか");
            keywordMatcher.Add(Keywords.繰り返し終わり, "繰り返し終わり");
            keywordMatcher.AddAll(Keywords.修飾子, "非公開の", "公開の", "保護された", "内輪の", "プライベートな", "パブリックな", "プロテクテッドな", "インターナルな");
            keywordMatcher.Add(Keywords.例外監視, "例外監視");
            keywordMatcher.Add(Keywords.発生した場合, "発生した場合");
            keywordMatcher.Add(Keywords.監視終わり, "監視終わり");
            keywordMatcher.Add(Keywords.実装なし, "実装なし");
            keywordMatcher.Add(Keywords.抽象的, "抽象的");
            keywordMatcher.Add(Keywords.単一種類, "単一種類");
            // These words go through the AddAll overload that skips words already registered, so a
            // word added earlier keeps its earlier parser.
            keywordMatcher.AddAll(WordTokenFactory.Instance, "を", "へ", "に", "から", "という", "によって", "して", "まで", "のすべての", "しながら", "について", "になるまで", "ことを", "ずつ", "の間", "回", "って");
            keywordMatcher.AddAll(Keywords.は助詞, RepeatVerbSpelling.SubjectParticleWords);
            triviaRules = new List<TokenRule>();
            triviaRules.Add(SpaceRule.Instance);
            triviaRules.Add(RemarkRule.Instance);
        }

        public TokenCursor CreateCursor()
        {
            return new TokenCursor(this);
        }

        public TokenCursor CreateCursor(int lineOffset, int columnOffset)
        {
            return new TokenCursor(this, lineOffset, columnOffset);
        }

        public Token ScanTrivia(TokenCursor cursor)
        {
            // Swaps in the trivia rules for one scan and then puts the full list back, so only
            // spaces and remarks are recognized in that scan.
            List<TokenRule> saved = rules;
            rules = triviaRules;
            Token token = ScanToken(cursor);
            rules = saved;
            return token;
        }

        public Token ScanToken(TokenCursor cursor)
        {
            // At exactly the source end the loop below does not run, so null is returned there
            // too.
            if (cursor.Index > source.Length)
            {
                return null;
            }
            // Records the one-based column of the token start, which SetToken later uses to
            // compute the token's length.
            cursor.columnBase = cursor.Index - cursor.LineStartIndex + 1;
            Token token = null;
            int start = cursor.Index;
            while (cursor.Index < source.Length)
            {
                char ch = source[cursor.Index];
                // A digit opens a number only at the token start. Inside an unknown run it stays
                // part of that run, so a1 remains one word when no rule matches at its letters.
                if (char.IsDigit(ch))
                {
                    if (start == cursor.Index)
                    {
                        token = ScanNumber(cursor);
                        break;
                    }
                    cursor.Step();
                }
                else
                {
                    TokenRule rule = FindRule(cursor.Index);
                    if (rule != null)
                    {
                        // A rule that matches after unknown characters ends the unknown run just
                        // before the match, and the next scan returns the rule's token. For
                        // example, for xyを where only the keyword matcher matches at を, this call
                        // returns an unknown-verb token xy of length 2.
                        if (start != cursor.Index)
                        {
                            break;
                        }
                        token = rule.CreateToken(source, cursor);
                        break;
                    }
                    // A line break inside an unknown run advances only the line count; lineStart
                    // is left as it is.
                    if (ch == '\n')
                    {
                        cursor.lineNumber++;
                    }
                    cursor.Step();
                }
            }
            // Reached when the run stopped at a rule or at the source end after unknown
            // characters.
            if (token == null && start < cursor.Index)
            {
                token = CreateUnknownToken(cursor, start);
            }
            return token;
        }

        private Token CreateUnknownToken(TokenCursor cursor, int start)
        {
            Token token = new UnknownVerbToken(source.Substring(start, cursor.Index - start));
            cursor.SetToken(token, cursor.Index);
            return token;
        }

        private TokenRule FindRule(int index)
        {
            TokenRule found = null;
            int longest = 0;
            int length;
            foreach (TokenRule rule in rules)
            {
                length = rule.MatchLength(source, index);
                // Strict comparison, so on equal lengths the earlier rule in the list is kept.
                if (length > 0 && length > longest)
                {
                    longest = length;
                    found = rule;
                }
            }
            return found;
        }

        private Token ScanNumber(TokenCursor cursor)
        {
            int end = cursor.Index;
            char ch;
            for (; end < source.Length; end++)
            {
                ch = source[end];
                // Accepts digits plus ASCII and full-width periods, so 12.5x yields the number
                // text 12.5. char.IsDigit also accepts other Unicode decimal digits, such as
                // full-width ones.
                if (!char.IsDigit(ch) && ".．".IndexOf(ch) == -1)
                {
                    break;
                }
            }
            NumberToken token = new NumberToken(source.Substring(cursor.Index, end - cursor.Index));
            cursor.SetToken(token, end);
            return token;
        }

        /// <summary>
        /// Fills results with one cloned cursor per candidate token starting at cursor. The given
        /// cursor itself only has its columnBase updated, and scanning stops before a line break.
        /// </summary>
        internal void ScanPhrases(TokenCursor cursor, out TokenCursor[] results)
        {
            if (cursor.Index > source.Length)
            {
                // Results are null rather than empty past the end, so callers that iterate them
                // must not reach this state.
                results = null;
                return;
            }
            List<TokenCursor> list = new List<TokenCursor>();
            cursor.columnBase = cursor.Index - cursor.LineStartIndex + 1;
            int start = cursor.Index;
            TokenCursor scan = cursor.Clone();
            // Holds the shortest candidate length found at the start position. An unknown run is
            // offered only once it reaches at least that length.
            int matchedLength = 0;
            bool stopped = false;
            while (scan.Index < source.Length)
            {
                char ch = source[scan.Index];
                int newLineLength = NewLineRule.Instance.MatchLength(source, scan.Index);
                if (newLineLength > 0)
                {
                    break;
                }
                if (char.IsDigit(ch))
                {
                    if (start == scan.Index)
                    {
                        // A leading digit gives exactly one number candidate and ends the scan.
                        TokenCursor numberCursor = cursor.Clone();
                        list.Add(numberCursor);
                        Token number = ScanNumber(numberCursor);
                        matchedLength = number.Position.Length;
                        break;
                    }
                    // A digit after the start offers the unknown run ending just before the digit,
                    // when that run is longer than matchedLength.
                    if (start + matchedLength < scan.Index)
                    {
                        TokenCursor unknown = scan.Clone();
                        list.Add(unknown);
                        CreateUnknownToken(unknown, start);
                    }
                }
                else
                {
                    TokenRule[] matched;
                    if (FindRules(scan.Index, out matched))
                    {
                        if (start == scan.Index)
                        {
                            foreach (TokenRule rule in matched)
                            {
                                // Each rule adds its own candidates from the original cursor;
                                // KeywordMatcher may add several of different lengths.
                                rule.CollectPhrases(source, cursor, list);
                            }
                            // If no candidate was added, matchedLength stays at the source length,
                            // and only the final whole run can be offered.
                            matchedLength = source.Length;
                            foreach (TokenCursor item in list)
                            {
                                if (item.Current.Position.Length < matchedLength)
                                {
                                    matchedLength = item.Current.Position.Length;
                                }
                            }
                        }
                        else if (start + matchedLength <= scan.Index)
                        {
                            // A rule that starts after the start offers the unknown run ending
                            // just before it. For xyを with no match at x, this adds xy, and the
                            // scan goes on unless a terminating rule matched.
                            TokenCursor unknown = scan.Clone();
                            list.Add(unknown);
                            CreateUnknownToken(unknown, start);
                        }
                        foreach (TokenRule rule in matched)
                        {
                            // A TerminatingRule match ends the scan, and no whole-run candidate is
                            // added afterwards.
                            if (rule is TerminatingRule)
                            {
                                stopped = true;
                                break;
                            }
                        }
                        if (stopped)
                        {
                            break;
                        }
                    }
                }
                scan.Step();
            }
            // The last candidate is the whole run from the start to the line break or the source
            // end, which for xyを is xyを itself.
            if (!stopped && start < scan.Index)
            {
                list.Add(scan);
                CreateUnknownToken(scan, start);
            }
            results = list.ToArray();
        }

        /// <summary>
        /// Unlike FindRule, collects every rule with a positive match, in list order. It returns
        /// false and null when no rule matches.
        /// </summary>
        private bool FindRules(int index, out TokenRule[] matched)
        {
            List<TokenRule> list = new List<TokenRule>();
            int length;
            foreach (TokenRule rule in rules)
            {
                length = rule.MatchLength(source, index);
                if (length > 0)
                {
                    list.Add(rule);
                }
            }
            if (list.Count != 0)
            {
                matched = list.ToArray();
                return true;
            }
            matched = null;
            return false;
        }

        public int SourceLength
        {
            get { return source.Length; }
        }

        internal KeywordMatcher KeywordTable
        {
            get { return keywordMatcher; }
        }
    }
}
