/*
 * Turns token streams of the Japanese script language into phrase and statement trees: a
 * try/handler block, and expression parsers ordered by precedence, where ParseSuffixedPhrase calls
 * ParseAttributedPhrase, then the or, exclusive-or, and, equality, comparison and concatenation
 * levels, down to range expressions. Each level parses its operand through the level below and
 * builds a larger node only when its own operator follows. Complements gather on a shared
 * PhraseStack until ParseVerbPhrase meets a verb and BindVerbCall binds them into a call.
 * Backtracking clones the ParseCursor and restores it with CopyStateFrom.
 */
using App.Delegates;
using Converters;
using KeywordRules;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Resources;
using Rules;
using System;
using System.Collections.Generic;

namespace Landero.Parser
{
    public sealed partial class ScriptParser
    {
        /// <summary>
        /// 監視構文を解析して、文を取得する。
        /// </summary>
        IStatement ParseTryCatch(ParseCursor p, IProcedureContext q)
        {
            // The try body goes into collection and the handler body into collection2; both are
            // handed to the statement first and filled by the two loops below.
            StatementCollection collection = new StatementCollection();
            StatementCollection collection2 = new StatementCollection();
            TryCatchStatement statement = new TryCatchStatement(collection, collection2);
            // The range starts at the current token with length 0.
            statement.Range = new CodeRange(new CodePosition(p), 0);
            // Steps past the token that opened the block, so the first loop starts on the body.
            p.TryAdvance();
            PhraseCollection phrases = new PhraseCollection();
            // Reads body statements until a block end verb stops the whole construct or the
            // keyword 発生した場合 starts the handler part.
            while (!p.IsEnd())
            {
                // A result of 0 just scans again. A positive result means block keywords are
                // checked here. A negative result falls through to statement parsing.
                int result = this.ScanIndentForStatements(p, collection);
                if (result == 0)
                {
                    continue;
                }
                if (result > 0)
                {
                    if (this.IsBlockEndVerb(p))
                    {
                        break;
                    }
                    // Any other line start loops again. 発生した場合 is consumed so that the handler
                    // loop starts after it.
                    if (!IsKeywordPhrase(p, Keywords.発生した場合))
                    {
                        continue;
                    }
                    p.TryAdvance();
                    break;
                }
                phrases.Add(p.CurrentToken());
                // A false result from TrySplitStatements ends the body even without 発生した場合.
                if (!this.TrySplitStatements(collection, p, q))
                {
                    break;
                }
            }

            // The handler sees a variable named エラー情報, typed with the script type that the file's
            // references map the managed エラー情報 class to.
            PType errorType = q.CurrentFile().References.GetLanderoType(typeof(エラー情報));
            PVariable variable2 = ((IVariableStore)q).CreateVariable(Words.エラー情報, errorType, true);
            // When CreateVariable gives null, the variable of that name already in the store is
            // fetched instead, so ErrorVariable is never left unset while such a variable exists.
            if (variable2 == null)
            {
                ((IVariableStore)q).TryGetVariable3(Words.エラー情報, out variable2);
            }
            statement.ErrorVariable = variable2;
            ブロック終了文 item = null;
            // When the body ended at a block end verb, there is no handler part and no block end
            // statement is read.
            if (!this.IsBlockEndVerb(p))
            {
                while (!p.IsEnd())
                {
                    int result = this.ScanIndentForStatements(p, collection2);
                    if (result == 0)
                    {
                        continue;
                    }
                    if (result > 0)
                    {
                        if (this.IsBlockEndVerb(p))
                        {
                            break;
                        }
                        ブロック終了文 statement2;
                        // 監視終わり is tried first, then a trailing block end. Either result is stored
                        // in item and added to the handler, which ends the loop.
                        if (this.TryReadBlockEnd(p, ReservedVerbs.監視終わり, BlockTypes.監視, statement, out statement2))
                        {
                            item = statement2;
                            collection2.Add(item);
                            break;
                        }
                        if (!this.TryReadTrailingBlockEnd(p, BlockTypes.監視, statement, out statement2))
                        {
                            continue;
                        }
                        item = statement2;
                        collection2.Add(item);
                        break;
                    }
                    if (!this.TrySplitStatements(collection2, p, q))
                    {
                        break;
                    }
                }
            }
            // The error is reported only when no block end statement was read, tokens remain and
            // no block end verb is at the cursor, so the handler loop stopped for another reason.
            // The statement is returned either way.
            if ((item == null) && !p.IsEnd() && !this.IsBlockEndVerb(p))
            {
                this.ReportParseError(StringTable.GetTryErrorTitle(), StringTable.GetTryErrorMessage(), (IVariableStore)q, statement);
            }
            return statement;
        }

        /// <summary>
        /// 式句を解析する
        /// </summary>
        bool ParseSuffixedPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            // The operand comes from the attributed level. Flags c, d and e are passed down
            // unchanged.
            bool flag = this.ParseAttributedPhrase(p, out phrase, phrases, statements, c, d, e);
            // Parsing stops here on failure, at statement end, or when the result is a verb that
            // still has to take stacked complements.
            if (!flag || IsStatementEnd(p.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return flag;
            }
            // A 論理和字句 chain is parsed with ParseAttributedPhrase for each further operand.
            if (this.PeekToken<論理和字句>(p))
            {
                this.ParseBinaryChain<論理和字句>(p, ref phrase, statements, new PhraseParseHandler(ParseAttributedPhrase));
            }
            // The 間 branch and the counter branch below exclude each other. When IsAdnominalStart
            // matches but e is false, nothing is consumed and no ordinal is tried.
            if (IsAdnominalStart(p))
            {
                if (e)
                {
                    Token token = p.CurrentToken();
                    p.TryAdvance();
                    // The token after the adnominal (間, matched by IsAdnominalStart) is taken as the
                    // particle; the word is no particle of the tokenizer, so its text becomes one here.
                    助詞字句 particle = p.CurrentToken() as 助詞字句 ?? new 助詞字句(p.CurrentToken().Text, p.CurrentToken().Range);
                    // The children keep source order: operand, 間 token, particle. The operand and
                    // particle are also stored apart for evaluation.
                    phrase = new WhileSuffixPhrase(new IPhrase[] { phrase, token, particle }, phrase, particle);
                    p.TryAdvance();
                }
            }
            // 「2行を」: the counter word is asked for by its kind where it starts a longer formal complement
            // (「行を」) or is read as a one-letter particle (ScriptParser.Members) or another word (a variable 行); a particle
            // (「2列目から」, 文字 of 「3文字取り出す」) stays the particle, unless a particle follows it: 「文：3文字から」 is the
            // ordinal, as 「文の3文字から」.
            else if (p.IsToken<助数詞字句>() || ((p.IsToken<形式補語字句>() || p.IsToken<単位数詞字句>() || ((!p.IsToken<助詞字句>() || IsCounterBeforeParticle(p)) && IsCounterWord(p))) && p.ConsumeToken<助数詞字句>()))
            {
                // Example 「2行を」: the phrase is 2 and the counter token 行, giving 序数詞句(2, 行). The
                // cursor then moves past the counter.
                Token token = p.CurrentToken();
                序数詞句 ordinal = new 序数詞句(phrase, token, new IPhrase[] { phrase, token });
                phrase = ordinal;
                p.TryAdvance();
                // A verb right after the ordinal makes an OrdinalVerbPhrase from the ordinal, the
                // verb and the scope's default construct. Its children are the ordinal followed by
                // the verb.
                if (p.IsToken<動詞字句>())
                {
                    動詞字句 verb = p.CurrentToken() as 動詞字句;
                    PhraseCollection phrases2 = this.CreatePhraseCollection(new IPhrase[] { phrase });
                    phrases2.Add(verb);
                    phrase = new OrdinalVerbPhrase(ordinal, verb, phrases2.ToArray(), statements.DefaultConstruct());
                    p.TryAdvance();
                }
            }
            // Reached only when the operand parse succeeded, so true matches flag.
            return true;
        }

        /// <summary>
        /// After an operand, handles either a 論理積字句 chain or a run of values joined by commas and
        /// closed by の plus a type name, such as 「赤、太字の文字」.
        /// </summary>
        bool ParseAttributedPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            bool flag = this.ParseOrPhrase(p, out phrase, phrases, statements, c, d, e);
            if (!flag || IsStatementEnd(p.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return flag;
            }
            if (this.PeekToken<論理積字句>(p))
            {
                // Each further operand of the chain is parsed by ParseOrPhrase.
                flag = this.ParseBinaryChain<論理積字句>(p, ref phrase, statements, new PhraseParseHandler(ParseOrPhrase));
            }
            else if (p.MatchPair<連体詞の字句, IPTypeToken>())
            {
                // The first value goes onto the stack so that it becomes the head of the collected
                // children together with any complements already waiting there.
                phrases.Push(phrase);
                PhraseCollection phrases2 = phrases.ToPhraseCollection();
                IPTypeToken item = null;
                this.CollectLeadingTrivia(p, phrases2);
                // Commas add further values. The first の plus type pair ends the loop and supplies
                // the type token. Anything else ends the loop without a type.
                while (!p.IsEnd())
                {
                    if (p.CurrentCursor().IsPhraseType(PhraseTypes.カンマ字句))
                    {
                        phrases2.Add(p.CurrentToken());
                        p.TryAdvance();
                        this.CollectLeadingTrivia(p, phrases2);
                    }
                    else
                    {
                        if (!p.MatchPair<連体詞の字句, IPTypeToken>())
                        {
                            break;
                        }
                        phrases2.Add(p.CurrentToken());
                        p.TryAdvance();
                        this.CollectLeadingTrivia(p, phrases2);
                        phrases2.Add(p.CurrentToken());
                        item = p.CurrentToken() as IPTypeToken;
                        p.TryAdvance();
                        break;
                    }
                    // Further values are parsed at the equality level with d and e off. A failed
                    // value ends the loop with the values read so far.
                    if (!this.ParseEqualityPhrase(p, out IPhrase phrase2, phrases, statements, c, false, false))
                    {
                        break;
                    }
                    phrases2.Add(phrase2);
                    // Complements that the value left on the shared stack follow it in the
                    // children.
                    phrases2.AddRange(phrases.ToPhraseArray());
                }
                // With a type the node is an AttributedTypeNamePhrase. Without one, the collected
                // values become a 初期属性値列挙句.
                if (item != null)
                {
                    phrase = new AttributedTypeNamePhrase(item, phrases2.ToArray());
                }
                else
                {
                    phrase = new 初期属性値列挙句(phrases2.ToArray());
                }
            }
            return true;
        }

        /// <summary>
        /// Unlike the levels above, this level has no early exit. It only checks for a 論理和演算子, so
        /// or binds more loosely than exclusive-or.
        /// </summary>
        bool ParseOrPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            bool flag = this.ParseExclusiveOrPhrase(p, out phrase, phrases, statements, c, d, e);
            if (p.CurrentCursor().IsPhraseType(PhraseTypes.論理和演算子))
            {
                // When a chain is parsed, its result replaces the operand's flag.
                flag = this.ParseBinaryChain<論理和演算子>(p, ref phrase, statements, new PhraseParseHandler(ParseExclusiveOrPhrase));
            }
            return flag;
        }

        bool ParseExclusiveOrPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            // Exclusive-or sits between or and and in precedence. Its operands come from
            // ParseLogicalAndPhrase.
            bool flag = this.ParseLogicalAndPhrase(p, out phrase, phrases, statements, c, d, e);
            if (p.CurrentCursor().IsPhraseType(PhraseTypes.排他的論理和演算子))
            {
                flag = this.ParseBinaryChain<排他的論理和演算子>(p, ref phrase, statements, new PhraseParseHandler(ParseLogicalAndPhrase));
            }
            return flag;
        }

        bool ParseLogicalAndPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            // And binds tighter than exclusive-or. Its operands come from the equality level.
            bool flag = this.ParseEqualityPhrase(p, out phrase, phrases, statements, c, d, e);
            if (p.CurrentCursor().IsPhraseType(PhraseTypes.論理積演算子))
            {
                flag = this.ParseBinaryChain<論理積演算子>(p, ref phrase, statements, new PhraseParseHandler(ParseEqualityPhrase));
            }
            return flag;
        }

        bool ParseEqualityPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            // The left operand is parsed into phrase2. phrase is only assigned on each exit path,
            // because several paths fall back to the bare left operand.
            bool flag = this.ParseComparisonPhrase(p, out IPhrase phrase2, phrases, statements, c, d, e);
            if (!flag || IsStatementEnd(p.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase2))
            {
                phrase = phrase2;
                return flag;
            }
            // A phrase that already is a condition is returned as is, so no second condition is
            // built on it.
            if (this.IsConditionalPhrase(phrase2))
            {
                phrase = phrase2;
                return true;
            }
            flag = false;
            // Saved cursor for every backtrack below. A failed match restores it and returns only
            // the left operand, with true.
            ParseCursor state = p.Clone();
            // Tried first is a Japanese condition after the operand, such as が…である or a particle
            // followed by a value.
            if (this.TryMatchFollowingComparisonCondition(p, phrase2, phrases, out phrase, statements, d))
            {
                flag = true;
            }
            else if (p.CurrentCursor().IsPhraseType(PhraseTypes.等価比較演算子字句))
            {
                // Equality operator: the children are left operand, trivia, operator, trivia and
                // right operand. The right side is parsed at the comparison level on a fresh
                // stack, with d and e off.
                PhraseCollection phrases2 = this.CreatePhraseCollection(new IPhrase[] { phrase2 });
                this.CollectLeadingTrivia(p, phrases2);
                Token token2 = p.CurrentToken();
                phrases2.Add(token2);
                p.TryAdvance();
                this.CollectLeadingTrivia(p, phrases2);
                PhraseStack statements2 = this.NewPhraseStack();
                if (!this.ParseComparisonPhrase(p, out IPhrase phrase4, statements2, statements, c, false, false))
                {
                    p.CopyStateFrom(state);
                    phrase = phrase2;
                    return true;
                }
                // The right side is accepted only when a block boundary, statement end or a
                // negating token follows. Otherwise the operator is left for another reading.
                if (IsBlockBoundary(p.CurrentCursor()) || IsStatementEnd(p.CurrentCursor()) || p.CurrentCursor().ConsumeToken<NotConditionEndToken>())
                {
                    phrases2.Add(phrase4);
                    if (statements2.Count > 0)
                    {
                        phrases2.AddRange(statements2.ToPhraseArray());
                    }
                    phrase = new 二項演算式(phrase2, token2, phrase4, phrases2.ToArray());
                    flag = true;
                }
                else
                {
                    p.CopyStateFrom(state);
                    phrase = phrase2;
                    return true;
                }
            }
            else if (p.CurrentCursor().IsToken<条件末尾字句>() && (phrases.Count > 0))
            {
                // A 条件末尾字句 after stacked phrases: the left operand joins the stack, which is
                // reversed to source order and built into a Sentence.
                phrases.Push(phrase2);
                PhraseCollection saveItems = this.ReversePhraseStack(phrases);
                Sentence sentence = Sentence.Create(saveItems, statements);
                // Only a sentence with a former clause becomes a 複文条件句. The stack is then cleared
                // because the sentence now owns those phrases. Otherwise the left operand stands
                // alone and the stack keeps its phrases.
                if ((sentence != null) && (sentence.Former != null))
                {
                    複文句 former = sentence.Former;
                    this.CollectLeadingTrivia(p, saveItems);
                    条件末尾字句 item = p.CurrentToken() as 条件末尾字句;
                    saveItems.Add(item);
                    p.TryAdvance();
                    phrase = new 複文条件句(former, phrase2, item.CompareType, saveItems.ToArray());
                    phrases.Clear();
                }
                else
                {
                    phrase = phrase2;
                }
            }
            else
            {
                phrase = phrase2;
            }
            // A following negating token wraps whatever was built above in 否定条件句. With whitespace
            // before it, the trivia is collected into the node's children.
            if (p.CurrentCursor().ConsumeToken<NotConditionEndToken>())
            {
                if (p.IsWhiteSpace())
                {
                    PhraseCollection phrases5 = this.CreatePhraseCollection(new IPhrase[] { phrase });
                    this.CollectLeadingTrivia(p, phrases5);
                    p.ConsumeToken<NotConditionEndToken>();
                    phrases5.Add(p.CurrentToken());
                    phrase = new 否定条件句(phrase, p.CurrentToken(), phrases5.ToArray());
                }
                else
                {
                    phrase = new 否定条件句(phrase, p.CurrentToken());
                }
                p.TryAdvance();
            }
            else if (!IsBlockBoundary(p.CurrentCursor()))
            {
                // With d set and the statement ending here, even a condition built above is
                // dropped and the cursor restored, so the caller receives only the left operand.
                if (d && IsStatementEnd(p.CurrentCursor()))
                {
                    p.CopyStateFrom(state);
                    phrase = phrase2;
                    return true;
                }
                // When nothing matched, the cursor is restored to undo any trivia or tokens the
                // failed attempts consumed.
                if (!flag)
                {
                    p.CopyStateFrom(state);
                    phrase = phrase2;
                }
            }
            return true;
        }

        /// <summary>
        /// phrases may be null, as ParseVerbPhrase passes it. c is the caller's d and forbids the
        /// bare particle form. On false the cursor is where it was on entry.
        /// </summary>
        bool TryMatchFollowingComparisonCondition(ParseCursor p, IPhrase phrase2, PhraseStack phrases, out IPhrase phrase, IVariableStore statements, bool c)
        {
            ParseCursor state = p.Clone();
            PhraseCollection phrases2 = new PhraseCollection();
            // The subject must be marked by が. When c is false, another particle phrase may stand
            // in its place.
            if (!this.ConsumeOptionalPhrase(p, PhraseTypes.が助詞, phrases2))
            {
                if (c || !this.ParseParticlePhrase(p, phrases2))
                {
                    phrase = null;
                    return false;
                }
            }
            PhraseCollection saveItems = this.CreatePhraseCollection(new IPhrase[] { phrase2 });
            // A lookahead clone tries the type test form: a quoted phrase, a type token or a
            // variable type, followed by である. Example 「値が整数である」 gives TypeOfCondition(値, が, 整数,
            // である).
            ParseCursor state2 = p.Clone();
            IPhrase phrase4;
            if (state2.IsSecondaryKind(NodeKind.DoubleQuote))
            {
                DoubleQuotedPhrase phrase5;
                if (this.ParseDoubleQuoted(state2, out phrase5))
                {
                    phrase4 = phrase5;
                }
                else
                {
                    // A quote that fails to parse becomes an error phrase reaching to the next
                    // boundary, so the type test still goes on with it.
                    phrase4 = this.CreateErrorPhraseUntilBoundary(state2, state2, StringTable.GetQuoteErrorTitle(), StringTable.GetQuoteErrorMessage(), statements);
                }
            }
            else if (state2.ConsumeToken<IPTypeToken>())
            {
                phrase4 = state2.CurrentToken();
                state2.TryAdvance();
            }
            else if (state2.ConsumeToken<変数型字句>())
            {
                phrase4 = state2.CurrentToken();
                state2.TryAdvance();
            }
            else
            {
                phrase4 = null;
            }
            if (state2.IsKeyword(Keywords.である) && (phrase4 != null))
            {
                IPhrase phrase6 = phrases2.GetCombinedPhrase();
                phrase = new TypeOfCondition(phrase2, phrase6, phrase4, state2.CurrentToken());
                state2.TryAdvance();
                // Only the successful type test commits the lookahead to the real cursor.
                p.CopyStateFrom(state2);
            }
            else
            {
                IPhrase phrase7;
                // Otherwise the value is parsed on the real cursor. If that fails, the cursor goes
                // back to the entry state.
                if (!this.ParseSwitchOperand(p, out phrase7, statements))
                {
                    phrase = null;
                    p.CopyStateFrom(state);
                    return false;
                }
                // A value already carrying its condition suffix gives a 末尾付き日本語条件句. The children
                // are the left operand, the particle phrases and the switch phrase's own phrases.
                if (phrase7 is SwitchConditionPhrase)
                {
                    SwitchConditionPhrase phrase8 = phrase7 as SwitchConditionPhrase;
                    saveItems.AddRange(phrases2);
                    saveItems.AddRange(phrase8.Phrases);
                    phrase = new 末尾付き日本語条件句(saveItems.ToArray(), phrase2, phrase8.ValuePhrase, phrase8.SuffixToken);
                }
                else
                {
                    // A bare verb is not a compared value. It is left for the verb parsing of the
                    // caller.
                    if (phrase7 is 動詞字句)
                    {
                        p.CopyStateFrom(state);
                        phrase = null;
                        return false;
                    }
                    // With である the children are any stacked phrases, the left operand, the
                    // particles, the value and the である token.
                    if (p.IsKeyword(Keywords.である))
                    {
                        if (phrases != null)
                        {
                            saveItems.InsertRange(0, phrases.ToPhraseArray());
                        }
                        saveItems.AddRange(phrases2);
                        saveItems.Add(phrase7);
                        saveItems.Add(p.CurrentToken());
                        p.TryAdvance();
                        phrase = new 日本語条件句(saveItems.ToArray(), phrase2, phrase7);
                    }
                    else if (IsBlockBoundary(p.CurrentCursor()) || p.CurrentCursor().ConsumeToken<NotConditionEndToken>() || p.CurrentCursor().ConsumeToken<接続詞字句>() || p.MatchPair<連体詞の字句, IPTypeToken>() || p.CurrentCursor().ConsumeToken<カンマ字句>() || (c && IsStatementEnd(p.CurrentCursor())))
                    {
                        if (phrases != null)
                        {
                            saveItems.InsertRange(0, phrases.ToPhraseArray());
                        }
                        saveItems.AddRange(phrases2);
                        saveItems.Add(phrase7);
                        phrase = new 日本語条件句(saveItems.ToArray(), phrase2, phrase7);
                    }
                    else
                    {
                        // On false the out phrase is set to the left operand here, but null on the
                        // other false paths.
                        p.CopyStateFrom(state);
                        phrase = phrase2;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True when the phrase is a verb and complements wait on the stack, or the stack is the
        /// receiver stack. Callers return at once so that the verb can take its complements.
        /// </summary>
        bool IsPendingVerbPhrase(PhraseStack phrases, IPhrase phrase)
        {
            // A quoted phrase is judged by the phrase inside it.
            if (phrase is DoubleQuotedPhrase)
            {
                phrase = (phrase as DoubleQuotedPhrase).ActualPhrase;
            }
            // Right after a colon the verb ends the call even with no complement (「器：量ったもの×2」 is (器：量ったもの)×2).
            return (phrase is 動詞字句) && (phrases.Count > 0 || phrases == this.receiverPhrases);
        }

        /// <summary>
        /// Compares two concatenation-level operands. No loop follows the right side, so each call
        /// builds at most one 二項演算式.
        /// </summary>
        bool ParseComparisonPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            bool flag = this.ParseConcatPhrase(p, out IPhrase phrase2, phrases, statements, c, d, e);
            if (!flag || IsStatementEnd(p.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase2))
            {
                phrase = phrase2;
                return flag;
            }
            // Saved so that a failed right operand undoes the operator and trivia consumed after
            // it.
            ParseCursor state = p.Clone();
            if (p.CurrentCursor().IsToken<比較演算子字句>())
            {
                PhraseCollection phrases2 = this.CreatePhraseCollection(new IPhrase[] { phrase2 });
                this.CollectLeadingTrivia(p, phrases2);
                Token token = p.CurrentToken();
                phrases2.Add(token);
                p.TryAdvance();
                this.CollectLeadingTrivia(p, phrases2);
                // The right operand is parsed on a fresh stack with c kept and d, e off. Its
                // leftovers are not added to the node.
                if (!this.ParseConcatPhrase(p, out IPhrase phrase3, this.NewPhraseStack(), statements, c, false, false))
                {
                    p.CopyStateFrom(state);
                    phrase = phrase2;
                    return true;
                }
                // A clause in て stacked before it is put in front, so that 「7を倍にして、それ>10」 runs the clause
                // first (Engine.Calculator); complements of the outer verb (「コンソールへ1>0を表示する」) stay on the stack.
                if (System.Linq.Enumerable.Any(phrases, stacked => stacked is 複文句))
                {
                    phrases2.InsertRange(0, phrases.ToPhraseArray());
                }
                // The children are the optional clause, the left operand, the trivia, the operator
                // and the right operand, in that order.
                phrases2.Add(phrase3);
                phrase = new 二項演算式(phrase2, token, phrase3, phrases2.ToArray());
            }
            else
            {
                phrase = phrase2;
            }
            return true;
        }

        /// <summary>
        /// Parses the value of a Japanese condition. The result is a declaration, a block phrase, a
        /// range expression, or a SwitchConditionPhrase when a condition suffix follows.
        /// </summary>
        bool ParseSwitchOperand(ParseCursor current, out IPhrase phrase, IVariableStore statements)
        {
            // A following condition clause means no value is present, so none is parsed.
            if (IsConditionClause(current))
            {
                phrase = null;
                return false;
            }
            PhraseStack phrases = this.NewPhraseStack();
            if (current.IsSecondaryKind(NodeKind.OpenBracket))
            {
                // An opening bracket is read as a variable declaration.
                if (!this.ParseVariableDeclaration(current, out phrase, statements, true))
                {
                    return false;
                }
            }
            else
            {
                if (current.IsSecondaryKind(NodeKind.Colon))
                {
                    // A colon starts a block phrase, which is returned without any suffix check.
                    return this.ParseBlockPhrase(current, out phrase, statements);
                }
                // A formal complement here belongs to a verb, not to the value.
                if (current.IsPhraseType(PhraseTypes.形式補語字句))
                {
                    phrase = null;
                    return false;
                }
                // The range expression is parsed with c on and d, e off, collecting its
                // complements on a local stack.
                if (!this.ParseRangeExpression(current, out phrase, phrases, statements, true, false, false))
                {
                    return false;
                }
            }
            // At end of input the value is complete even if its stack holds phrases.
            if (current.IsEnd())
            {
                return true;
            }
            // Phrases left on the local stack mean the value is part of a sentence, so it is not a
            // condition value.
            if (phrases.Count > 0)
            {
                return false;
            }
            if (current.CurrentCursor().IsToken<条件末尾字句>())
            {
                IPhrase valuePhrase = phrase;
                // The children are the value, the trivia and the 条件末尾字句. The suffix stays separate
                // so TryMatchFollowingComparisonCondition can pass it on.
                PhraseCollection phrases2 = this.CreatePhraseCollection(new IPhrase[] { valuePhrase });
                this.CollectLeadingTrivia(current, phrases2);
                条件末尾字句 suffix = current.CurrentToken() as 条件末尾字句;
                phrases2.Add(suffix);
                current.TryAdvance();
                phrase = new SwitchConditionPhrase(phrases2.ToArray(), valuePhrase, suffix);
            }
            return true;
        }

        bool ParseConcatPhrase(ParseCursor p, out IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool c, bool d, bool e)
        {
            bool flag = this.ParseRangeExpression(p, out phrase, phrases, statements, c, d, e);
            if (!flag || IsStatementEnd(p.CurrentCursor()) || this.IsPendingVerbPhrase(phrases, phrase))
            {
                return flag;
            }
            // Concatenation with & is tried only when the ampersandMinLevel field is at least 1337
            // and an ampersand token is at the cursor. Otherwise the range expression is returned
            // as parsed.
            if (ampersandMinLevel >= 1337 && p.CurrentCursor().IsPhraseType(PhraseTypes.アンパサンド字句))
            {
                flag = this.ParseConcatenation(p, ref phrase, statements, c, new PhraseParseHandler(ParseRangeExpression));
            }
            return flag;
        }

        internal IPhrase ParsePhraseText(string text, ScriptScope scope)
        {
            // The matcher comes from the scope's execution frame. Its keyword rules receive the
            // symbols that parsing needs.
            TokenMatcher matcher = scope.ExecutionFrame();
            // Type symbols of the scope's default construct and the scope's own symbols are
            // written before parsing and cleared afterwards in reverse order.
            this.WriteTypeSymbols((PType)scope.DefaultConstruct(), matcher.KeywordRules(), (IVariableStore)scope);
            this.WriteScopeSymbols(scope, matcher.KeywordRules());
            IPhrase phrase = this.ParsePhraseFromSource(text, (IVariableStore)scope, matcher);
            this.ClearScopeSymbols(scope, matcher.KeywordRules());
            this.ClearTypeSymbols((PType)scope.DefaultConstruct(), matcher.KeywordRules(), (IVariableStore)scope);
            return phrase;
        }

        internal IPhrase ParsePhraseFromSource(string text, IVariableStore statements, TokenMatcher matcher)
        {
            // The cursor has to advance onto a first token. Text that yields none gives
            // 文字列字句片.Empty.
            ParseCursor cursor = matcher.CreateCursor(text);
            if (cursor.TryAdvance())
            {
                IPhrase phrase;
                // The phrase is parsed as a noun phrase with c off. The bool result is not used;
                // the out phrase is returned as is.
                this.ParseNounPhrase(cursor, out phrase, statements, false);
                return phrase;
            }
            return 文字列字句片.Empty;
        }

        internal IStatement ParseStatementText(string text, ScriptScope scope)
        {
            TokenMatcher matcher = scope.ExecutionFrame();
            // Symbols are written in the same order as in ParsePhraseText and cleared in reverse
            // after the statement is parsed.
            this.WriteTypeSymbols((PType)scope.DefaultConstruct(), matcher.KeywordRules(), (IVariableStore)scope);
            this.WriteScopeSymbols(scope, matcher.KeywordRules());
            // The scope is wrapped in a StatementScope, which serves as the procedure context that
            // ParseStatement needs.
            StatementScope statementScope = new StatementScope((IVariableStore)scope);
            ParseCursor cursor = matcher.CreateCursor(text);
            IStatement statement;
            if (cursor.TryAdvance())
            {
                statement = this.ParseStatement(cursor, (IProcedureContext)statementScope);
            }
            else
            {
                // Text without any token gives 文字列字句片.Empty as the statement.
                statement = 文字列字句片.Empty;
            }
            this.ClearScopeSymbols(scope, matcher.KeywordRules());
            this.ClearTypeSymbols((PType)scope.DefaultConstruct(), matcher.KeywordRules(), (IVariableStore)scope);
            return statement;
        }

        bool ParseNounPhrase(ParseCursor current, out IPhrase phrase, IVariableStore statements, bool c)
        {
            PhraseStack phrases = this.NewPhraseStack();
            // The colon level is parsed with d off and e on, so the 間 suffix may end the phrase.
            bool flag = this.ParseColonPhrase(current, phrases, out phrase, statements, c, false, true);
            // No phrase but exactly one stacked item: that item is the result. A verb becomes a
            // call with no arguments, and a 作る call becomes a create sentence when
            // ToCreateSentence gives one.
            if ((phrase == null) && (phrases.Count == 1))
            {
                phrase = phrases.Pop();
                this.ResolvePrototype(ref phrase, statements);
                if (phrase is ProcedureCallExpression)
                {
                    ProcedureCallExpression expression = phrase as ProcedureCallExpression;
                    if (expression.Expression.PVerb.IsMatch(ReservedVerbs.作る))
                    {
                        IPhrase phrase2 = this.ToCreateSentence(expression, statements);
                        if (phrase2 != null)
                        {
                            phrase = phrase2;
                        }
                    }
                }
                // This path reports true even when flag was false.
                return true;
            }
            // A phrase with an empty stack is also resolved into a call when it is a verb or a
            // prototype.
            if ((phrase != null) && (phrases.Count == 0))
            {
                this.ResolvePrototype(ref phrase, statements);
            }
            // Stacked phrases left over are complements no verb took. They are wrapped with the
            // phrase into one error phrase.
            if (phrases.Count > 0)
            {
                this.WrapWithPhrase(ref phrase, phrases, statements);
            }
            return flag;
        }

        void WrapWithPhrase(ref IPhrase phrase, PhraseStack ph, IVariableStore st)
        {
            // The stack is reversed into source order and the phrase goes last. Example: stack [B,
            // A] with phrase P gives children A, B, P in the error phrase.
            PhraseCollection phrases = this.ReversePhraseStack(ph);
            if (phrase != null)
            {
                phrases.Add(phrase);
            }
            phrase = this.CreateParseErrorPhrase(StringTable.GetComplementErrorTitle(), StringTable.GetComplementErrorMessage(), st, phrases.ToArray());
        }

        void AddErrorPhrase(PhraseCollection phrases, PhraseStack statements, IVariableStore q)
        {
            // All stacked phrases become one ParseErrorPhrase under the particle error title,
            // which is appended to phrases.
            ParseErrorPhrase phrase = this.CreateParseErrorPhrase(StringTable.GetParticleErrorTitle(), StringTable.GetComplementErrorMessage(), q, statements.ToPhraseArray());
            phrases.Add(phrase);
        }

        bool ParseColonPhrase(ParseCursor p, PhraseStack phrases, out IPhrase phrase, IVariableStore statements, bool c, bool d, bool e)
        {
            bool flag = this.ParseVerbPhrase(p, phrases, out phrase, statements, c, d, e);
            // A colon after a verb phrase makes the parsed part the receiver. It goes onto the
            // stack, and ParseReceiverPhrase parses the procedure after the colon.
            if (flag && p.IsPhraseType(PhraseTypes.コロン字句))
            {
                // A word taken as a complement (「Aに:」) made no phrase; it is on the stack already.
                if (phrase != null)
                    phrases.Push(phrase);
                return this.ParseReceiverPhrase(p, phrases, out phrase, c, statements, d);
            }
            // Before とする or にする the stack is left untouched, so the assignment form can use the
            // stacked complements.
            if (p.IsKeyword(Keywords.とする) || p.IsKeyword(Keywords.にする))
            {
                return flag;
            }
            // Otherwise a lone result left on the stack becomes the phrase. Only the top item is
            // popped.
            if (flag && (phrase == null) && (phrases.Count > 0))
            {
                phrase = phrases.Pop();
            }
            return flag;
        }

        void ResolvePrototype(ref IPhrase phrase, IVariableStore statements)
        {
            // A bare verb becomes a prototype without arguments. The test below then runs on that
            // new phrase as well.
            if (phrase is 動詞字句)
            {
                動詞字句 verb = phrase as 動詞字句;
                phrase = new NoArgsPrototypePhrase(verb, statements.DefaultConstruct());
            }
            if (phrase is IPrototypeExpression)
            {
                // Any prototype is turned into a procedure call through CreateProcedureCall.
                phrase = this.CreateProcedureCall(phrase as IPrototypeExpression, statements);
            }
        }

        bool ParseVerbPhrase(ParseCursor p, PhraseStack phrases, out IPhrase phrase, IVariableStore statements, bool c, bool d, bool e)
        {
            // verb is the last verb seen whose call has not yet bound. It decides which formal
            // complements are accepted.
            動詞語 verb = null;
            phrase = null;
            bool result = true;
            // Start position, used to return false when nothing was consumed.
            int position = p.Position();
            // complementState and savedPhrases record the cursor and stack at the first formal
            // complement read before any verb, so the words can be read again when no verb takes
            // it.
            ParseCursor complementState = null;
            IPhrase[] savedPhrases = null;
            // reread marks the second pass after とする, where formal complements are split even with
            // no verb.
            bool reread = false;
            while (!IsTerminator(p.CurrentCursor()))
            {
                this.PushLeadingTrivia(p, phrases);
                // A colon, keyword or comparison operator ends the phrase, except at the starting
                // position, where the parsers below handle it.
                if ((p.CurrentCursor().IsPhraseType(PhraseTypes.コロン字句) || p.CurrentCursor().IsToken<IKeywordToken>() || p.CurrentCursor().IsToken<ICompareOperator>()) && position != p.Position())
                {
                    break;
                }
                // A comma is stacked with it, and PushPhrases continues collecting the phrases
                // after it.
                if (p.IsPhraseType(PhraseTypes.カンマ字句))
                {
                    phrases.Push(p.CurrentToken());
                    p.TryAdvance();
                    this.PushPhrases(p, phrases);
                }
                else if (p.IsToken<連体詞の字句>())
                {
                    連体詞の字句 adnominal = p.CurrentToken() as 連体詞の字句;
                    p.TryAdvance();
                    // の followed by a verb, with phrases already stacked, builds a verb phrase
                    // from the stack and 「の＋verb」, as in a relative clause.
                    if (phrases.Count > 0 && this.ParseVerbPhrase(p, statements, out IPhrase verbPhrase, out 動詞語 _))
                    {
                        動詞字句 verbToken = verbPhrase as 動詞字句;
                        PhraseCollection items = this.NewPhraseCollection();
                        items.Add(adnominal);
                        items.Add(verbToken);
                        IPhrase built = this.BuildVerbPhrase(phrases, items, null, verbToken, statements);
                        // Before a keyword, が or a negating token, the built phrase ends the loop.
                        // Otherwise it may take a particle and go on as a complement.
                        if (p.IsToken<IKeywordToken>() || p.CurrentCursor().IsPhraseType(PhraseTypes.が助詞) || p.CurrentCursor().IsToken<NotConditionEndToken>())
                        {
                            phrase = built;
                            break;
                        }
                        if (this.ParseParticlePhrase(p, phrases, built, statements))
                        {
                            continue;
                        }
                        phrase = built;
                        break;
                    }
                    // An の that starts no verb phrase is stacked for a later verb or an error.
                    phrases.Push(adnominal);
                    continue;
                }
                // A formal complement that is also a verb in て before 、 is that verb (「3回繰り返して、」, not 繰り返して再生).
                if (!e && p.IsPhraseType(PhraseTypes.形式補語字句) && p.Clone() is ParseCursor ahead && ahead.ConsumeToken<連用形動詞字句>() && ahead.TryAdvance() && ahead.IsPhraseType(PhraseTypes.カンマ字句))
                {
                    p.ConsumeToken<連用形動詞字句>();
                }
                // Formal complements are handled here only when e is off. With e on they go
                // through ParseExpression.
                if (!e && p.IsPhraseType(PhraseTypes.形式補語字句))
                {
                    if (verb != null || reread)
                    {
                        // A verb that accepts this complement gets it stacked as is.
                        if (verb != null && TakesFormalComplement(verb, p.CurrentToken().ActualText, phrases, statements))
                        {
                            phrases.Push(p.CurrentToken());
                            p.TryAdvance();
                        }
                        else
                        {
                            // When the current verb does not accept this complement, the words are
                            // read again as a type or variable (「テキストを」 -> 種類 テキスト + を), else as a noun procedure
                            // (「1日前を」 -> 前 + を), else as a word and a particle the verb takes (「倍精度浮動小数点数として」: an enum member + として).
                            p.MatchTypes(complementRereadTypes);
                            if (p.IsPhraseType(PhraseTypes.形式補語字句))
                            {
                                p.MatchTypes(nounProcedureTypes);
                            }
                            if (p.IsPhraseType(PhraseTypes.形式補語字句))
                            {
                                Token formal = p.CurrentToken();
                                // Finds the shortest tail that is a particle of the verb, or
                                // WoParticle when there is no verb. Example: 「値として」 with a verb
                                // taking として; split 1 gives the tail 「として」, so 値 and として are
                                // stacked as a 実補語句.
                                int split = 1;
                                while (split < formal.Text.Length && (verb != null ? !verb.HasParticle(formal.Text.Substring(split)) : formal.Text.Substring(split) != CharacterTables.WoParticle))
                                {
                                    split++;
                                }
                                // When no tail matched, split equals the text length and the
                                // formal token is stacked whole.
                                phrases.Push(split < formal.Text.Length
                                    ? new 実補語句(new 未知語字句(formal.Text.Substring(0, split), formal.Range.Start), new 助詞字句(formal.Text.Substring(split), formal.Range.Start))
                                    : (IPhrase)formal);
                                p.TryAdvance();
                            }
                            else if (p.IsToken<設定項目名字句>())
                            {
                                // A property of the 種類 (the window's 内容) is taken here with its particle: read again
                                // from the start, the longer formal complement (内容を) would win.
                                Token member = p.CurrentToken();
                                p.TryAdvance();
                                // A property with no particle after it is stacked alone.
                                if (!this.ParseParticlePhrase(p, phrases, member, statements))
                                {
                                    phrases.Push(member);
                                }
                            }
                        }
                    }
                    else if (complementState == null)
                    {
                        // First formal complement before any verb: the snapshot is taken before
                        // the token is stacked, so restoring it undoes the token too.
                        complementState = p.Clone();
                        savedPhrases = phrases.ToArray();
                        phrases.Push(p.CurrentToken());
                        p.TryAdvance();
                    }
                    else
                    {
                        phrases.Push(p.CurrentToken());
                        p.TryAdvance();
                    }
                }
                else
                {
                    // A failed expression sets result to false and ends the loop.
                    if (this.ParseExpression(p, out IPhrase phrase2, phrases, statements, c, d, e))
                    {
                        IPhrase actual = PPhrase.GetActual(phrase2);
                        if (actual is 動詞字句)
                        {
                            // A noun procedure name before とする is the value being assigned, not a
                            // call to bind.
                            if (!(actual is 名詞手順名字句) || !p.CurrentCursor().IsKeyword(Keywords.とする))
                            {
                                verb = (actual as 動詞字句).Verb;
                                // When binding fails and a snapshot exists, the stack and cursor
                                // are restored. verb stays set, so on the second pass the formal
                                // complement is checked against this verb and split if it is not
                                // accepted.
                                if (!this.BindVerbCall(p, verb, ref phrase2, phrases, statements, d) && complementState != null)
                                {
                                    phrases.Clear();
                                    // Pushing savedPhrases from last to first rebuilds the stack
                                    // in the order the snapshot captured.
                                    for (int i = savedPhrases.Length - 1; i != -1; i--)
                                    {
                                        phrases.Push(savedPhrases[i]);
                                    }
                                    p.CopyStateFrom(complementState);
                                    complementState = null;
                                    continue;
                                }
                                // After a bound call, the verb and snapshot no longer apply to the
                                // words that follow.
                                verb = null;
                                complementState = null;
                            }
                        }
                        ParseCursor next = p.CurrentCursor();
                        // 「値を値+1とする」: no verb took the formal complement; before とする its word is read again
                        // as above, as the variable, 種類 or property of that name (else a new variable) with を.
                        if (complementState != null && (next.IsKeyword(Keywords.とする) || next.IsKeyword(Keywords.にする)))
                        {
                            phrases.Clear();
                            for (int i = savedPhrases.Length - 1; i != -1; i--)
                            {
                                phrases.Push(savedPhrases[i]);
                            }
                            p.CopyStateFrom(complementState);
                            complementState = null;
                            // reread lets the second pass split the formal complement even though
                            // no verb was seen.
                            reread = true;
                            continue;
                        }
                        // A complement with its particle is stacked for a later verb.
                        if (phrase2 is 実補語句)
                        {
                            phrases.Push(phrase2);
                            continue;
                        }
                        // Likewise at its 「…したもの」 before が (「機械：6を二乗したものが36なら」), before を返す (「機械：6を二乗したものを返す」) or, as a complement's value, before a particle.
                        if ((phrase2 is 複文句 || actual is 動詞名詞化字句 && (next.IsPhraseType(PhraseTypes.が助詞) || (this.receiverInComplement || IsBeforeReturn(next)) && next.IsToken<助詞字句>())) && phrases == this.receiverPhrases)
                        {
                            phrase = phrase2;
                            break;
                        }
                        // A 複文句 outside a receiver stays on the stack as a clause of the next
                        // verb.
                        if (phrase2 is 複文句)
                        {
                            phrases.Push(phrase2);
                            continue;
                        }
                        // A verb in its conjunctive base form ends the phrase as it is.
                        if (phrase2 is 連用形基底動詞字句)
                        {
                            phrase = phrase2;
                            break;
                        }
                        // Each listed follower (an assignment keyword, a condition, a colon, an
                        // unattached の, equality, a closing bracket, でない, a clause start, とは or
                        // the condition suffix) belongs to an enclosing construct, so the phrase
                        // ends here.
                        if (next.IsKeyword(Keywords.とする) || next.IsKeyword(Keywords.にする) || this.IsConditionalPhrase(phrase2) || next.IsPhraseType(PhraseTypes.コロン字句) || next.IsPhraseType(PhraseTypes.連体詞の字句) && !IsComplementOf(next) || next.IsPhraseType(PhraseTypes.等価比較演算子字句) || next.IsToken<閉じ括弧字句>() || this.IsPhraseTypeBoundary(next, PhraseTypes.でない条件末尾字句) || IsConditionClause(next) || IsElseClause(next) || next.IsKeyword(Keywords.とは) || next.MatchText(StringTable.GetConditionSuffix()))
                        {
                            phrase = phrase2;
                            break;
                        }
                        // An operand of かつ/または (c) ends before 限り, になるまで or となるまで, which take the whole chain as の間 does.
                        if (c && IsComparisonStart(next))
                        {
                            phrase = phrase2;
                            break;
                        }
                        // Outside a かつ/または operand, a comma makes the phrase one more stacked item
                        // of a list.
                        if (!c && p.CurrentCursor().IsPhraseType(PhraseTypes.カンマ字句))
                        {
                            phrases.Push(phrase2);
                            continue;
                        }
                        // A Japanese condition is tried with no stack, so stacked complements stay
                        // for the verb.
                        if (this.TryMatchFollowingComparisonCondition(p, phrase2, null, out IPhrase condition, statements, d))
                        {
                            phrase = condition;
                            break;
                        }
                        if (phrase2.PhraseType == PhraseTypes.形式補語字句)
                        {
                            phrases.Push(phrase2);
                            continue;
                        }
                        // A following particle makes the phrase a complement, and the loop goes
                        // on.
                        if (this.ParseParticlePhrase(p, phrases, phrase2, statements))
                        {
                            continue;
                        }
                        phrase = phrase2;
                        break;
                    }
                    result = false;
                    break;
                }
            }
            // No consumed token counts as failure even when result is true.
            if (position == p.Position())
            {
                return false;
            }
            return result;
        }

        /// <summary>
        /// 「{10,10}から{20,10}の四角形を描く」: の that no member took, before a formal complement, is the particle of a
        /// complement (図形描画's [助詞("の")] 大きさ).
        /// </summary>
        static bool IsComplementOf(ParseCursor p)
        {
            // Looks past the の on a clone, so the real cursor does not move.
            return p.IsToken<連体詞の字句>() && p.Clone() is ParseCursor after && after.TryAdvance() && after.IsPhraseType(PhraseTypes.形式補語字句);
        }

        /// <summary>
        /// 「機械：6を二乗したものを返す」: the particle stands before the reserved verb 返す, which is no procedure of a receiver.
        /// </summary>
        static bool IsBeforeReturn(ParseCursor p)
        {
            // Looks one token ahead on a clone. A verb token without a verb entry does not match.
            return p.Clone() is ParseCursor after && after.TryAdvance() && after.CurrentCursor().CurrentToken() is 動詞字句 verb && verb.Verb != null && verb.Verb.IsMatch(ReservedVerbs.返す);
        }

        bool BindVerbCall(ParseCursor p, 動詞語 verb, ref IPhrase phrase, PhraseStack phrases, IVariableStore statements, bool d)
        {
            // Without a stack there is nothing to bind, so the verb phrase is kept and counts as
            // bound.
            if (phrases == null)
            {
                return true;
            }
            // A verb before という is the name it gives (「ファイルへ開くという項目を追加する」): the complements are the outer verb's.
            if (!p.IsEnd() && p.CurrentToken().Text == CharacterTables.ToIuParticle)
            {
                return true;
            }
            int count;
            // MatchVerbPhrases decides how many stacked phrases the verb takes, taking into
            // account whether the verb is nominalized. False lets ParseVerbPhrase read the words
            // again.
            if (!this.MatchVerbPhrases(phrases, verb, statements, out count, phrase is 動詞名詞化字句))
            {
                return false;
            }
            // The first count stacked phrases and the verb form a sentence or another verb phrase.
            phrase = Sentence.Create(phrases, phrase, verb, statements, count);
            IPrototypeExpression prototype;
            if (phrase is IPrototypeExpression)
            {
                prototype = phrase as IPrototypeExpression;
            }
            else if (phrase is 連用形基底動詞字句)
            {
                prototype = new NoArgsPrototypePhrase(phrase as 連用形基底動詞字句, statements.DefaultConstruct());
            }
            else
            {
                // Results that are neither prototypes nor conjunctive verbs are kept. A past-form
                // verb before a member assignment is wrapped as a property access.
                if (phrase is 動詞過去形字句 && IsMemberAssignment(p))
                {
                    phrase = this.WrapPropertyAccess(p, phrase);
                }
                return true;
            }
            // With d set, a sentence ending the statement is marked as a statement, unless its
            // verb is in the conjunctive base form, which the next check handles.
            if (d && prototype is Sentence && IsStatementEnd(p.CurrentCursor()) && !(prototype.動詞字句 is 連用形基底動詞字句))
            {
                this.ApplySentenceFlag((IPhrase)prototype, false);
            }
            // A clause in て (「一覧へ5を加えて、…」) runs what the same words run as a statement (追加, not 追加したもの).
            if (prototype is Sentence && prototype.動詞字句 is 連用形基底動詞字句 && !IsTerminator(p.CurrentCursor()) && !p.CurrentCursor().IsKeyword(Keywords.すべて))
            {
                this.ApplySentenceFlag((IPhrase)prototype, false);
            }
            // Create gives null when no procedure was linked. The else branches below handle that
            // case.
            ProcedureCallExpression call = ProcedureCallExpression.Create(prototype, (IProcedureLookup)statements);
            if (call != null)
            {
                phrase = call;
                // Procedures that return arrays are registered with the scope.
                RegisterArrayReturnVerbs(call.MethodInfo, statements);
                if (call is StaticCallExpression)
                {
                    if ((call as StaticCallExpression).MethodInfo.IsCreateMethod)
                    {
                        phrase = this.ToCreateSentence(call, statements);
                    }
                    else
                    {
                        // A static call that is not a constructor gets its variable-name
                        // complements resolved by ApplyComplements.
                        this.ApplyComplements(call, statements);
                    }
                }
                else if (call is DynamicCallExpression)
                {
                    DynamicCallExpression dynamicCall = call as DynamicCallExpression;
                    手順定義 method = call.MethodInfo;
                    // The phrase given as the receiver complement gets the procedure's declaring
                    // type applied to it.
                    if (method != null && method.FindReceiverComplement() != null && ((IComplementOwner)prototype).TryGetPhrase(((実補語定義型)method.FindReceiverComplement()).Particle, out IPhrase target))
                    {
                        this.ApplyTypeToPhrase2(target, method.DeclaringType);
                    }
                    if (verb.IsMatch(ReservedVerbs.作る))
                    {
                        IPhrase created = this.ToCreateSentence(call, statements);
                        if (created != null)
                        {
                            phrase = created;
                        }
                    }
                    // Variable-name arguments are resolved against every overload the dynamic call
                    // may reach.
                    this.ReplaceVariableNameArguments(prototype, dynamicCall.Overloads, statements);
                }
                if (phrase is ProcedureCallExpression)
                {
                    // A result that is still a procedure call is passed through
                    // WrapIterativePhrase.
                    phrase = this.WrapIterativePhrase(phrase as ProcedureCallExpression);
                }
            }
            // 「ラベルを作ったもの」 that no procedure of 作る takes makes a new object, as the statement does (ToPhraseStatement).
            else if (verb.IsMatch(ReservedVerbs.作る) && prototype.動詞字句 is 動詞名詞化字句 && prototype is IPrototypeSentence)
            {
                phrase = new CreateObjectExpression(null, prototype as IPrototypeSentence, statements);
            }
            // A call left to run time (「編集へ写すという項目を追加する」 on an item made by name) names its variable too, as one linked does.
            else if (prototype is Sentence)
            {
                this.ReplaceVariableNameArguments(prototype, prototype.PVerb.Overloads.Matches(prototype), statements);
            }
            動詞字句 verbToken = prototype.動詞字句;
            // A conjunctive verb that is not at a terminator and not before すべて turns the call
            // into a 複文句. The stack, reversed to source order, forms its children with the call
            // last, and is then cleared.
            if (verbToken is 連用形基底動詞字句 && !IsTerminator(p.CurrentCursor()) && !p.ConsumeKeyword(Keywords.すべて))
            {
                if (phrase is IItReferedPhrase)
                {
                    this.SetItReference(statements, phrase as IItReferedPhrase);
                }
                PhraseCollection items = this.ReversePhraseStack(phrases);
                items.Add(phrase);
                phrases.Clear();
                phrase = new 複文句(phrase, verbToken, items.ToArray());
            }
            // A past-form verb before a member assignment makes the phrase a property access.
            if (verbToken is 動詞過去形字句 && IsMemberAssignment(p))
            {
                phrase = this.WrapPropertyAccess(p, phrase);
            }
            // A result that is still a procedure call has its it-reference set, after any
            // reference set for a clause above.
            if (phrase is ProcedureCallExpression)
            {
                ProcedureCallExpression expression = phrase as ProcedureCallExpression;
                this.SetItReference(statements, (IItReferedPhrase)expression);
            }
            return true;
        }

        void ApplyComplements(ProcedureCallExpression expression, IVariableStore statements)
        {
            // Only complement definitions whose managed type is PVariableName, or derives from it,
            // are looked at.
            foreach (IComplement complement in expression.MethodInfo.Complements)
            {
                if (complement is 実補語定義)
                {
                    実補語定義 definition = complement as 実補語定義;
                    // The complement's phrase must be a literal that is not already a variable
                    // token, so a bare word is read as the variable it names.
                    if (typeof(PVariableName).IsAssignableFrom(definition.ManagedValueType) && ((IComplementOwner)expression.Expression).TryGetPhrase(definition.Particle, out IPhrase value) && value is ILiteralPhrase && !(value is IVariableToken))
                    {
                        // ParseWriteReceiver gives the variable and the phrase that stands in for
                        // the word. A null variable leaves the call as it is.
                        PVariable variable = this.ParseWriteReceiver(value, null, false, out IPhrase replaced, statements);
                        if (variable != null)
                        {
                            Sentence sentence = expression.Expression.BaseSentence;
                            if (sentence != null)
                            {
                                // The base sentence gets the new phrase in place of the word. An
                                // unknown token also records the variable it resolved to.
                                sentence.Replace(value, replaced);
                            }
                            if (value is IUnknownToken)
                            {
                                (value as IUnknownToken).SetActualVariable(variable);
                            }
                        }
                    }
                }
            }
        }
    }
}
