/*
 * Reads what follows an owner phrase and the contents of brackets after a phrase, and builds
 * phrases for member reads, noun procedure calls, ordinals, indexers, type phrases and calls.
 * ParseObjectAccess tries its readings in a fixed order: joined or longest property names on
 * values typed at run time, ParseNounProcedure, the ネット型 keyword, member tokens, formal
 * complements, and finally a general ParseOperand with an optional counter word. A reading that
 * fails rolls back by copying a saved ParseCursor clone into the cursor with CopyStateFrom. The
 * cursor's keyword rules are shared state: RegisterMemberNames adds a type's member names and
 * UnregisterMemberNames takes them out again, each ending with ReadNextToken, so
 * ParseTypeMemberPhrase and TryParseMemberAccess call them as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using App.Delegates;
using Converters;
using KeywordRules;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Resources;
using Rules;

namespace Landero.Parser
{
    public sealed partial class ScriptParser
    {
        /// <summary>
        /// Called with p on the token that joins the owner t to its member, which is skipped first.
        /// Returns false with u null when nothing but a terminator or a 助詞字句 follows, or when a
        /// formal complement can't be read as a member. Every other path returns true. The phrases
        /// in s come before this access's own tokens in the result.
        /// </summary>
        bool ParseObjectAccess(ParseCursor p, PhraseStack q, IVariableStore r,
            PhraseCollection s, IPhrase t, out IPhrase u)
        {
            // The joining token is stepped over here, so every test below looks at the word after
            // it.
            p.TryAdvance();
            // A 助詞字句 right after the joining token means no member word was written, so the caller
            // keeps its own reading.
            if (IsTerminator(p.CurrentCursor()) || IsTokenOfType<助詞字句>(p))
            {
                u = null;
                return false;
            }
            else
            {
                // v starts with s's phrases, and each branch below appends its tokens to v, so the
                // built phrase spans the owner's phrases and the member together.
                var v = CreatePhraseCollection(s.ToArray());
                CollectLeadingTrivia(p, v);
                // The current token is re-matched against phraseStopTypes before any branch checks
                // what kind of token it is.
                p.MatchTypes(phraseStopTypes);
                // A value typed at run time has its members read by name, and a property name may hold と
                // (「メイン画面のボタン1の位置と大きさ」): a word, と and a word that a referenced type names as one property are one member.
                var joined = p.Clone();
                // The conditions run left to right, so joined only advances while the earlier ones
                // hold. With p on 位置 and joined on 大きさ, the name tested is 位置と大きさ, checked against
                // every type of every reference in the current file.
                if (PType.IsVariant(t.GetPType()) && p.IsToken<未知語字句>() && joined.TryAdvance() && joined.CurrentToken().Text == CharacterTables.ToParticle && joined.TryAdvance()
                    && joined.IsToken<未知語字句>() && r.CurrentFile().References.Any(n => n.Types.Values.Any(type => type.TryGetPropertyInfo(p.CurrentToken().Text + CharacterTables.ToParticle + joined.CurrentToken().Text, out IPPropertyInfo _))))
                {
                    // The range starts at the first word and is as long as all three texts
                    // together. For 位置, と and 大きさ that is 2 + 1 + 3 = 6 characters.
                    var range = new CodeRange(p.CurrentToken().Range.Start, p.CurrentToken().Text.Length + CharacterTables.ToParticle.Length + joined.CurrentToken().Text.Length);
                    // The unknown token is widened to the joined length and accepted. Its range is
                    // then set to the joined span, and p stays on that one token for the branches
                    // below, with no early return.
                    p.SetUnknownLength(range.Length);
                    UnknownTokenRule.Instance.Accepts(p);
                    p.CurrentToken().Range = range;
                }
                // A property name may start with a verb (「手紙の送信日」, 「項目の作成日」) or a variable's name (表示番号 beside
                // a variable 表): the longest name a referenced type gives a property, read from that word on, is the member.
                else if (PType.IsVariant(t.GetPType()) && (p.IsToken<動詞字句>() || p.IsToken<変数字句>()))
                {
                    // Every property name of every type in the current file's references is a
                    // candidate. A candidate must be longer than the current token and match the
                    // source text at p's position. The longest one wins: with 送信 as the token and
                    // 送信日 and 送信日時 both present in 「送信日時の」, 送信日時 is taken.
                    var name = r.CurrentFile().References.SelectMany(n => n.Types.Values).SelectMany(type => type.Properties.Values).Select(property => property.Name)
                        .Where(n => n.Length > p.CurrentToken().Text.Length && string.CompareOrdinal(p.Source, p.Position(), n, 0, n.Length) == 0).OrderByDescending(n => n.Length).FirstOrDefault();
                    // null means no property name extends the word, so the reading falls through
                    // to the noun procedure and member branches.
                    if (name != null)
                    {
                        p.SetUnknownLength(name.Length);
                        UnknownTokenRule.Instance.Accepts(p);
                        var member = p.CurrentToken();
                        v.Add(member);
                        // The widened token is returned at once as the member, so no noun
                        // procedure reading is tried on it.
                        u = new ObjectAccessPhrase(t, member, v.ToArray());
                        p.TryAdvance();
                        return true;
                    }
                }


                // fieldLoop is the point ParseNounProcedure restores p to on each path where it
                // gives up.
                var fieldLoop = p.Clone();

                // A noun procedure is tried first. On success u is already set and control drops
                // to the final return true.
                if (ParseNounProcedure(p, fieldLoop, q,
                    v, t, r, out u))
                {

                }
                else if (p.IsKeyword(Keywords.ネット型) &&
                        (IsPhraseOfType<IPTypeToken>(t)
                        || t is DoubleQuotedPhrase || t is 名前句 || t is ジェネリック型名句))
                {
                    // IsPhraseOfType looks through one DoubleQuotedPhrase, so a quoted type name
                    // followed by ネット型 also reaches BuildNetTypePhrase.
                    v.Add(p.CurrentToken());
                    p.TryAdvance();
                    //class の後に型名を指す字句
                    u = BuildNetTypePhrase(r, t, v);
                }
                // A variable named as a noun procedure of the receiver's type (合計 beside 「値段の合計」) leaves the procedure, read
                // by its name as where no variable has that name (it was the element the variable gave: #123 0, 2).
                else if (IsITokenBoundary<変数字句>(p) && t.GetPType() is PType owner && !PType.IsVariant(owner) && p.Clone() is ParseCursor noun && TryConsumeIToken<名詞手順名字句>(noun)
                    && ((名詞手順名字句)noun.CurrentToken()).Verb.Overloads.Any(m => m.DeclaringType != null && m.DeclaringType.IsAssignable(owner)))
                {
                    // noun is a clone of p that was re-read as a 名詞手順名字句. It is used only when an
                    // overload's DeclaringType.IsAssignable(owner) holds and the owner's type is
                    // not variant. p takes noun's state before stepping past the procedure word.
                    v.Add(noun.CurrentToken());
                    u = new ObjectAccessPhrase(t, noun.CurrentToken(), v.ToArray());
                    p.CopyStateFrom(noun);
                    p.TryAdvance();
                }
                else if ((IsITokenBoundary<設定項目名字句>(p)
                    || IsITokenBoundary<フィールド名字句>(p)
                    || IsITokenBoundary<メンバ名字句>(p)
                    // A variable before a counter word is the number of an ordinal (「AのN番から」), not a member.
                    || IsITokenBoundary<変数字句>(p) && !(p.Clone() is ParseCursor ahead && ahead.TryAdvance() && IsCounterWord(ahead))
                    || IsITokenBoundary<イベント手順名字句>(p)
                    ))
                {
                    // Only a 変数字句 member is tried as the complement of a noun procedure after it.
                    // The attempt runs on a clone placed past the variable, so p stays put when it
                    // fails.
                    var v2 = p.CurrentToken();
                    var after = p.Clone();
                    if (v2 is 変数字句 && after.TryAdvance() && ParseOwnedNounComplement(after, q, r, v, t, v2, out u))
                    {
                        p.CopyStateFrom(after);
                        return true;
                    }
                    // Otherwise the member token itself becomes the member of a plain
                    // ObjectAccessPhrase, and p moves past it.
                    v.Add(v2);
                    var op1 = new ObjectAccessPhrase(t, v2, v.ToArray());
                    u = op1;
                    p.TryAdvance();
                }
                else if (p.IsPhraseType(PhraseTypes.形式補語字句))
                {
                    // A formal complement token is re-read as each member token kind in turn, and
                    // the first kind that fits is taken as the member.
                    if (p.ConsumeToken<設定項目名字句>() || p.ConsumeToken<フィールド名字句>()
                         || p.ConsumeToken<メンバ名字句>()
                         || p.ConsumeToken<変数字句>()
                         || p.ConsumeToken<イベント手順名字句>())
                    {
                        var v2 = p.CurrentToken();
                        v.Add(v2);
                        u = new ObjectAccessPhrase(t, v2, v.ToArray());
                        p.TryAdvance();
                    }
                    else if (PType.IsVariant(t.GetPType()) && p.CurrentToken().Text.EndsWith(CharacterTables.WoParticle))
                    {
                        // A value typed at run time has its members read by name (「対象セルの内容を…とする」): the member
                        // is the word before the を of a formal complement, and the を is read next.
                        p.SetUnknownLength(p.CurrentToken().Text.Length - CharacterTables.WoParticle.Length);
                        // The token is shortened by the length of を and accepted as unknown. For
                        // 内容を (3 characters) the member becomes 内容 (2), and the next TryAdvance
                        // reads を on its own.
                        UnknownTokenRule.Instance.Accepts(p);
                        var v2 = p.CurrentToken();
                        v.Add(v2);
                        u = new ObjectAccessPhrase(t, v2, v.ToArray());
                        p.TryAdvance();
                    }
                    else
                    {
                        // A formal complement that is neither a member nor ends in を on a variant
                        // value is not an access, so false goes back to the caller.
                        u = null;
                        return false;
                    }
                }
                else
                {
                    IPhrase v2;
                    // The operand is parsed on a fresh stack. With the last flag false,
                    // ParseOperand dispatches on the token kind instead of going through
                    // ParseColonPhrase.
                    if (ParseOperand(p, out v2, NewPhraseStack(), r, true, false, false))
                    {
                        // The operand may be the complement of a noun procedure after it, as in
                        // 「0.256の1桁パーセント形式」. That reading is taken before any counter word or
                        // member reading.
                        if (ParseOwnedNounComplement(p, q, r, v, t, v2, out u))
                        {
                            return true;
                        }
                        v.Add(v2);
                        // A counter word after the operand makes it an ordinal; v is reduced to
                        // the ordinal phrase so that an optional following verb wraps the whole
                        // ordinal. As in ParseSuffixedPhrase, a longer particle (「名簿の2列目と」) stays the particle;
                        // a counter word that is also another word (文字 a particle of 「文の2文字から」, 列 a variable) is the counter.
                        if (p.IsToken<助数詞字句>() || ((p.IsToken<形式補語字句>() || IsCounterWord(p)) && p.ConsumeToken<助数詞字句>()))
                        {
                            // In 「文の2文字から」 the operand is 2 and p is on 文字. IsCounterWord sees a
                            // re-read 助数詞字句 with the same text, ConsumeToken turns it into a
                            // counter word, and 主序数詞句 joins t, 2 and 文字.
                            var v3 = p.CurrentToken();
                            v.Add(v3);
                            var phrase = new 主序数詞句(t, v2, v3, v.ToArray());
                            // v is reduced to the single ordinal phrase, so both the verb wrapper
                            // and GetCombinedPhrase below start from the ordinal.
                            v.ReplaceWith(phrase);
                            p.TryAdvance();
                            if (p.IsToken<動詞字句>())
                            {
                                var pvp = p.CurrentToken() as 動詞字句;
                                v.Add(pvp);

                                // A 動詞字句 right after the ordinal is wrapped with it into one
                                // OrdinalVerbPhrase, which takes the store's default construct.
                                var op = new OrdinalVerbPhrase(phrase, pvp, v.ToArray(), r.DefaultConstruct());

                                u = op;
                                p.TryAdvance();
                            }
                            else
                            {
                                u = v.GetCombinedPhrase();
                            }
                        }
                        else
                        {
                            v2.GetPType();
                            // A string constant or number after の reads as an index into the
                            // owner. Any other operand reads as a member named by that operand.
                            if (v2 is 文字列定数句
                                || v2 is 数値字句)
                            {
                                u = new インデクサアクセス句(t, v2, v.ToArray());
                            }
                            else
                            {
                                u = new ObjectAccessPhrase(t, v2, v.ToArray());
                            }
                        }
                    }
                }
                // Every branch that reaches here returns true. Only the two failures inside the
                // formal complement branch and the early check return false.
                return true;
            }
        }

        /// <summary>
        /// A word that is a counter word as a whole, whatever else it is read as (a one-letter particle, 文字 a particle of
        /// 「文の2文字から」, 列 a variable of the script), not one that begins with one (列目と).
        /// </summary>
        static bool IsCounterWord(ParseCursor p)
        {
            // ConsumeToken may re-read the clone as a shorter token. Comparing the texts accepts
            // only a counter word that spans the whole of p's current word, so p itself is never
            // changed.
            var ahead = p.Clone();
            return ahead.ConsumeToken<助数詞字句>() && ahead.CurrentToken().Text == p.CurrentToken().Text;
        }

        /// <summary>A counter word with a particle right after it (「3文字から」), so no particle itself.</summary>
        static bool IsCounterBeforeParticle(ParseCursor p)
        {
            // Both steps run on a clone: the word must be re-read as a 助数詞字句, and the token after
            // it must be a 助詞字句.
            var ahead = p.Clone();
            return ahead.ConsumeToken<助数詞字句>() && ahead.TryAdvance() && ahead.IsToken<助詞字句>();
        }

        /// <summary>
        /// 「0.256の1桁パーセント形式」: an operand after の whose particle the noun procedure after it
        /// takes, one with a default complement, is that procedure's complement and the owner t its
        /// default argument, as in 「1桁で0.256のパーセント形式」. p moves only when it is.
        /// </summary>
        bool ParseOwnedNounComplement(ParseCursor p, PhraseStack q, IVariableStore r, PhraseCollection s, IPhrase t, IPhrase operand, out IPhrase u)
        {
            // The particle phrase is built on a clone and a fresh stack. Nothing reaches q or p
            // unless the whole reading succeeds.
            var ahead = p.Clone();
            var taken = NewPhraseStack();
            u = null;
            // In order, these checks need: a particle phrase built from the operand whose top is a
            // 実補語句, a 名詞手順名字句 after it, a procedure with a default particle, and a procedure that
            // takes that complement's particle. If any check fails, nothing has changed.
            if (!ParseParticlePhrase(ahead, taken, operand, r) || !(taken.Peek() is 実補語句 complement) || !TryConsumeIToken<名詞手順名字句>(ahead)
                || !(ahead.CurrentToken() as 名詞手順名字句).Verb.Overloads.HasDefaultParticle || !(ahead.CurrentToken() as 名詞手順名字句).Verb.HasParticle(complement.Particle.Text))
            {
                return false;
            }
            // The complement is pushed onto q so that ParseNounProcedure finds it as the pending
            // receiver and takes t as the default argument.
            q.Push(complement);
            if (!ParseNounProcedure(ahead, ahead.Clone(), q, s, t, r, out u))
            {
                // The push is undone when the noun procedure is refused, so q holds what it held
                // on entry.
                q.Pop();
                return false;
            }
            // p only takes the advanced state after the noun procedure has been built.
            p.CopyStateFrom(ahead);
            return true;
        }

        /// <summary>
        /// Builds the ネット型名句 for the tokens in r. Its pending type is the owner's Landero type, or
        /// the .NET type named by the owner. When no type is found, a script error is raised and
        /// the phrase is still returned, with no pending type set.
        /// </summary>
        ネット型名句 BuildNetTypePhrase(IVariableStore p, IPhrase q, PhraseCollection r)
        {
            // GetActual gives the phrase inside a quoted phrase. The name lookup below uses its
            // text, while the check on q still sees the quotes.
            var v2 = PPhrase.GetActual(q);
            var v = new ネット型名句(r.ToArray());

            // A phrase that already carries a Landero type is used directly, with no name lookup.
            if (v2 is IPTypeToken)
            {
                // A type token keeps its own Landero type, and nothing is looked up through the
                // plugins.
                v.SetPendingType((v2 as IPTypeToken).LanderoType);
                return v;
            }
            else
            {
                var v3 = ResolveTypeOf(p, v2);

                if (v3 != null)
                {
                    // The found .NET type is wrapped as a managed PType and set as the phrase's
                    // pending type.
                    var type = PTypeManaged.GetInstance(v3);
                    v.SetPendingType(type);

                    //型エディタでの表示用
                    if (q is DoubleQuotedPhrase)
                    {
                        // For a quoted type name, a 種類字句 with the same text, r's range and the
                        // resolved type is set as the quoted phrase's resolved token.
                        var typeLit = new 種類字句(v2.Text, r.GetRange(), type);
                        (q as DoubleQuotedPhrase).SetResolvedToken(typeLit);
                    }

                }
                else
                {
                    // The error message includes the unresolved name. The caller still gets v,
                    // with no pending type.
                    RaiseScriptError(StringTable.GetString571(), StringTable.GetString315() + (v2.Text) + StringTable.GetString572(), v2.Range, p);
                }

                return v;
            }
        }

        /// <summary>
        /// Resolves a phrase to a .NET type through the plugins of the store. A ジェネリック型名句 is tried
        /// as a generic definition first. Any exception from a lookup or from building the type
        /// gives null.
        /// </summary>
        static Type ResolveTypeOf(IVariableStore p, IPhrase q)
        {
            var v3 = q;
            // For a generic name, the target's text names the generic definition. When no generic
            // definition has that name, the target's plain name is looked up further down.
            if (q is ジェネリック型名句)
            {
                var v4 = q as ジェネリック型名句;
                v3 = v4.Target;
                var v2 = p.Plugins().FindGenericType(v3.ActualText);
                if (v2 != null)
                {
                    var operands = v4.GetElements();
                    try
                    {
                        // Element 0 is the target itself, so the type arguments are elements 1
                        // onward. A phrase with elements [target, A, B] gives a two-slot array,
                        // and each slot is resolved by calling this method again.
                        var v7 = new Type[operands.Length - 1];
                        for (int i = 0; i < v7.Length; i++)
                        {
                            v7[i] = ResolveTypeOf(p, operands[i + 1]);
                        }

                        // An argument that resolved to null makes MakeGenericType throw. The catch
                        // below turns that into null, as it does for a wrong argument count.
                        return v2.MakeGenericType(v7);
                    }
                    catch (Exception ex)
                    {
                        return null;
                    }
                }
            }

            Type v5;
            try
            {
                // Exceptions from the plugin lookup are caught and give null, so callers only need
                // to test for null.
                v5 = p.Plugins().FindType(v3.ActualText);
            }
            catch (Exception ex)
            {
                v5 = null;
            }
            return v5;
        }

        /// <summary>
        /// Tests the phrase's kind after taking one DoubleQuotedPhrase wrapper off, so 「"X"」 counts
        /// as X.
        /// </summary>
        private bool IsPhraseOfType<T>(IPhrase p)
        {
            if (p is DoubleQuotedPhrase)
            {
                p = (p as DoubleQuotedPhrase).ActualPhrase;
            }
            return p is T;
        }

        /// <summary>
        /// Called with p on an opening 括弧字句 and r holding the phrases before it. r is emptied, and
        /// exactly one phrase goes back in: a typed phrase, an indexer access, a call, a
        /// function-style phrase or an error. For a 種類字句, its member names are registered only
        /// while the first assignments inside the brackets are read.
        /// </summary>
        void ParseTypeMemberPhrase(ParseCursor p, IVariableStore q, PhraseCollection r)
        {
            // The phrases before the bracket are combined into one phrase v and r is cleared,
            // because the built phrase replaces them in r.
            var v = r.GetCombinedPhrase();
            r.Clear();
            bool v27 = false;
            List<IPMemberInfo> v21 = null;
            // For a 種類字句, every member of its type is collected and registered, so a member name
            // right after the bracket reads as a member token. v27 records that the registration
            // is still active.
            if (v is 種類字句)
            {
                var v20 = (v as 種類字句).LanderoType;
                v21 = new List<IPMemberInfo>();

                v20.CollectMembers(v21);
                RegisterMemberNames(p, v21);
                v27 = true;

            }
            // v6 collects every token of the whole construct: the owner, both brackets and the
            // contents.
            var v6 = CreatePhraseCollection(new IPhrase[] { v });

            CollectLeadingTrivia(p, v6);
            var v2 = p.CurrentToken() as 括弧字句;
            v6.Add(v2);
            IPhrase v3 = null;


            // The contents are parsed in a MemberContext built over q, so assigned values and
            // declared members are checked in that context.
            var info = new MemberContext(q);
            if (p.TryAdvance())
            {
                CollectPhrases(p, v6);
                // An empty pair of brackets skips the loop, so v3 stays null.
                if (!(p.IsTokenKind(NodeKind.Group)))
                {
                    var v7 = NewPhraseCollection();
                    var v22 = NewPhraseStack();
                    // v9 records a comma, v12 a complement and v13 an attribute assignment. After
                    // the loop these flags pick the kind of the contents phrase.
                    bool v9 = false;
                    bool v12 = false;
                    bool v13 = false;
                    do
                    {
                        CollectPhrases(p, v7);
                        IPhrase s;
                        IPhrase v8;
                        // A property name that starts an assigned value is kept as one phrase and
                        // marks the contents as attribute assignments.
                        if (p.IsToken<設定項目名字句>() && ParseAssignedValue(p, out v8, info))
                        {
                            v7.Add(v8);
                            v13 = true;
                        }
                        else
                        {
                            // The first item that is not an assignment takes the member names out
                            // again and re-applies the rule. This happens only once, so the rest
                            // of the contents reads its words normally.
                            if (v27)
                            {
                                UnregisterMemberNames(p, v21);
                                p.ApplyRule();
                                v27 = false;
                            }

                            // The loop stops when no verb phrase can be read. Whatever was
                            // collected is still used.
                            if (!ParseVerbPhrase(p, v22, out s, (IVariableStore)info, true, false, true)) break;

                            if (s != null)
                                v22.Push(s);

                            // Everything on the stack is moved into v7 and each phrase is checked
                            // for its kind. The stack itself is not cleared, so a later pass
                            // through the loop adds these phrases to v7 again.
                            var nextPhrase1 = v22.Count > 0;
                            if (nextPhrase1)
                            {
                                foreach (var v10 in v22.ToPhraseArray())
                                {
                                    if (v10 is 実補語句 || v10 is 形式補語字句)
                                    {
                                        v12 = true;
                                    }
                                    else if (v10 is 属性値代入句)
                                    {
                                        v13 = true;
                                    }
                                    else if (v10.PhraseType == PhraseTypes.カンマ字句)
                                    {
                                        v9 = true;
                                    }
                                    v7.Add(v10);
                                }
                            }
                            // A closing bracket, a keyword or a comparison operator ends the
                            // contents even before the statement ends.
                            if (p.IsTokenKind(NodeKind.Group)
                                || p.CurrentCursor().IsToken<IKeywordToken>()
                                || p.CurrentCursor().IsToken<ICompareOperator>()
                                ) break;

                            // A comma or colon between items is kept in v7 as a separator. Only
                            // the comma marks the contents as a list.
                            if (p.IsPhraseType(PhraseTypes.カンマ字句))
                            {
                                v7.Add(p.CurrentToken());
                                p.TryAdvance();

                                v9 = true;
                            }
                            else if (p.IsPhraseType(PhraseTypes.コロン字句))
                            {
                                v7.Add(p.CurrentToken());
                                p.TryAdvance();
                            }
                        }

                    } while (!IsStatementEnd(p) && !IsConditionClause(p));
                    // When several flags are set, the first match wins: complements over attribute
                    // assignments, then comma lists, then a plain combined phrase.
                    if (v12)
                    {
                        v3 = new ComplementContainer(v7.ToArray(), null);
                    }
                    else if (v13)
                    {
                        v3 = new 初期属性値列挙句(v7.ToArray());
                    }
                    else if (v9)
                    {
                        v3 = new カンマ列挙句(v7.ToArray());
                    }
                    else
                    {
                        v3 = v7.GetCombinedPhrase();
                    }

                    if (v3 != null)
                        v6.Add(v3);
                }
            }
            bool v18 = false;
            // The member names are unregistered here when the loop never did it, for example with
            // empty brackets or contents that are only assignments.
            if (v is 種類字句)
            {
                if (v27)
                {
                    UnregisterMemberNames(p, v21);
                    v27 = false;
                }
                動詞語 a0;
                // A 種類字句 whose name is also a verb of the procedure lookup sets v18, so the
                // bracket is read as that verb's call and not as type parameters.
                if ((q as IProcedureLookup).TryGetVerb(v.ActualText, out a0))
                {
                    v18 = true;
                }
            }

            CollectPhrases(p, v6);
            // The closing bracket is required for every reading. Without it the error branch at
            // the end is taken.
            if (p.IsTokenKind(NodeKind.Group))
            {
                var v15 = p.CurrentToken() as 括弧字句;
                v6.Add(v15);
                p.TryAdvance();

                var t = v.GetPType();
                // A type token that names no verb becomes a type phrase. Contents of attribute
                // assignments give an AttributedTypeNamePhrase, and any other contents a
                // ParameteredTypePhrase.
                if (v is IPTypeToken && !v18)
                {
                    if (v3 is 初期属性値列挙句)
                    {
                        r.Add(new AttributedTypeNamePhrase(v as IPTypeToken, v6.ToArray()));
                    }
                    else
                    {
                        r.Add(new ParameteredTypePhrase(v as IPTypeToken, v3, v6.ToArray()));
                    }

                    return;
                }
                else if ((t != null && t.HasIndexer) || v is IVariableToken || v is フィールドアクセス句 || v is 設定項目アクセス句)
                {
                    // A verb standing alone as the index is a call without complements (「果物(番号を得る)」).
                    if (v3 is 動詞字句) ResolvePrototype(ref v3, q);
                    // Indexer access is chosen when v's type has an indexer or v is a variable,
                    // field access or property access. v3 is the index.
                    r.Add(new MathIndexerAccessPhrase(v, v3, v6.ToArray()));
                    return;
                }
                else if (v is 動詞字句)
                {
                    // v3 is the argument phrase of the call. The call is then bound through the
                    // procedure lookup of q.
                    var callExpr = new FunctionCallPhrase(v as 動詞字句, v3, v6.ToArray(), q.DefaultConstruct());

                    var expr = ProcedureCallExpression.Create(
                        callExpr
                        , q as IProcedureLookup);
                    // No procedure takes these arguments (Create gives null): the call stays unbound
                    // and is reported when it runs.
                    if (expr == null)
                    {
                        r.Add(callExpr);
                        return;
                    }
                    // When the bound procedure returns an array type, that type's verbs become
                    // known to the current file's references before the call is recorded.
                    RegisterArrayReturnVerbs(expr.MethodInfo, q);

                    // SetItReference is given the bound call expression before that expression is
                    // added to r.
                    SetItReference(q, expr);
                    r.Add(expr);
                    return;
                }
                else if (v is IConstantPhrase)
                {
                    //添字でない場合に定数の場合にそのまま括弧がある場合にエラー
                    var parseErrorPhrase = CreateParseErrorPhrase(StringTable.GetString573(), StringTable.GetString574(), q, v6.ToArray());
                    // Brackets directly after a constant that is not indexable produce a parse
                    // error phrase that spans all the collected tokens.
                    r.Add(parseErrorPhrase);
                    return;
                }
                else
                {
                    // Any remaining phrase with brackets becomes a function-style phrase of v
                    // applied to the contents.
                    r.Add(new MathFunctionStylePhrase(v, v3, v6.ToArray()));
                    return;
                }
            }
            else
            {
                // The open bracket was never closed, so everything collected is wrapped in an
                // error phrase with the close bracket hint.
                var error = CreateParseErrorPhrase(StringTable.GetString575(), StringTable.GetString576()
                    + ParseErrorPhrase.CloseBracketHint, q, v6.ToArray());
                r.Add(error);
                return;
            }
        }

        /// <summary>
        /// When the procedure returns a PTypeArray, that array type's verbs are added to the
        /// current file's references. A null procedure or any other return type adds nothing.
        /// </summary>
        static void RegisterArrayReturnVerbs(手順定義 p, IVariableStore q)
        {
            if (p == null) return;
            var v3 = p.ReturnValueType;
            if (v3 is PTypeArray)
                q.CurrentFile().References.AddVerbs(v3);
        }

        /// <summary>
        /// Tries to read a noun procedure after the owner t, with q as the saved cursor. Every
        /// false return first copies q into p, so a refused reading leaves the cursor as it was.
        /// The noun may come right away, or after a 種類字句 or variable and a 連体詞の字句. On success v is
        /// a procedure call built from the pending complements in r or from t as the default
        /// argument.
        /// </summary>
        bool ParseNounProcedure(ParseCursor p, ParseCursor q, PhraseStack r,
            PhraseCollection s, IPhrase t, IVariableStore u, out IPhrase v)
        {
            // v5 holds s's phrases plus the tokens read here. The procedure word itself is added
            // only once a reading is chosen.
            var v5 = CreatePhraseCollection(s.ToArray());
            IPhrase v3 = null;
            if (!TryConsumeIToken<名詞手順名字句>(p))
            {
                // If the word is not a noun procedure, a type or a variable is allowed first, but
                // only when a 連体詞の字句 and then a noun procedure follow it. v3 keeps that type or
                // variable.
                if (p.ConsumeToken<種類字句>() || p.IsToken<IVariableToken>())
                {
                    v3 = p.CurrentToken();
                    v5.Add(v3);
                    p.TryAdvance();
                    CollectLeadingTrivia(p, v5);
                    // Reaching the statement end after the type or variable means no noun
                    // procedure follows, so the reading is dropped.
                    var v6 = IsStatementEnd(p);
                    if (v6)
                    {
                        p.CopyStateFrom(q);
                        v = null;
                        return false;
                    }
                    else
                    {
                        var isRenTaiSi = p.CurrentCursor().IsToken<連体詞の字句>();
                        if (!isRenTaiSi)
                        {
                            p.CopyStateFrom(q);
                            v = null;
                            return false;
                        }
                        else
                        {
                            v5.Add(p.CurrentToken());
                            p.TryAdvance();
                            if (!TryConsumeIToken<名詞手順名字句>(p))
                            {
                                p.CopyStateFrom(q);
                                v = null;
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    p.CopyStateFrom(q);
                    v = null;
                    return false;
                }
            }
            var v2 = p.CurrentToken() as 名詞手順名字句;
            // A property comes first: the word is a noun procedure of 「Xの…」 only when X's type is
            // known and has no property of that name (「9の平方根」), or when a receiver the procedure
            // takes by a particle is pending (「文から「o」の個数」). 「Aの個数」, 「表の行数」, a .NET
            // value's (a string[] or List<T> made a 配列 at run time), a property of a type derived from X's (「トレイの一覧」
            // of a 受信メールボックス型) and 「1からAの個数まで」 (1 is no receiver of 個数) stay member reads.
            var receiver = r.Count > 0 ? r.Peek() as 実補語句 : null;
            // The first alternative holds when the pending receiver fits: the procedure takes the
            // receiver's particle and an overload has a receiver complement whose declaring type
            // fits the receiver's type (an untyped receiver fits any overload). The second
            // alternative applies when the owner's type is unknown or variant: it needs a default
            // particle and an overload without a receiver complement that contains the particle.
            // The reading is refused only when neither holds and the owner's type is unknown or
            // variant, an array or IReadOnlyList<object>, has a property of this name, or some
            // referenced type with ownerType.IsAssignable(type) has one.
            var ownerType = t.GetPType();
            if (!(receiver != null && v2.Verb.HasParticle(receiver.Particle.Text)
                    && (v2.Verb.Overloads.Any(m => m.Complements.Any(c => c is IReceiverComplement && !(c is IAttributiveComplement))
                        && (receiver.Expression.GetPType() == null || m.DeclaringType.IsAssignable(receiver.Expression.GetPType())))
                    // On X typed only when run, a complement of a procedure that has no receiver is that procedure's (「Xの1桁パーセント形式」).
                    || (ownerType == null || PType.IsVariant(ownerType)) && v2.Verb.Overloads.HasDefaultParticle
                        && v2.Verb.Overloads.Any(m => m.ContainsParticle(receiver.Particle.Text) && !m.Complements.Any(c => c is IReceiverComplement))))
                && (ownerType == null || PType.IsVariant(ownerType) || (ownerType.ManagedType != null && (ownerType.ManagedType.IsArray || typeof(IReadOnlyList<object>).IsAssignableFrom(ownerType.ManagedType)))
                    || ownerType.TryGetPropertyInfo(v2.Text, out IPPropertyInfo _)
                    || u.CurrentFile().References.Any(n => n.Types.Values.Any(type => ownerType.IsAssignable(type) && type.TryGetPropertyInfo(v2.Text, out IPPropertyInfo _)))))
            {
                p.CopyStateFrom(q);
                v = null;
                return false;
            }

            // With a default particle or pending phrases, the phrases before any 連体詞の字句 in v5 move
            // onto the stack in order. BuildVerbPhrase then takes the ones the verb accepts.
            if (v2.Verb.Overloads.HasDefaultParticle
                || r.Count > 0)
            {
                p.TryAdvance();
                while (v5.Count > 0)
                {
                    var v20 = v5[0];
                    if (v20 is 連体詞の字句) break;
                    v5.RemoveAt(0);
                    r.Push(v20);
                }
                v5.Add(v2);
                v = BuildVerbPhrase(r, v5, v3, v2, u);
                return true;
            }
            // Without a default particle or pending phrases, only an owner whose type is unknown
            // or has no members can take the word as a one-argument noun procedure.
            var t2 = t.GetPType();
            if (t2 == null || !t2.HasMembers())
            {
                p.TryAdvance();
                var add = new ComplementContainer(v5.ToArray(), v2.Verb);
                // This needs exactly one complement with a default argument and no formal
                // complement. The owner then becomes the BaseNounPhrase's argument.
                if (add.DefaultArgument != null && add.ComplementCount == 1
                    && add.FormalComplementCount == 0)
                {
                    v5.Add(v2);
                    var v4 = new BaseNounPhrase(add.DefaultArgument, v2, v5.ToArray(), u.DefaultConstruct());
                    v = CreateProcedureCall(v4, u);
                    return true;
                }
            }
            // p was advanced before the complement check, so this restore also undoes that step.
            p.CopyStateFrom(q);
            v = null;
            return false;
        }

        /// <summary>
        /// Pops from the stack p the phrases that the verb s accepts and turns them into a
        /// procedure call. The popped phrases are put back into reading order at the front of q. r
        /// is the type or variable read before the noun procedure, or null. Whitespace and commas
        /// are held aside in v8 and are kept only when an accepted phrase lies deeper in the stack.
        /// </summary>
        IPhrase BuildVerbPhrase(PhraseStack p, PhraseCollection q, IPhrase r, 動詞字句 s, IVariableStore t)
        {
            var v4 = s.Verb;
            var v7 = new PhraseCollection();
            var v8 = new PhraseCollection();
            // Phrases are inserted at index 0, so v7 ends up in source order even though the stack
            // gives the latest phrase first.
            while (p.Count > 0)
            {
                var v = p.Peek();
                if (PPhrase.IsWhiteSpace(v)
                    || v.PhraseType == PhraseTypes.カンマ字句)
                {
                    p.Pop();
                    v8.Add(v);
                    continue;
                }
                IPhrase v2 = null;
                if (v is 実補語句)
                {
                    var v3 = v as 実補語句;
                    // A 実補語句 is accepted when the verb has its particle or formal complement, or
                    // when its particle is a ParticleMarker2. Anything else stops the popping.
                    if (!v4.HasParticle(v3.Particle.Text)
                        && !v4.HasFormalComplement(v3.Text)
                        && !(v3.Particle is ParticleMarker2))
                        break;
                    v2 = p.Pop();
                }
                else if (v is 形式補語字句)
                {
                    var v3 = v as 形式補語字句;
                    if (!v4.HasFormalComplement(v3.Text)) break;
                    v2 = p.Pop();
                }
                else if (v is DoubleQuotedPhrase)
                {
                    // A quoted phrase whose text is one of the verb's formal complements is turned
                    // into a 形式補語字句 before it is kept.
                    var v3 = v as DoubleQuotedPhrase;
                    if (!v4.HasFormalComplement(v3.ActualText)) break;
                    v2 = new 形式補語字句(v3, null);
                    p.Pop();
                }
                else
                {
                    // A phrase of any other kind is taken only as the nearest one, while v7 is
                    // still empty.
                    if (v7.Count != 0) break;
                    v2 = p.Pop();
                }
                // Separators held in v8 are committed in front of the phrase just accepted, since
                // they lay between that phrase and the earlier accepted ones.
                if (v8.Count != 0)
                {
                    v7.InsertRange(0, v8);
                    v8.Clear();
                }
                v7.Insert(0, v2);
            }
            // Separators with no accepted phrase beneath them go back onto the stack from the last
            // to the first, so the stack regains its original order.
            if (v8.Count != 0)
            {
                for (int i = v8.Count - 1; i > -1; i--)
                {
                    p.Push(v8[i]);
                }
                v8.Clear();
            }

            // When nothing was accepted but the stack is not empty, the top phrase is taken
            // anyway, so the verb has one complement.
            if (v7.Count == 0 && p.Count > 0)
            {
                v7.Insert(0, p.Pop());
            }
            q.InsertRange(0, v7);


            // The complement container is built from only the accepted complements. v6 covers
            // every token, including q's earlier phrases.
            var v5 = new ComplementContainer(v7.ToArray(), s.Verb);
            var v6 = q.ToArray();
            IPrototypeExpression v9 = null;


            // A lone default argument with no leading type or variable and no formal complement
            // gives a BaseNounPhrase. Every other case gives a ComplementBaseNounPhrase that keeps
            // r.
            if (r == null && v5.ComplementCount == 1
                && v5.FormalComplementCount == 0
                && v5.DefaultArgument != null)
            {
                v9 = new BaseNounPhrase(v5.DefaultArgument, s, v6, t.DefaultConstruct());
            }
            else
            {
                v9 = new ComplementBaseNounPhrase(v5, r, s, v6, t.DefaultConstruct());
            }
            return CreateProcedureCall(v9, t);
        }

        /// <summary>
        /// Reads a property, field or event of type q after the current token, and wraps the
        /// phrases in s as that access. An enum type returns false before any name is registered.
        /// On failure p is restored from t. The member and event names registered here are always
        /// removed again before the method returns.
        /// </summary>
        bool TryParseMemberAccess(ParseCursor p, PType q, IPhrase r, PhraseCollection s, ParseCursor t, IVariableStore u)
        {
            // Enums return before registering anything, so there is nothing to remove on this
            // path.
            if (q.IsEnum) return false;
            var v = p.Matcher.KeywordRules();
            var v3 = new List<IPMemberInfo>();
            q.CollectMembers(v3);
            RegisterMemberNames(p, v3);
            // Event names are added to the same keyword rules as the member names, so they too are
            // read as event procedure tokens until the cleanup below.
            var v2 = q.GetEventNames();
            if (v2 != null)
            {
                foreach (var v4 in v2)
                {
                    v.Add(EventProcedureNameTokenFactory.Instance, v4);
                }
            }
            bool v8;
            if (p.TryAdvance())
            {
                // The token after the owner is re-matched against memberStopTypes before its kind
                // is tested.
                p.MatchTypes(memberStopTypes);
                v8 = false;
                // A property token declared on q or a type q inherits is used as it is. Otherwise
                // a property of q with the same name is looked up and a new token is built for it.
                // With neither, there is no property access.
                if (IsITokenBoundary<設定項目名字句>(p))
                {
                    var v10 = p.CurrentToken() as 設定項目名字句;
                    var v11 = v10.PropertyInfo;
                    if (q.IsInherit(v11.DeclaringType))
                    {
                        s.Add(v10);
                    }
                    else if (q.TryGetPropertyInfo(v11.Name,out v11))
                    {
                        s.Add(new 設定項目名字句(v10.Text,v11));
                    }
                    else
                    {
                        v11 = null;
                    }
                    if (v11 != null)
                    {
                        var v9 = new 設定項目アクセス句(v11, r, v10, s.ToArray());
                        s.ReplaceWith(v9);
                        p.TryAdvance();
                        v8 = true;
                    }
                }
                // A variable token counts only if it is a field declared on q or a type q
                // inherits.
                if (!v8 && IsITokenBoundary<変数字句>(p))
                {
                    var v12 = p.CurrentToken() as 変数字句;
                    var v5 = v12.Variable as フィールド変数定義;
                    if (v5 != null && q.IsInherit(v5.DeclaringType))
                    {
                        s.Add(v12);
                        var v9 = new フィールドアクセス句(v5, r, v12, s.ToArray());
                        s.ReplaceWith(v9);
                        p.TryAdvance();
                        v8 = true;
                    }
                }
                // Any event procedure name token is taken as an event access on the owner r.
                if (!v8 && IsITokenBoundary<イベント手順名字句>(p))
                {
                    var v13 = p.CurrentToken() as イベント手順名字句;
                    s.Add(v13);
                    var v9 = new イベントアクセス句(r, v13, s.ToArray());
                    s.ReplaceWith(v9);
                    p.TryAdvance();
                    v8 = true;
                }
            }
            else
            {
                v8 = false;
            }
            // Event names are removed one by one, and then UnregisterMemberNames re-reads the
            // current token with none of the member or event names present.
            if (v2 != null)
            {
                for (int i = 0; i < v2.Length; i++)
                {
                    v.RemoveTyped<EventProcedureNameTokenFactory>(v2[i]);
                }
            }
            // The cleanup runs whether or not a member was found, so the keyword rules end up as
            // they were before this call.
            UnregisterMemberNames(p, v3);
            if (!v8)
            {
                p.CopyStateFrom(t);
            }
            return v8;
        }

        /// <summary>
        /// Names are removed in the reverse order of RegisterMemberNames, which adds properties by
        /// all their names and fields by their single name. ReadNextToken then re-reads the current
        /// token without them.
        /// </summary>
        void UnregisterMemberNames(ParseCursor p, List<IPMemberInfo> q)
        {
            var v = p.Matcher.KeywordRules();
            var v2 = q.Count;
            for (int i = 0; i < v2; i++)
            {
                var v3 = q[v2 - i - 1];
                if (v3 is IPPropertyInfo)
                {
                    var v4 = v3 as IPPropertyInfo;
                    v.RemoveTypedPhrase<PropertyNameTokenFactory>(v4.Names);
                }
                else if (v3 is フィールド変数定義)
                {
                    v.RemoveTyped<VariableTokenFactory>(v3.Name);
                }
            }
            // The current token is re-read so that a token matched while the names were registered
            // is replaced by its ordinary reading.
            p.ReadNextToken();
        }

        /// <summary>
        /// Adds each property's names as property tokens and each field's name as a variable token.
        /// ReadNextToken then re-reads the current token with these names known. Members of any
        /// other kind are skipped.
        /// </summary>
        private void RegisterMemberNames(ParseCursor p, List<IPMemberInfo> q)
        {
            var v = p.Matcher.KeywordRules();
            foreach (var v3 in q)
            {
                if (v3 is IPPropertyInfo)
                {
                    var v4 = v3 as IPPropertyInfo;
                    // Registered even where the word is known (the type 筆 of the property 筆, the 種類's own 内容):
                    // the member is read by its token kind, and UnregisterMemberNames takes this registration out again.
                    v.AddPhraseName(GetPropertyWrapper(v4), v4.Names);
                }
                else if (v3 is フィールド変数定義)
                {
                    var v5 = v3 as フィールド変数定義;
                    v.Add(GetVariableAdapter(v5), v5.Name);
                }
            }
            p.ReadNextToken();
        }

        /// <summary>
        /// Reads one operand and chooses how by the current token's kind. When v is true,
        /// ParseColonPhrase handles it, with t and u passed on. It returns false at a statement
        /// end, on an operator token, or whatever ParseColonPhrase returns. A successful verb
        /// phrase returns true straight away. All other paths end in true.
        /// </summary>
        bool ParseOperand(ParseCursor p, out IPhrase q, PhraseStack r, IVariableStore s, bool t, bool u, bool v)
        {
            // At a statement end there is no operand, so q is null and false is returned.
            if (IsStatementEnd(p))
            {
                q = null;
                return false;
            }
            if (v)
            {
                return ParseColonPhrase(p, r, out q, s, t, u, false);
            }
            else if (p.IsToken<括弧字句>())
            {
                // A 括弧字句 is sorted by its secondary kind: Unknown gives a quoted block, Group a
                // parenthesised phrase, Token square brackets, Chain a bracket phrase and Marker a
                // verb or quoted phrase.
                if (p.IsSecondaryKind(NodeKind.Unknown))
                {
                    ParseQuotedBlock(p, out q, s);
                }
                else if (p.IsSecondaryKind(NodeKind.Group))
                {
                    var v1 = p.CurrentToken() as 括弧字句;
                    p.TryAdvance();

                    var v3 = NewPhraseCollection();
                    CollectPhrases(p, v3);
                    // Brackets that close right away give an empty 丸囲い句 made from the two bracket
                    // tokens.
                    if (p.IsTokenKind(NodeKind.Group))
                    {
                        v3.Add(new 丸囲い句(v1, p.CurrentToken()));
                        p.TryAdvance();
                        q = v3.GetCombinedPhrase();
                    }
                    else
                    {

                        PhraseCollection v4;

                        IPhrase v2;
                        // The contents are read as a noun phrase, and the phrases collected before
                        // it go in front. A failed noun phrase read still leaves those phrases for
                        // the checks below.
                        if (ParseNounPhrase(p, out v2, s, false))
                        {
                            v4 = CreatePhraseCollection(new IPhrase[] { v2 });
                        }
                        else
                        {
                            v4 = NewPhraseCollection();
                        }

                        v4.InsertRange(0, v3);

                        CollectPhrases(p, v4);
                        if (p.IsTokenKind(NodeKind.Group))
                        {
                            q = new 丸囲い句(v1, v4.ToArray(), p.CurrentToken());
                            p.TryAdvance();
                        }
                        else
                        {
                            //閉じ括弧が足りない場合は自動推測で閉じ括弧を補う
                            CollectUntilDelimiter(p, s, v4, NodeKind.Group);
                            // A closing bracket found after CollectUntilDelimiter keeps the
                            // bracket shape, but its contents become an error phrase.
                            if (p.IsTokenKind(NodeKind.Group))
                            {
                                q = new 丸囲い句(v1,
                                    new IPhrase[] { CreateParseErrorPhrase(StringTable.GetString577(), StringTable.GetString578()
                                        + ParseErrorPhrase.DefaultHint, s, v4.ToArray()) }, p.CurrentToken());
                                p.TryAdvance();
                            }
                            else
                            {
                                // With no closing bracket at all, the open bracket is put first so
                                // the error phrase spans everything from it onward.
                                v4.Insert(0, v1);
                                q = CreateParseErrorPhrase(StringTable.GetString579(), StringTable.GetString576()
                                    + ParseErrorPhrase.CloseBracketHint, s, v4.ToArray());
                            }
                        }
                    }
                }
                else if (p.IsSecondaryKind(NodeKind.Token))
                {
                    // The clone marks where the square bracket began, so a failed read yields an
                    // error phrase spanning up to the next boundary.
                    var v1 = p.Clone();

                    if (!ParseSquareBrackets(p, out q, s, false))
                    {
                        q = CreateErrorPhraseUntilBoundary(p, v1, StringTable.GetString580(), StringTable.GetString581(), s);
                    }
                }
                else if (p.IsSecondaryKind(NodeKind.Chain))
                {
                    ParseBracketPhrase(p, out q, s);
                }
                else if (p.IsSecondaryKind(NodeKind.Marker))
                {
                    // A marker bracket is first tried as a verb phrase. Only when that gives no
                    // phrase is it tried as a quoted string.
                    動詞語 v21;
                    if (ParseVerbPhrase(p, s, out q, out v21))
                    {
                        return true;
                    }
                    else if (q == null)
                    {
                        var v1 = p.Clone();
                        DoubleQuotedPhrase v2;
                        if (ParseDoubleQuoted(p, out v2))
                        {
                            q = v2;
                        }
                        else
                        {
                            q = CreateErrorPhraseUntilBoundary(p, v1, StringTable.GetString582(), StringTable.GetString559(), s);
                        }
                    }
                }
                else
                {
                    q = CreateParseErrorPhrase(StringTable.GetString583(), StringTable.GetString578()
                        + ParseErrorPhrase.DefaultHint, s, new IPhrase[]
                    { p.CurrentToken() });
                    p.TryAdvance();
                }
            }
            else if (p.IsToken<数値字句>())
            {
                // A number token is its own operand.
                q = p.CurrentToken();
                p.TryAdvance();
            }
            else if (p.IsToken<代名詞字句>())
            {
                // The pronoun is bound to the store s before any check. それ in a store that has
                // nothing it can refer to becomes an error phrase.
                var v1 = p.CurrentToken();
                q = v1;
                (v1 as 代名詞字句).Bind(s);
                if (v1 is それ代名詞字句 && s is IReferredPhraseHolder && !(s as IReferredPhraseHolder).IsReferred())
                {
                    q = CreateParseErrorPhrase(StringTable.GetString584(), StringTable.GetString585(), s, new IPhrase[] { v1 });
                }
                p.TryAdvance();
            }
            else if (IsITokenBoundary<真偽値字句>(p) || p.IsToken<バツ字句>())
            {
                // × where an operand stands is the false of Words.真偽値 (index 1), not the multiply sign.
                q = p.IsToken<バツ字句>() ? new BooleanFalseToken(1) { Range = p.CurrentToken().Range } : p.CurrentToken();
                p.TryAdvance();
            }
            else if (IsPhraseTypeBoundary(p, PhraseTypes.無字句))
            {
                q = p.CurrentToken();
                p.TryAdvance();
            }
            else
            {
                // An operator where an operand should be becomes an error phrase. p moves past it
                // and false is returned.
                if (p.IsToken<IOperator>())
                {
                    q = CreateParseErrorPhrase(StringTable.GetString586(), StringTable.GetString587(), s, new IPhrase[]
                    { p.CurrentToken() });
                    p.TryAdvance();
                    return false;
                }
                IPTypeToken iptypeToken;
                // A type reference is tried only at a boundary of an IPTypeToken. When
                // ParseTypeReference fails, the comma and variable checks follow.
                if (IsITokenBoundary<IPTypeToken>(p) && ParseTypeReference(p, s, false, out iptypeToken))
                {
                    q = iptypeToken;
                }
                else if (p.IsPhraseType(PhraseTypes.カンマ字句))
                {
                    q = p.CurrentToken();
                    p.TryAdvance();
                }
                // A variable named like a word, or a property of the 種類 (the window's 内容), is asked for by its kind
                // where that word starts a formal complement (「「あ」&値を表示する」: 値を).
                else if (IsITokenBoundary<変数字句>(p) || (p.IsPhraseType(PhraseTypes.形式補語字句) && (p.ConsumeToken<変数字句>() || p.ConsumeToken<設定項目名字句>())))
                {
                    // The token taken here is the variable or property that ConsumeToken re-read
                    // at the start of the formal complement, not the whole complement.
                    q = p.CurrentToken();
                    p.TryAdvance();
                }
                else
                {
                    // Before the verb phrase is tried, the token is re-matched against
                    // complementSkipTypes.
                    p.MatchTypes(complementSkipTypes);
                    動詞語 v22;
                    if (ParseVerbPhrase(p, s, out q, out v22))
                    {
                        return true;
                    }
                    // A word that is a verb and also a formal complement (「一行だけ」取得) is handed to
                    // ParseVerbPhrase, which stacks it for the verb that follows.
                    else if (p.IsPhraseType(PhraseTypes.形式補語字句))
                    {
                        q = p.CurrentToken();
                        p.TryAdvance();
                    }
                    //特別変数
                    else if (IsPhraseTypeBoundary(p, PhraseTypes.特別変数字句))
                    {
                        q = p.CurrentToken();
                        // A special variable is looked up on the enclosing procedure, if there is
                        // one, and its name is added to the keyword rules as a variable.
                        if (s is IProcedureContext)
                        {
                            Procedure v11 = (s as IProcedureContext).GetProcedure;
                            if (v11 != null)
                            {
                                var v18 = v11.GetSpecialVariable(q.ActualText, true);
                                p.Matcher.KeywordRules().Add(GetVariableAdapter(v18), v18.Name);
                            }
                        }
                        p.TryAdvance();
                    }
                    //変数
                    else if (IsITokenBoundary<変数字句>(p))
                    {
                        q = p.CurrentToken();
                        p.TryAdvance();
                    }
                    else if (IsITokenBoundary<種類字句>(p))
                    {
                        var pt = p.CurrentToken() as 種類字句;
                        p.TryAdvance();
                        q = pt;
                    }
                    else if (IsITokenBoundary<列挙体名字句>(p))
                    {
                        q = p.CurrentToken();
                        p.TryAdvance();
                    }
                    else if (IsITokenBoundary<種類メンバ名字句>(p))
                    {
                        // Inside a MemberContext a type member name can start an assignment.
                        // Otherwise it counts only when declared in s, and q stays null so the
                        // identifier fallback below runs.
                        if (s is MemberContext && ParseAssignedValue(p, out q, s as MemberContext))
                        {
                        }
                        else
                        {
                            var v4 = p.CurrentToken() as 種類メンバ名字句;

                            if (s.IsDeclared(v4.MemberInfo))
                            {
                                p.TryAdvance();
                                q = v4;
                            }
                            else
                            {
                                q = null;
                            }
                        }
                    }
                    else if (IsITokenBoundary<メンバ名字句>(p))
                    {
                        var v4 = p.CurrentToken() as メンバ名字句;
                        if (s is MemberContext && ParseAssignedValue(p, out q, s as MemberContext))
                        {
                        }
                        else
                        {

                            // The member name is resolved through its factory: first a declared
                            // property, then a declared field (as a 変数字句), and last a single
                            // source if there is exactly one.
                            var v18 = v4.GetMemberFactory();
                            q = null;
                            if (v18.GetProperties() != null)
                            {
                                foreach (var v11 in v18.GetProperties())
                                {
                                    if (s.IsDeclared(v11))
                                    {
                                        p.TryAdvance();
                                        q = new 設定項目名字句(v4.Text, v11, v4.Range);
                                        break;
                                    }
                                }
                            }

                            //フィールド
                            if (q == null && v18.GetFields() != null)
                            {
                                // Only フィールド変数定義 entries that s has declared are taken from the
                                // fields. The 変数字句 built for one keeps the member token's range.
                                foreach (var v11 in v18.GetFields())
                                {
                                    if (v11 is フィールド変数定義 && s.IsDeclared(v11))
                                    {
                                        p.TryAdvance();
                                        q = new 変数字句(
                                            v11 as フィールド変数定義
                                            , v4.Range);
                                        break;
                                    }
                                }
                            }
                            if (q == null)
                            {
                                var v16 = v18.GetSources();
                                // With no declared property or field, a name with exactly one
                                // source is built as that source's token. Two or more sources
                                // leave q null.
                                if (v16 != null && v16.Count == 1)
                                {
                                    q = v4.CreateToken(v16[0], p);
                                    p.TryAdvance();
                                }
                            }
                        }
                    }
                    else if (p.IsToken<メンバ名字句>() || p.IsToken<種類メンバ名字句>())
                    {
                        // A member name that is not at a token boundary is only read as an
                        // assignment inside a MemberContext.
                        if (s is MemberContext && ParseAssignedValue(p, out q, s as MemberContext))
                        {
                        }
                    }
                    else if (IsITokenBoundary<定型字句>(p))
                    {
                        var v2 = p.CurrentToken() as 定型字句;
                        IPhrase v3;
                        // A 定型字句 counts only when fixedPhrases has an entry for its text. If not,
                        // q stays null.
                        if (fixedPhrases.TryGetValue(v2.ActualText, out v3))
                        {
                            q = new 定型句(v3, p.CurrentToken());
                            p.TryAdvance();
                        }
                    }
                    else if (LooksLikeCountedVariable(p))
                    {
                        // A token that LooksLikeCountedVariable accepts is taken as the operand as
                        // it stands.
                        q = p.CurrentToken();
                        p.TryAdvance();
                    }
                    // Any path above that left q null falls back to an identifier phrase, and then
                    // to a type name read that may replace it.
                    if (q == null)
                    {
                        ParseIdentifierPhrase(p, out q, s);
                        ParseTypeName(p, ref q);
                    }
                }
            }
            return true;
        }
    }

}
