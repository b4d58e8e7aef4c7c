/*
 * Turns the token stream of a script into phrases, declarations and procedure records, all through
 * one shared ParseCursor that each method moves forward in place. ParseScript walks a whole file
 * and collects each line's phrases. At every line break it hands them to ProcessReservedSentence,
 * which loads plugins for 利用 and referenced files for 参照. On とは, a procedure start or two
 * particular text sequences, it hands the cursor to ParseConstruct, ParseProcedure,
 * ParsePropertyProcedure or ParseNamespaceBlock, which first install their own context with
 * SetContext. ParseDeclaration reads one declaration-level line of a construct into its CodeList,
 * using phrase stacks built by ParseParticlePhrase and PushResolvedPhrase.
 */
using App.Delegates;
using Converters;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using System;
using System.Collections.Generic;
using System.IO;
using Rules;
using KeywordRules;
using Resources;

namespace Landero.Parser
{
    public sealed partial class ScriptParser
    {
        /// <summary>
        /// Tries to attach a particle to curPhrase and push the result onto phrases, returning true
        /// when something was pushed. It returns false on a terminator or 条件末尾字句, and when no
        /// particle follows. The exceptions are the complement case below and a DoubleQuotedPhrase,
        /// which is pushed bare.
        /// </summary>
        private bool ParseParticlePhrase(
            ParseCursor cursor,
            PhraseStack phrases,
            IPhrase curPhrase,
            IVariableStore option)
        {
            if (IsTerminator(cursor.CurrentCursor()) || cursor.CurrentCursor().IsToken<条件末尾字句>())
                return false;

            // A すべて keyword wraps curPhrase, together with that keyword token, in 反復後置句. The
            // cursor then moves on, so the particle test below looks at the following token.
            if (cursor.ConsumeKeyword(Keywords.すべて))
            {
                curPhrase = new 反復後置句(curPhrase, cursor.CurrentToken() as KeywordToken);
                cursor.TryAdvance();
            }
            if (!cursor.CurrentCursor().ConsumeToken<助詞字句>())
            {
                // 「{10,10}から{20,10}の四角形を描く」: の that no member took, before a formal complement, is the
                // particle of a complement (図形描画's [助詞("の")] 大きさ).
                if (IsComplementOf(cursor))
                {
                    // The complement's parts are the phrase and the unclaimed token. Its particle
                    // is a new 助詞字句 made from that token's text and range, and the token is
                    // consumed.
                    phrases.Push(new 実補語句(new IPhrase[] { curPhrase, cursor.CurrentToken() }, curPhrase, new 助詞字句(cursor.CurrentToken().Text, cursor.CurrentToken().Range)));
                    cursor.TryAdvance();
                    return true;
                }
                // A quoted phrase may stand without a particle; it is pushed unchanged and counts
                // as success.
                if (curPhrase is DoubleQuotedPhrase)
                {
                    phrases.Push(curPhrase);
                    return true;
                }
                else
                    return false;
            }

            // A prototype expression is handed to CreateProcedureCall with the variable store
            // before its particle is read.
            if (curPhrase is IPrototypeExpression)
                CreateProcedureCall(curPhrase as IPrototypeExpression, option);

            PhraseCollection pre = null;
            // With whitespace between the phrase and its particle, the phrase, the trivia and the
            // particle token are gathered in pre. The 実補語句 pushed at the end then carries all of
            // them as its parts, not just the phrase and particle.
            if (cursor.IsWhiteSpace())
            {
                pre = CreatePhraseCollection(
                    new IPhrase[] { curPhrase });
                CollectLeadingTrivia(cursor, pre);
                cursor.ConsumeToken<助詞字句>();
                pre.Add(cursor.CurrentToken());
            }

            var par = cursor.CurrentToken() as 助詞字句;
            // Reached with a non-particle token after whitespace; nothing has been pushed, so the
            // caller sees a plain failure.
            if (par == null)
                return false;

            // A 単位数詞字句 followed by a 主要助詞字句 is merged into one 助詞字句 whose text and range span both
            // tokens, built by PPhrase.ToString and PPhrase.GetRange, and both tokens are
            // consumed. Without that second token the 単位数詞字句 is used alone.
            if (par is 単位数詞字句)
            {
                cursor.TryAdvance();

                if (cursor.ConsumeToken<主要助詞字句>())
                {
                    par = new 助詞字句(PPhrase.ToString(par, cursor.CurrentToken()), PPhrase.GetRange(par, cursor.CurrentToken()));
                    cursor.TryAdvance();
                }
            }
            else
                cursor.TryAdvance();

            // pre is non-null only on the whitespace path, so the two constructors differ just in
            // whether the trivia is kept.
            if (pre != null)
                phrases.Push(new 実補語句(pre.ToArray(), curPhrase, par));
            else
                phrases.Push(new 実補語句(curPhrase, par));
            return true;
        }

        /// <summary>
        /// Pushes word onto stack, replacing an unknown token by the variable of the same
        /// ActualText when the store has one. The new 変数字句 keeps the word's range, so later errors
        /// still point at the source text.
        /// </summary>
        private void PushResolvedPhrase(PhraseStack stack, IPhrase word, IVariableStore option)
        {
            if (word is IUnknownToken)
            {
                PVariable v;
                if (this.TryFindVariable(option, word.ActualText, out v))
                {
                    stack.Push(new 変数字句(v, word.Range));
                }
                else
                {
                    // When no variable matches, the error phrase is built over every phrase
                    // already on the stack plus the word. The reported span therefore covers the
                    // whole partial line, and that error is pushed in place of the word.
                    PhraseCollection words = CreatePhraseCollection(stack.ToPhraseArray());
                    words.Add(word);
                    stack.Push((IPhrase)CreateParseErrorPhrase(StringTable.GetString418(), word.ActualText + StringTable.GetString419(), option, words.ToArray()));
                }
            }
            else
                stack.Push(word);
        }

        /// <summary>
        /// Reads one declaration-level line of a construct and appends what it builds to
        /// construct.CodeList. It returns false only where a field declaration after an access
        /// modifier cannot be completed. Otherwise it returns true, including when the general loop
        /// turned parts of the line into error phrases.
        /// </summary>
        private bool ParseDeclaration(Construct construct, ExecutionContext context, ParseCursor cursor)
        {
            // The four keywords 抽象的, 実装なし, 単一種類 and 構造体 are each taken as a complete result: the
            // keyword token alone goes into CodeList, and nothing after it on the line is read
            // here.
            if (IsKeywordPhrase(cursor, Keywords.抽象的))
            {
                construct.CodeList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                return true;
            }
            if (IsKeywordPhrase(cursor, Keywords.実装なし))
            {
                construct.CodeList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                return true;
            }
            if (IsKeywordPhrase(cursor, Keywords.単一種類))
            {
                construct.CodeList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                return true;
            }
            if (IsKeywordPhrase(cursor, Keywords.構造体))
            {
                construct.CodeList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                return true;
            }

            // receiveLine marks where the line began. Error phrases span from it to the cursor,
            // and the assignment branch passes its position to AddGenerateIncompleteStatementIf.
            ParseCursor receiveLine = cursor.Clone();
            PhraseStack left = NewPhraseStack();
            AccessModifiers acm;
            ArrowToken ap;
            // An arrow token at the start is kept in left, so it stays part of whatever the line
            // becomes.
            if (cursor.IsPhraseType(PhraseTypes.矢印字句))
            {
                ap = cursor.CurrentToken() as ArrowToken;
                left.Push(ap);
                cursor.TryAdvance();
            }

            // An access modifier starts a field declaration. The target may be a bracketed list, a
            // quoted name or a variable token, and v holds the single variable for the last two.
            // When v stays null, control leaves this branch and the rest of the line runs through
            // the general loop below, with left still holding the modifier.
            if (TryParseAccessModifier(cursor, out acm))
            {
                left.Push(cursor.CurrentToken());
                cursor.TryAdvance();
                IPhrase last;
                // A modifier with nothing after it on the line is an error; the error phrase goes
                // into CodeList and left is not added.
                if (IsStatementEnd(cursor.CurrentCursor()))
                {
                    last = CreateErrorPhrase(cursor, receiveLine, StringTable.GetString420(), StringTable.GetString421(), context);
                    left.Push(last);
                    construct.CodeList.Add(last);
                    return false;
                }

                PushLeadingTrivia(cursor, left);
                PVariable v;
                // ParseDeclareFieldStatement writes its statements straight into CodeList. On
                // failure, the tokens collected so far are appended first, then the error phrase
                // spanning from the bracket.
                if (cursor.IsSecondaryKind(NodeKind.OpenBracket))
                {
                    receiveLine = cursor.Clone();
                    if (!this.ParseDeclareFieldStatement(cursor, construct.CodeList, context))
                    {
                        construct.CodeList.AddRange(left.ToPhraseArray());
                        last = CreateErrorPhrase(cursor, receiveLine, StringTable.GetString422(), StringTable.GetString423() + ParseErrorPhrase.b, context);
                        construct.CodeList.Add(last);
                        return false;
                    }
                    v = null;
                }
                else if (cursor.IsSecondaryKind(NodeKind.DoubleQuote))
                {
                    // For a quoted name, a 変数字句 inside the quotes gives the variable directly;
                    // otherwise the quoted text is looked up in the context with TryGetVariable3.
                    // A quote that does not parse becomes an error phrase from the opening quote
                    // to the next boundary and leaves v null.
                    var viaLine = cursor.Clone();
                    DoubleQuotedPhrase viaPhrase;
                    if (ParseDoubleQuoted(cursor, out viaPhrase))
                    {
                        left.Push(viaPhrase);

                        if (viaPhrase.ActualPhrase is 変数字句)
                        {
                            v = (viaPhrase.ActualPhrase as 変数字句).Variable;
                        }
                        else
                        {
                            context.TryGetVariable3(viaPhrase.ActualPhrase.Text, out v);
                        }
                    }
                    else
                    {
                        left.Push(CreateErrorPhraseUntilBoundary(cursor, viaLine, StringTable.GetString424(), StringTable.GetString425(), context));
                        v = null;
                    }
                }
                else if (cursor.IsToken<変数字句>())
                {
                    var varp = cursor.CurrentToken() as 変数字句;
                    v = varp.Variable;
                    left.Push(varp);
                    cursor.TryAdvance();
                }
                else
                {
                    v = null;
                }

                if (v != null)
                {
                    // A trailing exclamation token is kept in left, and its presence is passed to
                    // DeclareFieldStatement as the last argument.
                    var ml = cursor.IsToken<ExclamationToken>();
                    if (ml)
                    {
                        left.Push(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                    PushLeadingTrivia(cursor, left);

                    IPTypeToken type;
                    // A colon introduces a type. A type that cannot be parsed ends the declaration
                    // with one error phrase spanning from the start of the line; the tokens in
                    // left are not added in that case.
                    if (cursor.IsPhraseType(PhraseTypes.コロン字句))
                    {
                        left.Push(cursor.CurrentToken());
                        cursor.TryAdvance();
                        PushLeadingTrivia(cursor, left);

                        if (!ParseTypeReference(cursor, context, true, out type))
                        {
                            IPhrase error = CreateErrorPhraseUntilBoundary(cursor, receiveLine, StringTable.GetString426(), StringTable.GetString427(), context);
                            construct.CodeList.Add(error);
                            return false;
                        }
                        else
                        {
                            left.Push((IPhrase)type);
                            // The declared type is set on the variable before any initializer type
                            // is merged in below.
                            v.SetPType(type.LanderoType);
                        }
                    }
                    else
                        type = null;

                    PushLeadingTrivia(cursor, left);

                    Token value;
                    IPhrase exp;
                    // After an assignment token the initializer is optional: a line that ends
                    // right after it leaves exp null, so the field is declared without a value.
                    if (TryReadAssignToken(cursor, out value))
                    {
                        left.Push(value);

                        PushLeadingTrivia(cursor, left);
                        if (IsStatementEnd(cursor))
                        {
                            exp = null;
                        }
                        else if (ParseNounPhrase(cursor, out exp, context, false))
                        {
                            left.Push(exp);
                        }
                    }
                    else
                        exp = null;

                    // left now holds the line's tokens in the order they were read, and the
                    // statement keeps them all as its source phrases.
                    DeclareFieldStatement dfs = new DeclareFieldStatement(v, exp, left.ToPhraseArray(), ml);
                    if (exp != null)
                    {
                        // With an initializer, the variable's type is merged with the expression's
                        // type. Then each entry of fieldSetsBeforeDeclaration keyed by this
                        // variable is merged as well, but only once the variable has a ValueType,
                        // so values assigned before the declaration also shape its type.
                        this.MergeVariableType(v, exp);
                        foreach (var set in fieldSetsBeforeDeclaration)
                        {
                            if (set.Key == v && v.ValueType != null) { this.MergeVariableType(v, set.Value); }
                        }
                    }

                    IPMemberInfo member;
                    // A field whose name is already a member of the inherited type is reported as
                    // a parse error against the statement, but the statement is still added.
                    if (construct.InheritType != null && construct.InheritType.TryGetMemberInfo(v.Name, out member))
                    {
                        ReportParseError(StringTable.GetString428(), v.Name + StringTable.GetString429(), context, dfs);
                    }
                    construct.CodeList.Add(dfs);

                    // An annotation right after the declaration is parsed and added to CodeList
                    // after the statement it follows.
                    if (cursor.IsPhraseType(PhraseTypes.米印字句))
                    {
                        construct.CodeList.Add(ParseAnnotation(cursor));
                    }
                    return true;
                }
            }
            else if (this.TryParseAccessModifier(cursor, out acm))
            {
                left.Push(cursor.CurrentToken());
                cursor.TryAdvance();
            }
            else
            {
                // Without an access modifier the line is treated as public.
                acm = AccessModifiers.Public;
            }

            // General loop: repeatedly reads a verb phrase, with left as the phrases before it,
            // until the statement ends. The assignment, とする and lone-declaration branches finish
            // the line and return true. The sentence branches add to CodeList and keep looping.
            while (!IsStatementEnd(cursor.CurrentCursor()))
            {
                this.PushLeadingTrivia(cursor, left);

                IPhrase exp;
                if (this.ParseVerbPhrase(cursor, left, out exp, context, false, true, true))
                {
                    //statement
                    if (cursor.IsKeyword(Keywords.は助詞) && exp != null)
                    {
                        left.Push(exp);

                        IStatement ast = ParseAssignmentStatement(left, cursor, context);
                        this.AddGenerateIncompleteStatementIf(cursor, receiveLine.Position(), ref ast);
                        construct.CodeList.Add(ast);

                        if (cursor.IsPhraseType(PhraseTypes.米印字句))
                        {
                            var ann = ParseAnnotation(cursor);
                            construct.CodeList.Add(ann);
                        }
                        return true;
                    }

                    // とする after collected phrases declares a named verb. The name is assembled
                    // from ReversePhraseStack over left, plus exp, the trivia, the とする token and
                    // the okurigana read by ReadOkurigana, and ParseVerbAssignment builds the
                    // entry.
                    if (left.Count > 0 && cursor.CurrentCursor().IsKeyword(Keywords.とする))
                    {
                        var decName = ReversePhraseStack(left);
                        if (exp != null)
                        {
                            decName.Add(exp);
                        }
                        this.CollectLeadingTrivia(cursor, decName);
                        decName.Add(cursor.CurrentToken());
                        cursor.TryAdvance();

                        this.ReadOkurigana(decName, cursor);
                        var lit = this.ParseVerbAssignment(left, exp, decName, context);
                        construct.CodeList.Add(lit);
                        return true;
                    }

                    // A line that is just a 変数宣言句 declares that variable with no initializer and
                    // no exclamation flag.
                    if (IsStatementEnd(cursor.CurrentCursor()) && exp is 変数宣言句)
                    {
                        var vdp = new DeclareFieldStatement((exp as 変数宣言句).Variable, null, new IPhrase[] { exp }, false);
                        construct.CodeList.Add(vdp);
                        return true;
                    }

                    // If no expression was produced but left holds exactly one phrase, that phrase
                    // is taken back as the expression.
                    if (exp == null && left.Count == 1)
                        exp = left.Pop();

                    Sentence sentence;
                    if (exp != null)
                    {
                        // With phrases still on left, exp is pushed and the whole stack becomes
                        // one Sentence; for example, left holding A and B with exp C gives
                        // Sentence.Create over A, B, C. With left empty, a
                        // ProcedureCallExpression's inner Expression or exp itself is used when it
                        // is a Sentence; anything else gives null.
                        if (left.Count > 0)
                        {
                            left.Push(exp);
                            sentence = Sentence.Create(left.ToPhraseCollection(), context);
                        }
                        else
                        {
                            if (exp is ProcedureCallExpression)
                                sentence = (exp as ProcedureCallExpression).Expression as Sentence;
                            else if (exp is Sentence)
                                sentence = exp as Sentence;
                            else
                                sentence = null;
                        }
                    }
                    else
                        sentence = null;

                    // Only the reserved verbs 持つ, 作る, 返す, 公開 and 対応 (and 継承, 実装, which the first
                    // pass applied to the 種類) are accepted at declaration level. Any other reserved verb is
                    // reported as a parse error.
                    if (sentence != null && sentence.PVerb is 予約動詞語)
                    {
                        switch ((sentence.PVerb as 予約動詞語).VerbType)
                        {
                            case ReservedVerbs.持つ:
                                {
                                    // 持つ turns the sentence into field declarations with
                                    // read-and-write access, and the statement
                                    // AddFieldsFromSentence returns is what goes into CodeList.
                                    var fixedStatement = this.AddFieldsFromSentence(FieldAccessTypes.ReadAndWrite, sentence, context);
                                    construct.CodeList.Add(fixedStatement);
                                }
                                break;
                            case ReservedVerbs.作る:
                            case ReservedVerbs.返す:
                            case ReservedVerbs.公開:
                            case ReservedVerbs.継承:
                            case ReservedVerbs.実装:
                                {
                                    construct.CodeList.Add(sentence);
                                }
                                break;
                            case ReservedVerbs.対応:
                                {
                                    // 対応 is wrapped in a CorrespondStatement, while the verbs
                                    // listed just above are stored as the bare sentence.
                                    construct.CodeList.Add(new CorrespondStatement(sentence));
                                }
                                break;
                            default:
                                {
                                    // The error phrase is built over the sentence's own phrases,
                                    // so it covers the whole rejected sentence.
                                    var error = CreateParseErrorPhrase(StringTable.GetString430(), ParseErrorPhrase.B, context, sentence.Phrases);
                                    construct.CodeList.Add(error);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // Anything that is not a reserved-verb sentence is pushed after name
                        // resolution, which turns unknown words into variables or error phrases.
                        // The stack is then stored as one combined phrase.
                        this.PushResolvedPhrase(left, exp, context);
                        construct.CodeList.Add(left.GetCombined());
                    }
                }
                else
                {
                    // When no verb phrase can be read, the current token is kept raw in left and
                    // the cursor advances. At a statement end nothing is taken, and the loop
                    // condition stops the loop.
                    if (!IsStatementEnd(cursor))
                    {
                        left.Push(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                }
            }

            // An annotation after the loop is parsed so the cursor moves past it; its result is
            // not added to CodeList here.
            if (cursor.IsPhraseType(PhraseTypes.米印字句))
                this.ParseAnnotation(cursor);
            return true;
        }

        /// <summary>
        /// Maps an access symbol token to a modifier without moving the cursor; callers push the
        /// token and advance themselves. 加算演算子 gives Public, 減算演算子 Private, WaveSymbolToken
        /// Internal and SharpSymbolToken Protected. Any other AccessSymbolToken returns true with
        /// None, and a token that is not an access symbol returns false with None.
        /// </summary>
        private bool TryParseAccessModifier(ParseCursor cursor, out AccessModifiers get)
        {
            if (!cursor.IsToken<AccessSymbolToken>())
            {
                get = AccessModifiers.None;
                return false;
            }
            else if (cursor.IsToken<加算演算子>())
                get = AccessModifiers.Public;
            else if (cursor.IsToken<減算演算子>())
                get = AccessModifiers.Private;
            else if (cursor.IsToken<WaveSymbolToken>())
                get = AccessModifiers.Internal;
            else if (cursor.IsToken<SharpSymbolToken>())
                get = AccessModifiers.Protected;
            else
                get = AccessModifiers.None;
            return true;
        }

        /// <summary>
        /// Top-level pass over one script file. The phrases of a line are gathered until the line
        /// ends, then checked for 利用 and 参照 sentences. Constructs, procedures, property procedures
        /// and namespace blocks take over the cursor when their openings are seen. receiveLine
        /// tracks the start of the current line's content and is passed along so those parsers can
        /// rewind to it or span errors from it.
        /// </summary>
        private void ParseScript(ExecutionContext document)
        {
            ParseCursor cursor = document.GetVariableTable().CreateCursor(document.ScriptFile().Source());
            // Strict declaration starts off for the file and is only turned on by an annotation in
            // ApplyAnnotation.
            document.CurrentFile().StrictDeclaration = false;
            string codehead = null;
            PhraseCollection phrases = new PhraseCollection();
            ParseCursor receiveLine = cursor.Clone();
            // Both cursors step over the first token before the leading comment is read, so
            // receiveLine starts in step with cursor.
            receiveLine.TryAdvance();
            cursor.TryAdvance();
            this.ParseComment(cursor, null);
            while (!cursor.IsEnd())
            {
                if (cursor.IsLineBreak())
                {
                    // The newline mode is set only while it is still None, so the first line
                    // break's text decides it. Text matching neither of the two table strings is
                    // taken as CrLf.
                    if (document.CurrentFile().NewLine == NewLineMode.None)
                    {
                        string text = cursor.CurrentToken().Text;
                        if (text == StringTable.GetString142())
                            document.CurrentFile().NewLine = NewLineMode.Cr;
                        else if (text == StringTable.GetString1())
                            document.CurrentFile().NewLine = NewLineMode.Lf;
                        else
                            document.CurrentFile().NewLine = NewLineMode.CrLf;
                    }

                    // The finished line is only inspected for reserved verbs here; its phrases are
                    // then dropped.
                    if (phrases.Count != 0)
                        ProcessReservedSentence(phrases, document);
                    phrases.Clear();

                    if (cursor.TryAdvance())
                    {
                        // codehead tracks an indentation prefix. The first indent is taken, a
                        // strictly shorter indent that is a prefix of it replaces it, and anything
                        // else sets it to empty. Trace: indents of four spaces, two spaces, then
                        // two spaces again give four spaces, two spaces, then empty.
                        if (cursor.IsPhraseType(PhraseTypes.空白字句))
                        {
                            string t = cursor.CurrentToken().Text;
                            if (codehead == null)
                                codehead = t;
                            else if (t.Length < codehead.Length && (codehead.Substring(0, t.Length) == t))
                                codehead = t;
                            else
                                codehead = "";
                            cursor.TryAdvance();
                        }
                    }
                    // The next line begins here, after any indentation token has been stepped
                    // over.
                    receiveLine = cursor.Clone();
                    continue;
                }
                if (cursor.IsPhraseType(PhraseTypes.空白字句))
                {
                    cursor.TryAdvance();
                    continue;
                }
                if (cursor.IsToken<コメント字句>())
                {
                    cursor.TryAdvance();
                    continue;
                }
                // ApplyAnnotation parses the annotation itself, which moves the cursor, so the
                // loop continues without an advance.
                if (cursor.IsPhraseType(PhraseTypes.米印字句))
                {
                    this.ApplyAnnotation(document, cursor);
                    continue;
                }
                IPhrase phrase;
                動詞語 verb;
                IPhrase nc;
                // A verb phrase is collected as it is; the checks below only run for tokens that
                // do not start one.
                if (this.ParseVerbPhrase(cursor, document, out phrase, out verb))
                {
                    phrases.Add(phrase);
                    continue;
                }

                if (phrases.Count != 0)
                {
                    // とは after phrases that are not a lone keyword opens a construct named by
                    // those phrases. The two tests, by IsKeywordPhrase and by cursor.IsKeyword,
                    // lead to the same call with the line start, and the token ParseConstruct
                    // leaves the cursor on is then stepped over.
                    if (IsKeywordPhrase(cursor, Keywords.とは) && !IsSingleKeyword(phrases))
                    {
                        ParseConstruct(cursor, document, phrases, receiveLine);
                        cursor.TryAdvance();
                        continue;
                    }
                    else if (cursor.IsKeyword(Keywords.とは) && !IsSingleKeyword(phrases))
                    {
                        // 「メイン画面とは、ウィンドウを継承する」: the clause after とは is the first
                        // sentence of the construct (it never advanced here before).
                        ParseConstruct(cursor, document, phrases, receiveLine);
                        cursor.TryAdvance();
                        continue;
                    }
                    else if (IsProcedureStart(cursor))
                    {
                        // A possible procedure start is only taken when the next token is a colon
                        // or a statement end. The cursor is saved in keep and restored either way,
                        // so ParseProcedure sees the opening token and a false start is read as an
                        // ordinary phrase. No token after it ends the whole file loop.
                        var keep = cursor.Clone();
                        if (!cursor.TryAdvance())
                            break;
                        if (cursor.IsPhraseType(PhraseTypes.コロン字句) || IsStatementEnd(cursor.CurrentCursor()))
                        {
                            cursor.CopyStateFrom(keep);
                            // ParseProcedure reads the header from receiveLine. The collected
                            // phrases are cleared because they belonged to that header, and only a
                            // non-null procedure is added to the file's Global procedures.
                            var pro = ParseProcedure(cursor, document, document.CurrentFile().Global, receiveLine);
                            phrases.Clear();
                            if (pro == null)
                                continue;
                            else
                            {
                                document.CurrentFile().Global.Procedures.Add(pro);
                                continue;
                            }
                        }
                        cursor.CopyStateFrom(keep);
                    }
                }

                // With nothing collected yet, this token is the first content of the line, so
                // receiveLine moves here instead of staying on leading whitespace or comments.
                if (phrases.Count == 0)
                    receiveLine = cursor.Clone();

                // An Unknown-kind token starts a quoted block; the context is marked active only
                // while the block is parsed.
                if (cursor.IsSecondaryKind(NodeKind.Unknown))
                {
                    document.SetActive(true);
                    ParseQuotedBlock(cursor, out nc, document);
                    document.SetActive(false);
                }
                else if (cursor.IsSecondaryKind(NodeKind.DoubleQuote))
                {
                    // q1 keeps the opening quote, so a failed quoted phrase becomes an error
                    // phrase covering from there to the next boundary.
                    var q1 = cursor.Clone();
                    DoubleQuotedPhrase p;
                    if (this.ParseDoubleQuoted(cursor, out p))
                    {
                        nc = p;
                    }
                    else
                    {
                        nc = CreateErrorPhraseUntilBoundary(cursor, q1, StringTable.GetString431(), StringTable.GetString425(), document);
                    }
                }
                else
                {
                    nc = cursor.CurrentToken();
                    // A type token at top level adds its type to the file's references.
                    if (nc is 種類字句)
                        document.CurrentFile().References.Add((nc as 種類字句).LanderoType);
                    cursor.TryAdvance();
                }

                // Two fixed text sequences after a phrase open a property procedure and a
                // namespace block. The phrase read just before is added first, because those
                // parsers take their names from the collected phrases, which they then clear.
                if (MatchTextSequence(cursor, StringTable.GetString432()))
                {
                    phrases.Add(nc);
                    ParsePropertyProcedure(cursor, document, document.CurrentFile().Global, phrases, receiveLine);
                    cursor.TryAdvance();
                }
                else if (MatchTextSequence(cursor, StringTable.GetString433()))
                {
                    phrases.Add(nc);
                    ParseNamespaceBlock(document.CurrentFile(), cursor, document, phrases);
                    cursor.TryAdvance();
                }
                else if (cursor.IsToken<助詞字句>())
                {
                    // A phrase followed directly by a particle is stored as one 実補語句, and the
                    // particle is consumed.
                    phrases.Add(new 実補語句(nc, cursor.CurrentToken() as 助詞字句));
                    cursor.TryAdvance();
                }
                else
                    phrases.Add(nc);
            }
        }

        /// <summary>
        /// Parses the annotation at the cursor and acts on its 名前 by comparing it with fixed table
        /// strings; a name matching none of them has no effect. Depending on the name, it turns on
        /// strict declaration, loads plugins, adds keyword rules, records the annotation flag or
        /// reads a revision number.
        /// </summary>
        private void ApplyAnnotation(ExecutionContext sf, ParseCursor line)
        {
            var global = sf.DefaultConstruct();
            var stat = this.ParseAnnotation(line);
            var name = stat.名前;
            if (name == StringTable.GetString62())
            {
                sf.CurrentFile().StrictDeclaration = true;
            }
            else if (name == StringTable.GetString58())
            {
                PNamespacePlugin plugin;
                // A plugin that fails to load is treated as absent: the exception is dropped and
                // no aliases are registered.
                try
                {
                    plugin = sf.Plugins().Load(StringTable.GetString435(), true);
                }
                catch (Exception)
                {
                    plugin = null;
                }
                if (plugin != null)
                {
                    // The plugin's types are loaded and the plugin is added to the file's
                    // references before the two names are resolved against this file and
                    // registered as aliases on the default construct.
                    plugin.LoadTypes(false);

                    sf.CurrentFile().References.Add(plugin);

                    var 未チェックの配列型 = this.ResolvePTypeByName(StringTable.GetString436(), sf.CurrentFile());
                    global.AddTypeAlias(StringTable.GetString437(), 未チェックの配列型);

                    var 無効型 = this.ResolvePTypeByName(StringTable.GetString438(), sf.CurrentFile());
                    global.AddTypeAlias(StringTable.GetString439(), 無効型);
                }
            }
            else if (name == StringTable.GetString59())
            {
                sf.Plugins().TryLoad(StringTable.GetString440());
                sf.Plugins().TryLoad(StringTable.GetString441());
            }
            else if (name == StringTable.GetString64())
            {
                var registry = sf.GetVariableTable().KeywordRules();
                // Each word listed in the annotation is registered in the variable table's keyword
                // rules under OkuriganaRule.Default.
                foreach (string l in stat.GetWords())
                {
                    registry.Add(OkuriganaRule.Default, l);
                }
            }
            else if (name == StringTable.GetString65())
            {
                // The flag is read from the file's Global construct, not from this annotation, so
                // it reflects whether Global holds an annotation of that name.
                this.containsAnnotation = sf.CurrentFile().Global.ContainsAnnotation(StringTable.GetString65());
            }
            else if (name == StringTable.GetString434())
            {
                // The content is split on dots and needs at least three parts with an integer
                // third part. For example, 1.2.7 splits into 1, 2 and 7, and 7 becomes both the
                // file's IreRevision and ampersandMinLevel; shorter content or a non-number leaves
                // both unchanged.
                var a = stat.内容.Split(new char[] { '.' });
                int i;
                if (a.Length > 2 && int.TryParse(a[2], out i))
                {
                    sf.CurrentFile().IreRevision = i;
                    this.ampersandMinLevel = i;
                }
            }
        }

        /// <summary>
        /// True only when the collection has exactly one non-whitespace phrase and that phrase is a
        /// keyword. ParseScript uses this to keep a lone keyword before とは from opening a
        /// construct.
        /// </summary>
        private bool IsSingleKeyword(PhraseCollection list)
        {
            if (list.CountNonWhiteSpace() != 1)
                return false;
            return list.GetCombinedPhrase() is KeywordToken;
        }

        /// <summary>
        /// Acts on a finished top-level line that forms a sentence with a reserved verb: 利用 loads a
        /// plugin and 参照 loads a referenced script or library. Any other sentence, or a line that
        /// forms none, is ignored.
        /// </summary>
        private void ProcessReservedSentence(PhraseCollection list, ExecutionContext option)
        {
            var st = Sentence.Create(list, option);
            if (st == null)
                return;
            var rv = st.PVerb as 予約動詞語;
            if (rv == null)
                return;
            IPhrase ip;
            switch (rv.VerbType)
            {
                case ReservedVerbs.利用:
                    //プラグイン名
                    {
                        // The plugin name is the text of the phrase marked with WoParticle;
                        // without one the sentence does nothing.
                        if (!st.TryGetPhrase(CharacterTables.WoParticle, out ip))
                            break;

                        string pname = st.GetPhrase(CharacterTables.WoParticle).ActualText;
                        // Without the phrase looked up by the table string, this is a plain plugin
                        // use. The PluginReference is recorded on the file before loading, so it
                        // stays listed even when loading fails.
                        if (!st.TryGetPhrase(StringTable.GetString195(), out ip))
                        {
                            PluginReference pr = new PluginReference(pname);
                            option.CurrentFile().Plugins.Add(pr);
                            PNamespacePlugin plugin;
                            try
                            {
                                plugin = option.Plugins().Load(pname, true);
                            }
                            catch (System.IO.FileLoadException ex)
                            {
                                // A FileLoadException is reported with its inner exception's
                                // message when there is one, otherwise with its own, and the
                                // method returns. A missing file is reported with only the name
                                // and also returns.
                                string fm;
                                if (ex.InnerException != null)
                                    fm = ex.InnerException.Message;
                                else
                                    fm = ex.Message;
                                this.ReportParseError(StringTable.GetString442(), StringTable.GetString443() + pname + StringTable.GetString444() + fm, option, (IStatement)st);
                                return;
                            }
                            catch (System.IO.FileNotFoundException)
                            {
                                this.ReportParseError(StringTable.GetString445(), StringTable.GetString446() + pname, option, (IStatement)st);
                                return;
                            }
                            catch (Exception ex)
                            {
                                // Any other failure is reported with its message and leaves plugin
                                // null, which ends the case at the null check.
                                this.ReportParseError(StringTable.GetString447(), StringTable.GetString443() + pname + StringTable.GetString1() + ex.Message, option, (IStatement)st);
                                plugin = null;
                            }
                            if (plugin == null)
                                break;
                            // A loaded plugin has its types loaded and is referenced by the file,
                            // and its namespace symbols are written into the keyword rules.
                            plugin.LoadTypes(false);
                            option.CurrentFile().References.Add(plugin);
                            this.WriteNamespaceSymbols(option.GetVariableTable().KeywordRules(), (IPNamespace)plugin, option);
                            return;
                        }

                        // With that phrase present, the plugin is only loaded when the sentence
                        // has the table's formal or the phrase's text equals a second table
                        // string. A TryLoad that returns false and any exception are both reported
                        // as parse errors.
                        if (!(st.ContainsFormal(StringTable.GetString228()) || ip.ActualText == StringTable.GetString448()))
                            break;

                        try
                        {
                            if (!option.Plugins().TryLoad(pname))
                            {
                                ReportParseError(StringTable.GetString449(), StringTable.GetString450() + pname, option, (IStatement)st);
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            this.ReportParseError(StringTable.GetString451(), e.Message, option, (IStatement)st);
                        }
                        break;
                    }
                case ReservedVerbs.参照:
                    {
                        //参照ファイル名
                        var need_ref_name = st[CharacterTables.WoParticle];
                        // The referenced name comes from the WoParticle slot; an empty or missing
                        // one does nothing.
                        if (string.IsNullOrEmpty(need_ref_name))
                            break;
                        bool continue_loaded = false;

                        //参照ファイル名がライブラリ名の場合、置換えを行う
                        string library_fn = need_ref_name;
                        // FindLibrary may map the name to a library path; when it returns null,
                        // the name is used as written.
                        string final_file_path = option.Plugins().FindLibrary(need_ref_name);
                        if (final_file_path != null)
                            library_fn = final_file_path;

                        // The reference is matched against files already referenced in two ways:
                        // by index name built from the absolute path, or by the bare file name
                        // against each LanderoFile's Location. Both ignore case under the current
                        // culture, and either match ends the case.
                        string calling_fn = Path.GetFileName(need_ref_name);
                        string calling_indexName = LanderoFile.GetIndexName(option.CurrentFile().GetAbstrutePath(library_fn));
                        foreach (var rr in option.CurrentFile().References.Namespaces.Values)
                        {
                            if (rr is LanderoFile)
                            {
                                var ie = rr as LanderoFile;
                                if (ie.IndexName.Equals(calling_indexName, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue_loaded = true;
                                    break;
                                }
                                else if (ie.Location.Equals(calling_fn, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    continue_loaded = true;
                                    break;
                                }
                            }
                        }
                        if (continue_loaded)
                            break;
                        // Nor is a file whose parse this one is reached from (two files that refer to each other looped):
                        // its declarations are read already, so its procedures are known here as well, and so are those
                        // of every file of the ring it reached this one through (一 → 二 → 三 → 一: 二's from 三).
                        int inParse = filesInParse.FindIndex(f => f.IndexName.Equals(calling_indexName, StringComparison.CurrentCultureIgnoreCase));
                        if (inParse >= 0)
                        {
                            foreach (LanderoFile ring in filesInParse.GetRange(inParse, filesInParse.Count - inParse).FindAll(f => f != option.CurrentFile()))
                            {
                                option.CurrentFile().References.Add(ring);
                                this.WriteTypeSymbols(ring.Global, option.GetVariableTable().KeywordRules(), option);
                            }
                            break;
                        }

                        // When PluginsPath is set and the name does not exist as a file path, the
                        // name combined with PluginsPath is tried, and it is used only if that
                        // file exists.
                        if (!string.IsNullOrEmpty(PluginManager.PluginsPath))
                        {
                            if (!System.IO.File.Exists(library_fn))
                            {
                                final_file_path = Path.GetFullPath(Path.Combine(PluginManager.PluginsPath, need_ref_name));
                                if (File.Exists(final_file_path))
                                    library_fn = final_file_path;
                            }
                        }

                        try
                        {
                            // A loaded library is given the index name computed above and pushed
                            // on loadedLibraries. A null result records the absolute path in
                            // MissingReferences, and an exception is reported as a parse error.
                            var sys = LibraryLoader.Load(option.CurrentFile().GetAbstrutePath(library_fn), option.CurrentFile().References, option.GetVariableTable());
                            if (sys != null)
                            {
                                sys.File.IndexName = calling_indexName;
                                loadedLibraries.Push(sys);
                            }
                            else
                                option.CurrentFile().MissingReferences.Add(option.CurrentFile().GetAbstrutePath(library_fn));
                        }
                        catch (Exception ex)
                        {
                            this.ReportParseError(StringTable.GetString452(), ex.Message, option, (IStatement)st);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens a namespace block named by the text of the collected phrases, which are then
        /// cleared, and installs a new FileContext over a NamespacePart as the script file's
        /// context for the cursor. It tracks the indentation prefix in codehead and stores it as
        /// the block's Indent at the first block-end verb. declarationPart is set to null there, so
        /// later end verbs do not overwrite it.
        /// </summary>
        private void ParseNamespaceBlock(LanderoFile document, ParseCursor left, ExecutionContext sf, PhraseCollection ph)
        {
            string codehead = null;
            string name = ph.ToString();
            ph.Clear();
            var declarationPart = new NamespacePart(document, name);

            //名前空間解析開始
            var proc = new FileContext(this, declarationPart, sf.ScriptFile(), sf.Plugins());
            sf.ScriptFile().SetContext(left, proc); //新コンテキスト
            var keep = new List<Token>();

            // The cursor first steps over the opening token. The loop then advances before each
            // check, so it consumes tokens until TryAdvance fails.
            left.TryAdvance();
            while (left.TryAdvance())
            {
                if (left.IsLineBreak())
                {
                    keep.Clear();
                    if (!left.TryAdvance())
                        break;
                    if (left.IsPhraseType(PhraseTypes.空白字句))
                    {
                        string t = left.CurrentToken().Text;
                        // Unlike ParseScript, a matching indent of equal length keeps codehead,
                        // and a line starting without whitespace sets it to empty.
                        if (codehead == null)
                            codehead = t;
                        else if (t.Length <= codehead.Length && (codehead.Substring(0, t.Length) == t))
                            codehead = t;
                        else
                            codehead = "";
                    }
                    else
                    {
                        codehead = "";
                    }
                }
                else if (left.IsPhraseType(PhraseTypes.空白字句))
                {
                    continue;
                }
                if (this.IsBlockEndVerb(left) && declarationPart != null)
                {
                    declarationPart.Indent = codehead;
                    declarationPart = null;
                }
            }
        }

        /// <summary>
        /// Reads a procedure. ParseProcedureHeader works from beginLine, and a null header gives
        /// null. Otherwise its context is installed and the cursor rewound to beginLine, so the
        /// body scan starts from the header line itself.
        /// </summary>
        private Procedure ParseProcedure(ParseCursor left, ExecutionContext sf, Construct construct, ParseCursor beginLine)
        {
            var head = ParseProcedureHeader(construct, sf, beginLine);
            if (head == null)
                return null;

            var method = head.procedure;

            //この手続きの解析コンテキストに入る
            sf.ScriptFile().SetContext(left, head);
            left.CopyStateFrom(beginLine);


            //ここから手続き内
            while (!left.IsEnd())
            {
                if (left.IsLineBreak())
                {
                    // After a line break, a leading whitespace token restarts the loop so it is
                    // checked from the top.
                    if (!left.TryAdvance())
                        break;
                    if (left.IsPhraseType(PhraseTypes.空白字句))
                        continue;
                }
                動詞字句 verb;
                // The 終わり verb closes the procedure body, and the scan stops there or at the end
                // of input.
                if (this.TryReadVerbPhrase(left, ReservedVerbs.終わり, out verb))
                    break;

                // Comment tokens skip every check and are only stepped over; annotations go into
                // the procedure, quoted blocks are parsed with the context active, and type tokens
                // add their types to the file.
                if (!left.IsToken<コメント字句>())
                {
                    if (left.IsPhraseType(PhraseTypes.米印字句))
                    {
                        var ann = this.ParseAnnotation(left);
                        method.AnnotationList.Add(ann);
                        continue;
                    }

                    //文字句解析ルール
                    if (left.IsSecondaryKind(NodeKind.Unknown))
                    {
                        sf.SetActive(true);
                        IPhrase doubleQuoted;
                        ParseQuotedBlock(left, out doubleQuoted, sf);
                        sf.SetActive(false);
                        continue;
                    }
                    else if (left.IsToken<種類字句>())
                        sf.CurrentFile().References.Add((left.CurrentToken() as 種類字句).LanderoType);
                }

                left.TryAdvance();
            }

            return method;
        }

        /// <summary>
        /// Reads a property procedure whose name comes from the collected phrases. A single unknown
        /// word becomes a 名前句, and several phrases become one 名前句 over all of them. Inside a
        /// PropertyScope context it gathers tokens line by line, and a procedure start after at
        /// least one gathered token is parsed as a nested procedure from keep. A nested procedure
        /// named by one of two table strings becomes the setter or getter.
        /// </summary>
        private PropertyProcedure ParsePropertyProcedure(ParseCursor left, ExecutionContext document, Construct construct, PhraseCollection phrases, ParseCursor beginLine)
        {
            string codehead = null;
            IPhrase name;
            if (phrases.Count == 1)
            {
                name = phrases[0];
                if (name is 未知語字句)
                    name = new 名前句(name.Text, name.Range);
            }
            else
                name = new 名前句(phrases);
            phrases.Clear();

            var p = new PropertyProcedure(construct, name);

            ExecutionContext propertyParser = new PropertyScope(p, document);
            propertyParser.ScriptFile().SetContext(left, propertyParser);

            AccessModifiers acm;
            if (!TryParseAccessModifier(beginLine, out acm))
                acm = AccessModifiers.Public;

            List<Token> senLs = new List<Token>();
            left.MatchText(StringTable.GetString432());

            // keep marks where the current sentence begins, either just after a line break or at
            // the first token gathered into senLs, so a nested ParseProcedure rewinds to the
            // sentence's first token.
            ParseCursor keep = left.Clone();
            left.TryAdvance();
            while (!left.IsEnd())
            {
                if (left.IsLineBreak())
                {
                    keep = left.Clone();
                    keep.TryAdvance();
                    senLs.Clear();
                    if (!left.TryAdvance())
                        break;
                    // Indentation is tracked as in ParseNamespaceBlock, but each case restarts the
                    // loop on the whitespace token, which SkipTrivia then steps over.
                    if (left.IsPhraseType(PhraseTypes.空白字句))
                    {
                        string t = left.CurrentToken().Text;
                        if (codehead == null)
                        {
                            codehead = t;
                            continue;
                        }
                        else if (t.Length <= codehead.Length && (codehead.Substring(0, t.Length) == t))
                        {
                            codehead = t;
                            continue;
                        }
                        else
                        {
                            codehead = "";
                            continue;
                        }
                    }
                    else
                    {
                        codehead = "";
                        // A line break right after a line break is an empty line and is handled by
                        // restarting the loop on it.
                        if (left.IsLineBreak())
                            continue;
                    }
                }

                SkipTrivia(left);

                動詞字句 verb;
                // The 終わり verb closes the property, and the indentation prefix tracked so far is
                // stored as its Indent.
                if (this.TryReadVerbPhrase(left, ReservedVerbs.終わり, out verb))
                {
                    //手続きの最終行
                    p.Indent = codehead;
                    break;
                }

                if (senLs.Count != 0 && IsProcedureStart(left))
                {
                    //内部で手続き内部解析法に移行
                    var pro = ParseProcedure(left, propertyParser, construct, keep);
                    senLs.Clear();
                    if (pro == null)
                        continue;

                    // A setter gets the special variable named by the table string, created if
                    // needed, and typed with the procedure's return type when one is declared. A
                    // getter is marked as requiring a return value. A nested procedure matching
                    // neither name is not attached to the property.
                    if (pro.VerbName == StringTable.GetString453())
                    {
                        pro.Kind = Procedure.ProcedureKinds.Setter;
                        var v = pro.GetSpecialVariable(StringTable.GetString454(), true);
                        if (pro.ReturnValueType != null)
                        {
                            v.SetPType(pro.ReturnValueType);
                        }

                        p.Setter = pro;
                    }
                    else if (pro.VerbName == StringTable.GetString455())
                    {
                        pro.Kind = Procedure.ProcedureKinds.Getter;
                        p.Getter = pro;
                        pro.SetReturnRequest(Procedure.ReturnRequestType.Required);
                    }
                }
                else
                {
                    //続行
                    if (senLs.Count == 0)
                        keep = left.Clone();

                    senLs.Add(left.CurrentToken());
                    left.TryAdvance();
                }
            }

            // The property is added to the construct whether the loop ended at 終わり or at the end
            // of input.
            construct.PropertyProcedures.Add(p);
            return p;
        }
    }
}
