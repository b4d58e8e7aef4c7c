/*
 * Parses the parameters of a procedure header and the statements of a body, and feeds the types of
 * assigned values back into the variables they are assigned to. TryParseArgument reads one
 * particle-marked parameter: an optional Complete marker, an optional arrow for out or ref, then
 * either a receiver pronoun or a name with its type, followed by a bracketed variable, an optional
 * colon type and a particle. TryParseArguments reads a single named parameter with an optional
 * type. The statement methods walk a ParseCursor, consuming whitespace, indentation and sentence
 * ends into a collection only when NotGenerateCode is false, and pass each statement to
 * TryParseStatement. ParseDescriptiveStatement and ParseAssignmentStatement take a protagonist
 * phrase from a PhraseStack, resolve it to a variable, read the value, and then push the value's
 * type through the MergeVariableType overloads. Types that cannot be settled yet are queued as
 * PendingTypeEntry items or in fieldSetsBeforeDeclaration.
 */
using System;
using System.Collections.Generic;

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

namespace Landero.Parser
{
    public sealed partial class ScriptParser
    {
        #region ObjectParser

        /// <summary>
        /// Returns true with parameter set when a parameter is read. It returns false either after
        /// ReportParseError or silently, for example when a procedure start or a statement end
        /// follows, and the cursor is not rewound on most false paths. Every consumed token goes
        /// into phrases, so the parameter object keeps the source tokens it was built from.
        /// </summary>
        bool TryParseArgument(ExecutionContext context, ParseCursor src, out IUserParameter parameter)
        {
            parameter = null;
            PhraseCollection phrases = new PhraseCollection();
            bool isOut = false;
            bool isRef = false;

            bool isEssential;

            // A leading Complete-kind node makes the parameter optional (isEssential false) and is
            // kept in phrases; without it the parameter is essential.
            if(src.IsSecondaryKind(NodeKind.Complete))
            {
                isEssential = false;
                phrases.Add(src.CurrentToken());
                src.TryAdvance();
            }
            else
            {
                isEssential = true;
            }

            // A Left arrow marks an out parameter and a Right arrow marks a ref parameter. Any
            // other direction is still consumed and kept in phrases but sets neither flag.
            if(src.IsPhraseType(PhraseTypes.矢印字句))
            {
                var token = src.CurrentToken() as ArrowToken;
                if(token.GetDirection() == ArrowDirection.Left)
                {
                    isOut = true;
                }
                else if(token.GetDirection() == ArrowDirection.Right)
                {
                    isRef = true;
                }
                phrases.Add(src.CurrentToken());
                src.TryAdvance();
            }

            PType typeObject;
            IPTypeToken gomi;

            // When a Token or Block node comes next, there is no type-name prefix and no receiver,
            // so typeObject and gomi stay null and parsing goes straight to the bracketed variable
            // below.
            if(src.IsSecondaryKind(NodeKind.Token) || src.IsSecondaryKind(NodeKind.Block))
            {
                typeObject = null;
                gomi = null;
            }
            else
            {
                // pos3 is a snapshot taken before the name, so the receiver branch and the である
                // branch can rewind to it when their pattern does not complete.
                var pos3 = src.Clone();
                IdentName nameToken;

                // A receiver pronoun followed directly by a particle token forms a whole receiver
                // parameter, named after the pronoun's text and typed by the default construct. If
                // no particle follows, the cursor rewinds and the pronoun is read again below as
                // an ordinary name.
                if(src.IsPhraseType(PhraseTypes.自分代名詞字句) || src.IsPhraseType(PhraseTypes.これ代名詞字句))
                {
                    var receiver = src.CurrentToken();
                    phrases.Add(receiver);
                    src.TryAdvance();

                    if(src.IsToken<助詞字句>())
                    {
                        var particleToken = src.CurrentToken() as 助詞字句;
                        src.TryAdvance();
                        phrases.Add(particleToken);
                        IPParticle particle = particleToken.Particle;
                        UserParticleParameter p;

                        // The particle's text decides the class: text equal to
                        // StringTable.GetString144() gives UserDefaultReceiverComplement, and any
                        // other text gives ユーザ主補語定義. The bracketed receiver case below applies the
                        // same test.
                        if(particleToken.Text == StringTable.GetString144())
                        {
                            p = new UserDefaultReceiverComplement(receiver.Text, context.DefaultConstruct(), particle, phrases.ToArray());
                        }
                        else
                        {
                            p = new ユーザ主補語定義(receiver.Text, context.DefaultConstruct(), particle, phrases.ToArray());
                        }

                        p.IsEssential = isEssential;
                        parameter = p;
                        return true;
                    }
                    else
                    {
                        src.CopyStateFrom(pos3);
                    }
                }

                // Reaching the end of input after an unmatched pronoun or an empty prefix ends the
                // parameter without an error.
                if(src.IsEnd()) { return false; }

                // The name stops before the である, 手順宣言 or 時の手順 keyword, so that a following keyword
                // decides whether the name is a type or a formal complement.
                if(!TryParseIdentName(src, out nameToken, ParamKind.Tail, new Keywords[] { Keywords.である, Keywords.手順宣言, Keywords.時の手順 }))
                {
                    ReportParseError(StringTable.GetString480(), StringTable.GetString481(), context, src.CurrentToken());
                    return false;
                }

                // A name followed by である is a type name, and a bracketed variable must follow it.
                // If none follows, the cursor rewinds to pos3, reads the name again in HeadAlt
                // form (leaving the cursor after it) and returns false, without reporting an
                // error.
                if(src.IsKeyword(Keywords.である))
                {
                    var vartyp = src.CurrentToken();
                    src.TryAdvance();

                    if(!src.IsSecondaryKind(NodeKind.Token) && !src.IsSecondaryKind(NodeKind.Block))
                    {
                        src.CopyStateFrom(pos3);
                        TryParseIdentName(src, out nameToken, ParamKind.HeadAlt, new Keywords[] { Keywords.手順宣言, Keywords.時の手順 });
                        return false;
                    }

                    // gomi keeps the type token even when LanderoType resolves to null, so that
                    // the check after the closing bracket can queue it as pending.
                    gomi = ResolveTypeToken(nameToken, context);
                    typeObject = gomi.LanderoType;

                    phrases.Add(gomi);
                    phrases.Add(vartyp);
                }
                else
                {
                    // Without である, the bare name becomes a formal complement (ユーザ形式補語定義) holding
                    // only a 名前句. Here isEssential, the arrow flags and the collected phrases are
                    // not used.
                    if(IsProcedureStart(src)) { return false; }

                    if(String.IsNullOrEmpty(nameToken.Text))
                    {
                        ReportParseError(StringTable.GetString482(), StringTable.GetString483(), context, src.CurrentToken());
                        return false;
                    }

                    var p2 = new ユーザ形式補語定義(new IPhrase[] { new 名前句(nameToken) });
                    parameter = p2;
                    return true;
                }
            }

            // At this point the cursor sits on the opening Token or Block node of the bracketed
            // variable; any other node makes the method return false at the end.
            if(src.IsSecondaryKind(NodeKind.Token) || src.IsSecondaryKind(NodeKind.Block))
            {
                var particleToken = src.CurrentToken();
                phrases.Add(particleToken);
                src.TryAdvance();

                CollectLeadingTrivia(src, phrases);

                bool isReceiver;
                IdentName name1;

                // Inside the brackets there is either a receiver pronoun, which sets isReceiver
                // and is used by its own text and range, or an identifier read in BodyAlt form.
                // Anything else is reported as an error.
                if(IsPhraseTypeBoundary(src, PhraseTypes.自分代名詞字句) || IsPhraseTypeBoundary(src, PhraseTypes.これ代名詞字句))
                {
                    isReceiver = true;
                    name1 = new IdentName(src.CurrentToken().Text, src.CurrentToken().Range);
                    src.TryAdvance();
                }
                else if(TryParseIdentName(src, out name1, ParamKind.BodyAlt, Array.Empty<Keywords>()))
                {
                    isReceiver = false;
                }
                else
                {
                    ReportParseError(StringTable.GetString484(), StringTable.GetString473(), context, src.CurrentToken());
                    return false;
                }

                // The argument variable takes the type from the である prefix, or null if there was
                // none. The arrow flags are copied only when set, so they keep PArgVariable's own
                // defaults otherwise.
                PArgVariable pVariable = new PArgVariable(name1.Name, typeObject, null);

                if(isRef)
                {
                    pVariable.IsByRef = isRef;
                }

                if(isOut)
                {
                    pVariable.IsForOut = isOut;
                }

                phrases.Add(new 変数字句(pVariable, name1.Text, name1.Range));

                // A colon after the variable name gives a type written after the name. It replaces
                // gomi and typeObject and re-types pVariable, so it wins over a である prefix. A
                // failed type reference returns false with no error of its own.
                if(src.IsPhraseType(PhraseTypes.コロン字句))
                {
                    phrases.Add(src.CurrentToken());
                    src.TryAdvance();
                    CollectLeadingTrivia(src, phrases);

                    if(!ParseTypeReference(src, context, true, out gomi))
                    {
                        return false;
                    }
                    phrases.Add(gomi);

                    typeObject = gomi.LanderoType;
                    pVariable.SetArgumentType(typeObject);
                }

                // The closing Token or Block node is required; without it an error is reported.
                if(!src.IsTokenKind(NodeKind.Token) && !src.IsTokenKind(NodeKind.Block))
                {
                    ReportParseError(StringTable.GetString485(), StringTable.GetString479(), context, src.CurrentToken());
                    return false;
                }

                var particle = src.CurrentToken();
                phrases.Add(particle);
                // A type token whose LanderoType did not resolve is queued as a PendingTypeEntry
                // holding the variable, the token's text and the context.
                if(gomi != null && gomi.LanderoType == null)
                {
                    pendingTypeFixes.Add(new PendingTypeEntry(pVariable, gomi.ActualText, context));
                }
                src.TryAdvance();

                // A particle must follow the closing bracket, so a statement end at this point is
                // reported as an error.
                if(IsStatementEnd(src.CurrentCursor()))
                {
                    ReportParseError(StringTable.GetString486(), StringTable.GetString487(), context, src.CurrentToken());
                    return false;
                }
                助詞字句 pPhrase;
                IPParticle particle1;

                // The particle is read in one of three ways: a capsulated particle (a 連体詞 followed
                // by a name that starts a procedure), a run of kana and particle tokens joined
                // into one 助詞字句, or a single identifier, where a quoted identifier becomes a
                // 囲い助詞字句.
                if(CheckCapsulatedParticle(src))
                {
                    pPhrase = src.CurrentToken() as 助詞字句;
                    if(pPhrase == null)
                    {
                        pPhrase = new 助詞字句(src.CurrentToken().Text, src.CurrentToken().Range);
                    }
                    src.TryAdvance();
                }
                else if(src.IsToken<助詞字句>() || src.IsPhraseType(PhraseTypes.連体詞の字句))
                {
                    var composite = new PhraseCollection();
                    // Because && binds tighter than ||, the !CheckCapsulatedParticle test attaches
                    // only to the が/は group. が is accepted only as the first piece of the run,
                    // while kana, 連体詞, 助詞 and と tokens always continue the loop.
                    while(src.IsPhraseType(PhraseTypes.ひらがな字句) ||
                          src.IsPhraseType(PhraseTypes.連体詞の字句) ||
                          src.IsPhraseType(PhraseTypes.助詞字句) ||
                          src.IsPhraseType(PhraseTypes.と助詞) ||
                          (composite.Count == 0 && src.IsPhraseType(PhraseTypes.が助詞) ||
                          src.IsKeyword(Keywords.は助詞)) && !CheckCapsulatedParticle(src))
                    {
                        // A kana or 連体詞 run is read as a whole identifier. If a procedure start
                        // follows it, the identifier belongs to the procedure's name, so the
                        // cursor rewinds and the run ends before it.
                        if(src.IsPhraseType(PhraseTypes.連体詞の字句) ||
                            src.IsPhraseType(PhraseTypes.ひらがな字句))
                        {
                            var saved = src.Clone();
                            IdentName name;

                            if(TryParseIdentName(src, out name, ParamKind.Body, new Keywords[] { Keywords.手順宣言, Keywords.時の手順 }) && IsProcedureStart(src))
                            {
                                src.CopyStateFrom(saved);
                                break;
                            }

                            composite.Add(new 助詞字句(name.Text, name.Range));
                        }
                        else
                        {
                            composite.Add(src.CurrentToken());
                            src.TryAdvance();
                        }
                    }

                    // An empty run (for example, when the first kana run is already the procedure
                    // name) returns false without an error.
                    if(composite.Count == 0)
                    {
                        return false;
                    }

                    // The pieces are joined into one particle whose text is their joined text and
                    // whose range spans them. For example, the pieces 「に」 and 「より」 give 「により」.
                    pPhrase = new 助詞字句(PPhrase.ToString(composite.ToArray()), PPhrase.GetRange(composite.ToArray()));
                }
                else if(TryParseIdentName(src, out name1, ParamKind.Body, new Keywords[] { Keywords.手順宣言, Keywords.時の手順 }))
                {
                    if(name1 is QuotedIdentName)
                    {
                        pPhrase = new 囲い助詞字句(name1.Name, name1.Text, name1.Range);
                    }
                    else
                    {
                        pPhrase = new 助詞字句(name1.Text, name1.Range);
                    }
                }
                else
                {
                    return false;
                }

                // A procedure start or a statement end right after the particle means that the
                // parameter is not complete, so the method returns false without an error.
                if(IsProcedureStart(src))
                {
                    return false;
                }

                if(IsStatementEnd(src.CurrentCursor()))
                {
                    return false;
                }

                phrases.Add(pPhrase);

                // An optional parameter may be closed by a second Complete node, which is kept in
                // phrases. An essential one never consumes it.
                if(!isEssential && src.IsTokenKind(NodeKind.Complete))
                {
                    phrases.Add(src.CurrentToken());
                    src.TryAdvance();
                }

                particle1 = pPhrase.Particle;

                // For a bracketed receiver, the class is chosen by the same GetString144 test as
                // above, and the receiver is named after the variable. For other variables,
                // GetString144 gives UserDefaultComplement (whose IsEssential is left alone), and
                // any other particle gives ユーザ実補語定義.Create.
                if(isReceiver)
                {
                    UserParticleParameter p1;
                    if(pPhrase.Text == StringTable.GetString144())
                    {
                        p1 = new UserDefaultReceiverComplement(pVariable.Name, context.DefaultConstruct(), particle1, phrases.ToArray());
                    }
                    else
                    {
                        p1 = new ユーザ主補語定義(pVariable.Name, context.DefaultConstruct(), particle1, phrases.ToArray());
                    }
                    p1.IsEssential = isEssential;
                    parameter = p1;
                }
                else
                {
                    if(pPhrase.Text == StringTable.GetString144())
                    {
                        parameter = new UserDefaultComplement(pVariable, phrases.ToArray());
                    }
                    else
                    {
                        ユーザ実補語定義 p = ユーザ実補語定義.Create(pVariable, particle1, phrases.ToArray());
                        p.IsEssential = isEssential;
                        parameter = p;
                    }
                }
            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Looks ahead on a clone, so src never moves. It is true only when the cursor is on a 連体詞
        /// and, after skipping that token, an identifier followed by a procedure start can be read.
        /// </summary>
        bool CheckCapsulatedParticle(ParseCursor src)
        {
            if(!src.IsPhraseType(PhraseTypes.連体詞の字句)) { return false; }
            var cpos = src.Clone();
            cpos.TryAdvance();
            IdentName name;
            if(!TryParseIdentName(cpos, out name, ParamKind.Body, new Keywords[] { Keywords.手順宣言, Keywords.時の手順 })) { return false; }
            if(!IsProcedureStart(cpos)) { return false; }
            return true;
        }

        /// <summary>
        /// Reads one parameter in the single-parameter form and stores argumentIndentLevel on the
        /// UserSingleParameter it returns. Here the arrows use the LeftAlt and RightAlt directions
        /// for out and ref.
        /// </summary>
        bool TryParseArguments(ExecutionContext context, ParseCursor src, int argumentIndentLevel, out IUserParameter parameter)
        {
            PhraseCollection Phrases = new PhraseCollection();
            bool isOut = false;
            bool isRef = false;

            if(src.IsPhraseType(PhraseTypes.矢印字句))
            {
                var token = src.CurrentToken() as ArrowToken;
                if(token.GetDirection() == ArrowDirection.LeftAlt)
                {
                    isOut = true;
                }
                else if(token.GetDirection() == ArrowDirection.RightAlt)
                {
                    isRef = true;
                }
                Phrases.Add(src.CurrentToken());
                src.TryAdvance();
            }

            var save = src.Clone();

            IdentName name;
            IPTypeToken gomi;

            // A type reference is tried first. If である follows it, gomi is the type and name stays
            // null. Otherwise the cursor rewinds and an identifier is read up to である, and failing
            // that the method returns false with parameter null.
            bool isTypeRef = ParseTypeReference(src, context, false, out gomi);
            if(isTypeRef && src.IsKeyword(Keywords.である)) name = null;
            else
            {
                if(isTypeRef) src.CopyStateFrom(save);
                if(!TryParseIdentName(src, out name, ParamKind.HeadAlt, new Keywords[] { Keywords.である })) { parameter = null; return false; }
            }

            PType typeObject = null;
            PhraseCollection argTextes = new PhraseCollection();

            // In the form "type である name", the type comes from the resolved name or from gomi, and
            // the name after である is read as the variable. An unresolved type is queued with the
            // variable's name rather than with the type text.
            if(src.IsKeyword(Keywords.である))
            {
                IPTypeToken result = name != null ? ResolveTypeToken(name, context) : gomi;
                Phrases.Add(result);
                typeObject = result.LanderoType;

                Phrases.Add(src.CurrentToken());
                src.TryAdvance();

                if(!TryParseIdentName(src, out name, ParamKind.HeadAlt, new Keywords[] { Keywords.である })) { parameter = null; return false; }

                if(result != null && result.LanderoType == null)
                {
                    pendingTypeFixes.Add(new PendingTypeEntry(result, name.Name, context));
                }
            }
            else if(src.IsPhraseType(PhraseTypes.コロン字句))
            {
                argTextes.Add(src.CurrentToken());
                src.TryAdvance();
                CollectLeadingTrivia(src, argTextes);
                IPTypeToken typeToken;
                if(ParseTypeReference(src, context, true, out typeToken))
                {
                    typeObject = typeToken.LanderoType;
                    argTextes.Add(typeToken);
                }
            }
            else
            {
                src.CopyStateFrom(save);
                TryParseIdentName(src, out name, ParamKind.BodyAlt, new Keywords[] { Keywords.である });
            }

            PArgVariable pVariable = new PArgVariable(name.Name, typeObject, null);

            if(isRef)
            {
                pVariable.IsByRef = isRef;
            }

            if(isOut)
            {
                pVariable.IsForOut = isOut;
            }

            Phrases.Add(new 変数字句(pVariable, name.Text, name.Range));

            if(argTextes.Count > 0)
            {
                Phrases.AddRange(argTextes);
            }

            UserSingleParameter param = new UserSingleParameter(pVariable, argumentIndentLevel, Phrases.ToArray());
            param.Variable = pVariable;
            parameter = param;
            return true;
        }
        #endregion

        /// <summary>
        /// Parses the first statement and then further statements on the same line. It stops,
        /// returning true, at a line break, an else clause, a terminal token, a block-end verb or a
        /// literal, leaving the cursor on that token. It returns false only when a statement fails
        /// to parse.
        /// </summary>
        private bool TrySplitStatements(ICodeElementCollection collection, ParseCursor src, IProcedureContext context)
        {
            if(!TryParseStatement(collection, src, context)) { return false; }

            while(!src.IsEnd())
            {
                if(TryGetEmpty(src, collection))
                {
                    // OK, try next
                }
                else if(src.IsLineBreak() || IsElseClause(src.CurrentCursor()))
                {
                    //停止句
                    break;
                }
                else if(IsSentenceEnd(src))
                {
                    // The sentence-end token is added to the collection only when code is
                    // generated, but it is consumed either way.
                    if(!NotGenerateCode)
                    {
                        collection.Add(src.CurrentToken());
                    }
                    src.TryAdvance();
                }
                else if(src.IsToken<TerminalToken>() || IsBlockEndVerb(src) || src.IsTokenKind(NodeKind.Literal))
                {
                    break;
                }
                else if(!TryParseStatement(collection, src, context))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// When ScanIndentForStatements returns -1 the cursor is on real content, which is a
        /// sentence end, a literal (which ends the loop) or a statement. Any other value means
        /// whitespace or line breaks were consumed and the loop checks again. The result of
        /// TryParseStatement is not used here.
        /// </summary>
        private void TryParseStatements(StatementCollection results, ParseCursor src, IProcedureContext context)
        {
            while(!src.IsEnd())
            {
                if(ScanIndentForStatements(src, results) == -1)
                {
                    if(IsSentenceEnd(src))
                    {
                        if(!NotGenerateCode)
                        {
                            results.Add(src.CurrentToken());
                        }
                        src.TryAdvance();
                    }
                    else
                    {
                        if(src.IsTokenKind(NodeKind.Literal)) { break; }

                        TryParseStatement(results, src, context);
                    }
                }
            }
        }

        /// <summary>
        /// A line break or a sentence end gives true without consuming anything. もし starts an if
        /// statement and 例外監視 a try statement. A closer or continuation word (もし終わり, 他なら, でなければ,
        /// そして, 繰り返し終わり, 監視終わり) at the start of a statement becomes an error phrase. Anything else
        /// goes to ParseStatement, and a null result gives false.
        /// </summary>
        private bool TryParseStatement(ICodeElementCollection collection, ParseCursor src, IProcedureContext context)
        {
            if(src.IsLineBreak() || IsSentenceEnd(src)) { return true; }
            // start is the source offset before parsing, used to recover the exact text that the
            // statement consumed.
            int start = src.Position();
            IStatement stm;

            if(src.ConsumeKeyword(Keywords.もし)) { stm = ParseIfStatement(src, context); }
            else if(IsKeywordPhrase(src, Keywords.例外監視)) { stm = ParseTryCatch(src, context); }
            else if(TryMatchVerb(src, ReservedVerbs.もし終わり) ||
                       IsKeywordPhrase(src, Keywords.他なら) ||
                       IsKeywordPhrase(src, Keywords.でなければ) ||
                       IsKeywordPhrase(src, Keywords.そして) ||
                       TryMatchVerb(src, ReservedVerbs.繰り返し終わり) ||
                       TryMatchVerb(src, ReservedVerbs.監視終わり))
            {
                stm = CreateErrorPhrase(src, src, StringTable.GetString488(), src.CurrentToken().Text + StringTable.GetString489(), (IVariableStore)context);
            }
            else { stm = null; }

            if(stm == null) { stm = ParseStatement(src, context); }
            if(stm == null) { return false; }

            AddGenerateIncompleteStatementIf(src, start, ref stm);

            collection.Add(stm);

            return true;
        }

        /// <summary>
        /// When code is generated, the source text from start to the cursor is compared with
        /// stm.Text by hash code. On a mismatch, the statement is wrapped in a
        /// GenerateIncompleteStatement carrying the consumed text and the current position. For
        /// example, if 10 characters were consumed but stm.Text holds only 7 of them, the statement
        /// is wrapped.
        /// </summary>
        private void AddGenerateIncompleteStatementIf(ParseCursor src, int start, ref IStatement stm)
        {
            if(NotGenerateCode) { return; }
            string actualText = src.Source.Substring(start, src.Position() - start);
            if(actualText.GetHashCode() != stm.Text.GetHashCode())
            {
                stm = new GenerateIncompleteStatement(actualText, stm, new CodePosition(src));
            }
        }

        /// <summary>
        /// Returns false when the cursor is not on whitespace; otherwise it consumes the whole
        /// whitespace run and returns true. Without code generation the tokens are skipped; with
        /// it, each token is added to codes before advancing, and the run also ends at the end of
        /// input.
        /// </summary>
        private bool TryGetEmpty(ParseCursor src, ICodeElementCollection codes)
        {
            if(!src.IsWhiteSpace()) { return false; }
            if(NotGenerateCode)
            {
                while(true)
                {
                    if(!src.TryAdvance())
                    {
                        break;
                    }

                    if(!src.IsWhiteSpace())
                    {
                        break;
                    }
                }
            }
            else
            {
                do
                {
                    if(src.IsPhraseType(PhraseTypes.空白字句))
                    {
                        codes.Add(src.CurrentToken());
                        if(src.TryAdvance()) { continue; }
                        break;
                    }
                    codes.Add(src.CurrentToken());
                    if(!src.TryAdvance()) { break; }
                }
                while(src.IsWhiteSpace());
            }
            return true;
        }

        /// <summary>
        /// Returns -1 when the cursor is on neither whitespace nor a line break. Otherwise it
        /// consumes the run and returns how many line breaks it held: a line break, spaces and a
        /// line break give 2, while spaces alone give 0. With code generation, a 空白字句 right after a
        /// line break is stored as インデント空白, which keeps indentation apart from other spacing.
        /// </summary>
        private int ScanIndentForStatements(ParseCursor src, ICodeElementCollection codes)
        {
            if(!src.IsWhiteSpace() && !src.IsLineBreak()) { return -1; }
            int level = 0;
            if(NotGenerateCode)
            {
                while(true)
                {
                    if(src.IsLineBreak())
                    {
                        level++;
                    }

                    if(!src.TryAdvance())
                    {
                        break;
                    }

                    if(!src.IsWhiteSpace() && !src.IsLineBreak())
                    {
                        break;
                    }
                }
            }
            else
            {
                do
                {
                    if(src.IsLineBreak())
                    {
                        level++;
                        codes.Add(src.CurrentToken());

                        if(!src.TryAdvance()) break;
                        if(src.IsPhraseType(PhraseTypes.空白字句))
                        {
                            codes.Add(new インデント空白((空白字句)src.CurrentToken()));
                            src.TryAdvance();
                        }
                    }
                    else
                    {
                        if(src.IsPhraseType(PhraseTypes.空白字句))
                        {
                            codes.Add(src.CurrentToken());
                            if(src.TryAdvance()) { continue; }
                            break;
                        }
                        codes.Add(src.CurrentToken());
                        if(!src.TryAdvance()) { break; }
                    }
                }
                while(src.IsWhiteSpace() || src.IsLineBreak());
            }
            return level;
        }

        /// <summary>
        /// Builds a statement from the protagonist taken from acc, the directive and the value
        /// phrase. A block-end verb gives a 代入文 with no value. A constant protagonist gives an
        /// error. A value marked by a ParticleMarker gives a declaration, とする gives a 変える文,
        /// leftover text gives a 変える文 with an error phrase, and otherwise a 代入文 is built. Returns
        /// null when acc holds no protagonist.
        /// </summary>
        private IStatement ParseDescriptiveStatement(PhraseStack acc, ParseCursor src, IVariableStore context)
        {
            PhraseCollection phrases = NewPhraseCollection();

            IPhrase protogonist = TakeNonWhitespacePhrase(acc, phrases);
            if(protogonist == null) { return null; }

            // If TryScanTypeInfo swaps the protagonist for a resolved phrase, the swap is also
            // made in phrases, so the phrase list holds the resolved phrase in the original's
            // position.
            IPhrase savedProtor = PPhrase.GetActual(protogonist);
            TryScanTypeInfo(context, ref protogonist);
            if(savedProtor != protogonist)
            {
                phrases.Replace2(savedProtor, protogonist);
            }
            CollectLeadingTrivia(src, phrases);

            ReadDirective(src, out var directive);
            phrases.Add(directive);

            CollectPhrases(src, phrases);

            if(IsBlockEndVerb(src))
            {
                return new 代入文(protogonist, null, phrases.ToArray());
            }
            else
            {
                var save = src.Clone();

                IPhrase res;

                // A statement end right after the directive leaves res null, and a value that does
                // not parse becomes an error phrase built from the saved position.
                if(IsStatementEnd(src))
                {
                    res = null;
                }
                else if(!ParseNounPhrase(src, out res, context, false))
                {
                    res = CreateErrorPhrase(src, save, StringTable.GetString490(), StringTable.GetString491(), context);
                }

                IStatement Statement0;
                if(protogonist is IConstantPhrase)
                {
                    phrases.Add(res);
                    Statement0 = CreateParseErrorPhrase(StringTable.GetString492(), ParseErrorPhrase.DefaultDetail, context, phrases.ToArray());
                }
                else if(res is 実補語句 && (((res as 実補語句).Particle) is ParticleMarker))
                {
                    IPhrase initValue = (res as 実補語句).Expression;

                    phrases.Add(res);

                    PVariable aVariable;
                    if(protogonist is 変数宣言句)
                    {
                        aVariable = (protogonist as 変数宣言句).Variable;
                    }
                    else if(protogonist is 変数字句 && (protogonist as 変数字句).Variable.Kind == VariableKind.Local)
                    {
                        aVariable = (protogonist as 変数字句).Variable;
                    }
                    else
                    {
                        IPhrase v2;
                        aVariable = ParseWriteReceiver(protogonist, initValue, true, out v2, context);

                        phrases.Replace2(protogonist, v2);
                    }

                    if(aVariable != null)
                    {
                        Statement0 = new 変数宣言句(aVariable, phrases.ToArray());
                    }
                    else
                    {
                        Statement0 = new 代入文(protogonist, initValue, phrases.ToArray());
                    }
                }
                else if(src.IsKeyword(Keywords.とする))
                {
                    phrases.Add(res);
                    IPhrase initValue = null;

                    var source = res;

                    if(res is IPhraseContainer)
                    {
                        var sentence = Sentence.Create((res as IPhraseContainer).Phrases, context);

                        if(sentence != null)
                        {
                            sentence.TryGetPhrase(StringTable.GetString493(), out initValue);
                            source = sentence;
                        }
                    }

                    phrases.Add(src.CurrentToken());
                    src.TryAdvance();

                    if(!(protogonist is IVariableToken))
                    {
                        IPhrase release;
                        ParseWriteReceiver(protogonist, initValue, true, out release, context);
                        phrases.Replace2(protogonist, release);
                    }

                    Statement0 = new 変える文(protogonist, source, phrases.ToArray());

                    // A protagonist that it-references can point to is recorded through
                    // SetItReference after the 変える文 is built.
                    if(protogonist is IItReferedPhrase)
                    {
                        SetItReference(context, protogonist as IItReferedPhrase);
                    }
                }

                else if(!IsStatementEnd(src.CurrentCursor()))
                {
                    IPhrase Phrase3 = CreateErrorPhrase(src, save, StringTable.GetString494(), StringTable.GetString491(), context);
                    phrases.Add(Phrase3);

                    Statement0 = new 変える文(protogonist, Phrase3, phrases.ToArray());
                }
                else
                {
                    phrases.Add(res);
                    Statement0 = new 代入文(protogonist, res, phrases.ToArray());
                }

                // After any statement with a value, the value's type is merged into the
                // protagonist, the type's verbs are added to the current file's references, and
                // assignable protagonists also get MergeReceiverType.
                if(res != null)
                {
                    MergeVariableType(protogonist, res);

                    PType Type1 = res.GetPType();
                    if(Type1 != null)
                    {
                        context.CurrentFile().References.AddVerbs(Type1);
                    }

                    if(protogonist is IAssignablePhrase)
                    {
                        MergeReceiverType(protogonist as IAssignablePhrase, res, context);
                    }
                }

                return Statement0;
            }
        }

        /// <summary>
        /// Member names of the default construct, and declared members of a class that is not
        /// global, are kept as they are. Anything else is turned into a variable phrase by a
        /// non-strict ParseWriteReceiver, which may create the variable.
        /// </summary>
        private IPhrase MakeupProtagonist(IPhrase phrase, IVariableStore context)
        {
            if(phrase is 種類メンバ名字句)
            {
                var gomi = phrase as 種類メンバ名字句;
                if(gomi.IsMemberOf(context.DefaultConstruct()))
                {
                    return gomi;
                }
                else if(!gomi.MemberInfo.DeclaringType.IsGlobalClass && context.IsDeclared(gomi.MemberInfo))
                {
                    return gomi;
                }
            }

            IPhrase phrase1;
            ParseWriteReceiver(phrase, null, false, out phrase1, context);
            return phrase1;
        }

        /// <summary>
        /// Returns the variable written to and sets release to the phrase that stands in for the
        /// receiver. Expressions and constants are refused with an error phrase in release and null
        /// returned, unless they are a 実補語句, a literal or an object access. The variable is created
        /// under the trimmed text, with the type taken from value.
        /// </summary>
        private PVariable ParseWriteReceiver(IPhrase phrase, IPhrase value, bool strict, out IPhrase release, IVariableStore context)
        {
            if(!((phrase is 実補語句) || (phrase is ILiteralPhrase) || phrase.PhraseType == PhraseTypes.ObjectAccess))
            {
                if(phrase is IExpressionPhrase || phrase is 二項演算式)
                {
                    var detail = StringTable.GetString495();
                    release = CreateParseErrorPhrase(StringTable.GetString496(), detail, context, new IPhrase[] { phrase });
                    return null;
                }
                else if(phrase is IConstantPhrase && !(phrase is 実補語句))
                {
                    var details = StringTable.GetString497();
                    release = CreateParseErrorPhrase(StringTable.GetString498(), details, context, new IPhrase[] { phrase });
                    return null;
                }
            }

            PType T = ResolvePTypeFromPhrase(value, context.CurrentFile());
            PVariable variable = context.CreateVariable(phrase.ActualText.Trim(), T, strict);

            // When creation fails, an unknown word may still find an existing variable through
            // TryGetVariable3; anything else is reported with the phrase's text in the details.
            if(variable == null)
            {
                if(!(phrase is 未知語字句) || !context.TryGetVariable3(phrase.ActualText, out variable))
                {
                    var details = StringTable.GetString499() + phrase.ActualText + StringTable.GetString500();
                    release = CreateParseErrorPhrase(StringTable.GetString501(), details, context, new IPhrase[] { phrase });
                    return null;
                }
            }

            release = new 変数字句(variable, phrase.ActualText, phrase.Range);

            // A double-quoted phrase is linked to the new variable token and kept as the release
            // phrase itself, so its quoted form stays in the output.
            if(phrase is DoubleQuotedPhrase)
            {
                (phrase as DoubleQuotedPhrase).SetVariable(release as 変数字句);
                release = phrase;
            }
            return variable;
        }

        /// <summary>
        /// Finds the variable behind the protagonist: a variable token, the receiver of an ordinal
        /// phrase, an unknown function name (created and swapped into the phrase), or a self member
        /// that the default construct lacks. A container with exactly one phrase is unwrapped and
        /// scanned again. If nothing is found, non-expression phrases, 実補語句 and literals are
        /// replaced through MakeupProtagonist.
        /// </summary>
        private void TryScanTypeInfo(IVariableStore context, ref IPhrase protogonist)
        {
            PVariable info = null;
            IPhrase actual = PPhrase.GetActual(protogonist);

            if(actual is IVariableToken)
            {
                info = (actual as IVariableToken).Variable;
            }
            else if(protogonist is 主序数詞句)
            {
                IPhrase unit = (protogonist as 主序数詞句).ReceiverPhrase;
                if(unit is IVariableToken)
                {
                    info = (unit as IVariableToken).Variable;
                }
            }
            else if(protogonist is FunctionStyleBasePhrase)
            {
                FunctionStyleBasePhrase basePhrase = protogonist as FunctionStyleBasePhrase;
                if(basePhrase.FunctionName is IUnknownToken)
                {
                    IPhrase release;
                    info = ParseWriteReceiver(basePhrase.FunctionName, null, false, out release, context);
                    var oldPhrase = basePhrase.FunctionName;
                    basePhrase.FunctionName = release;
                    PPhrase.Replace(basePhrase.Phrases, oldPhrase, basePhrase.FunctionName);
                }
            }
            else if(protogonist is ObjectAccessPhrase)
            {
                ObjectAccessPhrase accessRes = protogonist as ObjectAccessPhrase;

                // For a self receiver, only a member name missing from the default construct
                // becomes a variable. The release phrase is dropped, so the access phrase is left
                // unchanged.
                if(accessRes.ReceiverPhrase is 自分代名詞字句)
                {
                    IPMemberInfo note;
                    if(!context.DefaultConstruct().TryGetMemberInfo(accessRes.MemberPhrase.ActualText, out note))
                    {
                        IPhrase release;
                        info = ParseWriteReceiver(accessRes.MemberPhrase, null, false, out release, context);
                    }
                }
                else if(accessRes.ReceiverPhrase is IUnknownToken)
                {
                    // An unknown receiver of an object access is created as an untyped, non-strict
                    // variable. The result is not kept, so info stays null.
                    context.CreateVariable(accessRes.ReceiverPhrase.ActualText, null, false);
                }
            }
            else if(protogonist is IPhraseContainer)
            {
                IPhraseContainer p = protogonist as IPhraseContainer;
                if(p.Phrases.Length == 1)
                {
                    protogonist = p.Phrases[0];

                    TryScanTypeInfo(context, ref protogonist);
                    return;
                }
            }

            if(info == null && actual != null)
            {
                if(!(actual is IExpressionPhrase) || actual is 実補語句)
                {
                    protogonist = MakeupProtagonist(actual, context);
                }
                else if(actual is ILiteralPhrase)
                {
                    protogonist = MakeupProtagonist(actual, context);
                }
            }
        }

        /// <summary>
        /// Works like ParseDescriptiveStatement, but the directive is simply the current token and
        /// the value must end the statement, otherwise it is replaced by an error phrase. Returns
        /// an error for a constant protagonist and a 代入文 in every other case, or null when acc is
        /// empty.
        /// </summary>
        private IStatement ParseAssignmentStatement(PhraseStack acc, ParseCursor src, IVariableStore context)
        {
            PhraseCollection phrases = NewPhraseCollection();

            IPhrase protagonist = TakeNonWhitespacePhrase(acc, phrases);
            if(protagonist == null) { return null; }

            // Unlike ParseDescriptiveStatement, the raw phrase is compared here, not the result of
            // PPhrase.GetActual.
            IPhrase savedProtor = protagonist;
            TryScanTypeInfo(context, ref protagonist);
            if(savedProtor != protagonist)
            {
                phrases.Replace2(savedProtor, protagonist);
            }

            CollectLeadingTrivia(src, phrases);

            var directive = src.CurrentToken();
            phrases.Add(directive);
            src.TryAdvance();
            CollectLeadingTrivia(src, phrases);
            IPhrase value;

            if(IsStatementEnd(src))
            {
                value = null;
            }
            else
            {
                var save = src.Clone();
                if(!ParseNounPhrase(src, out value, context, false) || !IsStatementEnd(src.CurrentCursor()))
                {
                    value = CreateErrorPhrase(src, save, StringTable.GetString502(), StringTable.GetString491(), context);
                }
                phrases.Add(value);
            }

            if(protagonist is IConstantPhrase)
            {
                return CreateParseErrorPhrase(StringTable.GetString503(), ParseErrorPhrase.DefaultDetail, context, phrases.ToArray());
            }

            var s = new 代入文(protagonist, value, phrases.ToArray());
            if(value != null)
            {
                MergeVariableType(protagonist, value);

                PType vType = value.GetPType();
                if(vType != null)
                {
                    context.CurrentFile().References.AddVerbs(vType);
                }

                if(protagonist is IAssignablePhrase)
                {
                    MergeReceiverType(protagonist as IAssignablePhrase, value, context);
                }
            }
            return s;
        }

        /// <summary>
        /// Skips a 無字句 value, merges the value's type and marks a field as having an initial value.
        /// For an array literal, the variable's array type is pushed onto the 配列句 after the merge,
        /// so the literal takes the variable's element type.
        /// </summary>
        private void MergeVariableType(PVariable varia, IPhrase phrase)
        {
            phrase = PPhrase.GetActual(phrase);

            if(phrase.PhraseType == PhraseTypes.無字句) { return; }

            MergeVariableType(varia, phrase.GetPType());
            if(varia is フィールド変数定義)
            {
                (varia as フィールド変数定義).HasInitialValue = true;
            }

            if(phrase is 配列句)
            {
                var doc = phrase as 配列句;
                var type = varia.ValueType;

                if(type is PTypeArray)
                {
                    doc.SetType(type as PTypeArray);
                }
            }

            if(varia is フィールド変数定義)
            {
                (varia as フィールド変数定義).HasInitialValue = true;
            }
        }

        /// <summary>
        /// Only statically typed variables change. A variable that has no type and is not inferred
        /// takes valueType directly, even when it is null. A null valueType resets an inferred
        /// variable to null and otherwise changes nothing. In all other cases the two types are
        /// merged with PType.MergeType: a second assignment of another type merges with the first.
        /// </summary>
        private void MergeVariableType(PVariable variable, PType valueType)
        {
            if(variable == null) { return; }

            if(variable.GetTypingMode() != TypingMode.Static) { return; }
            if(variable.ValueType == null && !variable.IsTypeInferred())
            {
                variable.SetValueType(valueType);
                return;
            }

            if(valueType == null)
            {
                if(variable.IsTypeInferred()) { variable.SetValueType(null); }
                return;
            }

            variable.SetValueType(PType.MergeType(valueType, variable.ValueType));
        }

        private void MergeVariableType(IPhrase protagonist, IPhrase value)
        {
            // The value is unwrapped and ignored when it is null or a 無字句; otherwise its type goes
            // to the protagonist, except in the colon-call case described below, where null is
            // passed.
            value = PPhrase.GetActual(value);
            if(value == null) { return; }
            if(value.PhraseType == PhraseTypes.無字句) { return; }

            // A colon call on a receiver whose 種類 is known only when run is bound again to a 種類's procedure of its verb when it runs
            // (「T=M：20から3を引いたもの」 may give 換算器's text): it leaves the variable untyped, as x_full.exe takes it as a value (GetColonOwners).
            MergeVariableType(protagonist, value is ProcedureCallExpression call && call.MethodInfo is 外部手順定義 && call.Expression is レシーバ呼出句 colon
                && PType.IsVariant(colon.ReceiverType) && System.Linq.Enumerable.Any(colon.PVerb.Overloads, over => over is Procedure) ? null : value.GetPType());
            // When the value is an argument variable, the type flows backward: the protagonist's
            // type becomes that argument's receiver type through MergeArgumentType. Because this
            // is an else-if, the field flag below is set only when the value is not a variable
            // token.
            if(value is IVariableToken)
            {
                PVariable env = (value as IVariableToken).Variable;

                if(env is PArgVariable)
                {
                    var typ = protagonist.GetPType();
                    if(typ != null)
                    {
                        MergeArgumentType(env, typ);
                    }
                }
            }
            else if(protagonist is 変数宣言句)
            {
                フィールド変数定義 env = (protagonist as 変数宣言句).Variable as フィールド変数定義;
                if(env != null)
                {
                    env.HasInitialValue = true;
                }
            }
        }

        /// <summary>
        /// Sends the type to wherever the protagonist stores it: a variable, a typed field, the
        /// queue for untyped fields, the array behind an indexer or ordinal (through
        /// InferVariableArrayType with its index), or a dictionary variable.
        /// </summary>
        private void MergeVariableType(IPhrase protagonist, PType type)
        {
            if(protagonist is IVariableToken)
            {
                MergeVariableType((protagonist as IVariableToken).Variable, type);
            }
            else if(protagonist is フィールドアクセス句 && (protagonist as フィールドアクセス句).FieldVariable.ValueType != null)
            {
                // 「甲の重さを「4.2」とする」 from outside the 種類 merges the value's type into a field its starting value typed, as a set inside it does.
                MergeVariableType((protagonist as フィールドアクセス句).FieldVariable, type);
            }
            else if(protagonist is フィールドアクセス句)
            {
                // The 種類 is written further down: the type is merged once the field's starting value has typed it.
                fieldSetsBeforeDeclaration.Add(new KeyValuePair<フィールド変数定義, PType>((protagonist as フィールドアクセス句).FieldVariable, type));
            }
            else if(protagonist is MathIndexerAccessPhrase)
            {
                MathIndexerAccessPhrase mi = protagonist as MathIndexerAccessPhrase;
                InferVariableArrayType(mi.FunctionName, mi.ParameterPhrase, type);
            }
            else if(protagonist is 主序数詞句)
            {
                主序数詞句 hy = protagonist as 主序数詞句;
                InferVariableArrayType(hy.ReceiverPhrase, hy.Index, type);
            }
            else if(protagonist is FunctionStyleBasePhrase)
            {
                FunctionStyleBasePhrase phrase = protagonist as FunctionStyleBasePhrase;

                // A call-style use of a variable with a parameter of type 文字列 makes that variable
                // a 辞書, whatever value type was passed in.
                if(phrase.FunctionName is IVariableToken && phrase.ParameterPhrase != null && phrase.ParameterPhrase.GetPType() == PluginManager.GetLanderoType(typeof(文字列)))
                {
                    MergeVariableType((phrase.FunctionName as IVariableToken).Variable, PluginManager.GetLanderoType(typeof(辞書)));
                }
            }
        }

        /// <summary>
        /// Only variables that are not statically typed and not inferred change, and it is their
        /// receiver type that is set. With no value type, receiverType is set directly, even when
        /// null; otherwise a non-null receiverType is merged with the value type and a null one is
        /// ignored.
        /// </summary>
        private void MergeArgumentType(PVariable variable, PType receiverType)
        {
            if(variable == null || variable.GetTypingMode() == TypingMode.Static || variable.IsTypeInferred())
            {
                return;
            }

            if(variable.ValueType == null)
            {
                variable.SetReceiverType(receiverType);
                return;
            }

            if(receiverType != null)
            {
                variable.SetReceiverType(PType.MergeType(receiverType, variable.ValueType));
            }
        }
    }
}
