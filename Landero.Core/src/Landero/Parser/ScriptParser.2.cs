/*
 * Parses the body of a construct declaration and the headers of the procedures declared in it.
 * ParseConstruct walks the shared ParseCursor until the end of input or the 終わり verb. It fills the
 * Construct with annotations, an implement type, fields, static variables, procedures, events and
 * inherited or implemented type phrases, while a PhraseStack holds the phrases of the current line
 * and is emptied at each line break. ParseProcedureHeader reads one procedure header:
 * ParseParameterList, with ParseParameter for single parameters, splits it into parameters and a
 * verb name, and the kind is then chosen from that name and the declaration token. Every method
 * advances the same cursor in place, using clones for lookahead and CopyStateFrom to rewind when a
 * guess fails.
 */
using App.Delegates;
using Resources;
using Converters;
using Rules;
using KeywordRules;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using System;
using System.Collections.Generic;
using System.Linq;

#nullable enable

namespace Landero.Parser
{
    // 構文解析器
    public sealed partial class ScriptParser
    {
        // 構築宣言
        private void ParseConstruct(ParseCursor cursor, ExecutionContext context, PhraseCollection header, ParseCursor parent)
        {

            // The header phrases supply the construct's name and range and are then cleared, so
            // the header collection is empty when parsing of the body begins.
            LanderoFile file = context.CurrentFile();
            String name = header.ToString();
            CodeRange range = header.GetRange();
            header.Clear();
            Construct construct = new Construct(file, name, range);
            // A duplicate name is reported against the construct's name phrase, but parsing does
            // not stop and the construct is still added to the file's constructs.
            if (file.Constructs.ContainsKey(construct.Name))
            {
                ReportParseError(StringTable.EU(), StringTable.Eu(), context, (IStatement)construct.NamePhrase);
            }
            file.Constructs.Add(construct);
            // This scope is registered for the parent cursor and is passed as the context to every
            // nested parse call in the loop below.
            ConstructScope2 constructDeclarationy2 = new ConstructScope2(construct, context);
            context.ScriptFile().SetContext(parent, constructDeclarationy2);

            // 構築ブロック
            PhraseStack phraseStack = new PhraseStack();

            // ブロック解析用ブロック
            ParseCursor blockStart = cursor.Clone();
            // blockStart marks the first token of the current line. Procedure parsing and error
            // phrases rewind or span back to it, and it is moved forward after each line break.
            blockStart.TryAdvance();

            // 一文の最初の前置修飾語
            cursor.TryAdvance();
            // Pending access modifier for the current statement. None means the statement may
            // still open with an annotation, an implement-type keyword or a field modifier. It is
            // reset after a field, an assigned member, a procedure or a reserved-verb sentence is
            // consumed.
            AccessModifiers modifierAction = AccessModifiers.None;
            while (!cursor.IsEnd())
            {
                // A line break ends the statement: pending phrases are dropped, one leading
                // whitespace token is skipped and blockStart moves to the new line. If the cursor
                // cannot advance, blockStart is left where it was.
                if (cursor.IsLineBreak())
                {
                    phraseStack.Clear();
                    if (cursor.TryAdvance())
                    {
                        if (cursor.IsPhraseType(PhraseTypes.空白字句))
                        {
                            cursor.TryAdvance();
                        }
                        blockStart.CopyStateFrom(cursor);
                    }
                    continue;
                }
                else if (cursor.IsPhraseType(PhraseTypes.空白字句))
                {
                    cursor.TryAdvance();
                    continue;
                }
                #region 構築終わり宣言
                // Reading the 終わり verb closes the construct body. Without it, the loop stops only
                // at the end of input.
                if (TryReadVerbPhrase(cursor, ReservedVerbs.終わり, out 動詞字句 endVerb))
                {
                    break;
                }
                #endregion
                else
                {
                    // Comment tokens and sentence-end tokens are skipped and leave both the
                    // pending phrases and the pending modifier untouched.
                    if (cursor.IsToken<コメント字句>())
                    {
                        cursor.TryAdvance();
                        continue;
                    }
                    else if (IsSentenceEnd(cursor))
                    {
                        cursor.TryAdvance();
                        continue;
                    }
                    else if (phraseStack.Count == 0 && modifierAction == AccessModifiers.None)
                    {
                        #region 修飾子
                        // Statement-leading items are tried only when no phrase is pending and no
                        // modifier has been read. The annotation case continues without advancing
                        // here, so progress depends on ParseAnnotation consuming the annotation.
                        if (cursor.IsPhraseType(PhraseTypes.米印字句))
                        {
                            アノテーション文 annotation = ParseAnnotation(cursor);
                            construct.AnnotationList.Add(annotation);
                            continue;
                        }
                        else if (IsKeywordPhrase(cursor, Keywords.抽象的))
                        {
                            // Each implement-type keyword overwrites ImplementType, so when
                            // several appear on the construct the last one wins.
                            construct.ImplementType = Construct.ImplementTypes.抽象的;
                            cursor.TryAdvance();
                            continue;
                        }
                        else if (IsKeywordPhrase(cursor, Keywords.実装なし))
                        {
                            construct.ImplementType = Construct.ImplementTypes.実装なし;
                            cursor.TryAdvance();
                            continue;
                        }
                        else if (IsKeywordPhrase(cursor, Keywords.単一種類))
                        {
                            construct.ImplementType = Construct.ImplementTypes.単一種類;
                            cursor.TryAdvance();
                            continue;
                        }
                        else if (IsKeywordPhrase(cursor, Keywords.構造体))
                        {
                            construct.ImplementType = Construct.ImplementTypes.構造体;
                            cursor.TryAdvance();
                            continue;
                        }
                        #endregion

                        // An optional arrow before the modifier narrows field access: a left arrow
                        // gives Writable and a right arrow gives Readable. With no arrow, or an
                        // arrow of another direction, access stays ReadAndWrite.
                        FieldAccessTypes accessType = FieldAccessTypes.ReadAndWrite;
                        if (cursor.IsPhraseType(PhraseTypes.矢印字句))
                        {
                            ArrowToken? token = cursor.CurrentToken() as ArrowToken;
                            if (token.GetDirection() == ArrowDirection.Left)
                            {
                                accessType = FieldAccessTypes.Writable;
                            }
                            else if (token.GetDirection() == ArrowDirection.Right)
                            {
                                accessType = FieldAccessTypes.Readable;
                            }
                            cursor.TryAdvance();
                        }

                        #region フィールドアクセス修飾子
                        // A field declaration needs an access modifier first. If no field is
                        // completed, modifierAction stays set, so later tokens of the line skip
                        // this branch and go through the general branches below.
                        if (TryParseAccessModifier(cursor, out modifierAction))
                        {
                            cursor.TryAdvance();
                            SkipTrivia(cursor);

                            // A block-kind token after the modifier hands the declaration to
                            // ParseFieldDeclaration. Otherwise a single identifier is read as the
                            // field name, stopping before the 手順宣言, 時の手順 and は助詞 keywords.
                            if (cursor.IsSecondaryKind(NodeKind.Block))
                            {
                                ParseFieldDeclaration(cursor, constructDeclarationy2);
                            }
                            else
                            if (!cursor.IsSecondaryKind(NodeKind.Marker)
                                && TryParseIdentName(cursor, out IdentName fieldNameTokens, ParamKind.BodyAlt, new Keywords[] { Keywords.手順宣言, Keywords.時の手順, Keywords.は助詞 }))
                            {
                                SkipTrivia(cursor);
                                // The name counts as a field only when an exclamation mark, a
                                // colon, or a declaration or statement end follows it. Any other
                                // token leaves the modifier pending with the cursor just after the
                                // name.
                                if (cursor.IsPhraseType(PhraseTypes.感嘆符字句) || cursor.IsPhraseType(PhraseTypes.コロン字句)
                                    || IsDeclarationEnd(cursor) || IsStatementEnd(cursor))
                                {
                                    フィールド変数定義? element = new フィールド変数定義(fieldNameTokens.Name, null, modifierAction, accessType, construct);
                                    // A trailing exclamation mark makes the field static. Static
                                    // fields are added to StaticVariables and all others to
                                    // FieldVariables.
                                    if (cursor.IsPhraseType(PhraseTypes.感嘆符字句))
                                    {
                                        cursor.TryAdvance();
                                        element.IsStatic = true;
                                    }
                                    else
                                    {
                                        element.IsStatic = false;
                                    }

                                    SkipTrivia(cursor);
                                    if (cursor.IsPhraseType(PhraseTypes.コロン字句))
                                    {
                                        cursor.TryAdvance();
                                        SkipTrivia(cursor);

                                        // 型指定 "＜型＞"
                                        IPTypeToken type;
                                        // If the type is not valid, an error phrase is created
                                        // back to blockStart and the loop continues with the
                                        // modifier still set, so the half-read field is never
                                        // added.
                                        if (!ParseTypeReference(cursor, constructDeclarationy2, true, out type))
                                        {
                                            CreateErrorPhrase(cursor, blockStart, StringTable.EV(), StringTable.Ev(), constructDeclarationy2);
                                            continue;
                                        }
                                        element.SetPType(type.LanderoType);

                                    }
                                    SkipTrivia(cursor);

                                    // 変数の初期値指定
                                    if (TryReadAssignToken(cursor, out Token equalToken))
                                    {
                                        SkipTrivia(cursor);
                                        // The initial value is parsed whatever the modifier is,
                                        // but its type is merged here only for private fields; the
                                        // value itself is kept by the body's DeclareFieldStatement.
                                        if (!IsStatementEnd(cursor) && ParseNounPhrase(cursor, out IPhrase result_fieldPhrase, constructDeclarationy2, false))
                                        {
                                            if (modifierAction == AccessModifiers.Private)
                                            {
                                                MergeVariableType(element, result_fieldPhrase);
                                            }
                                        }

                                        // An annotation is accepted after the initial value, or
                                        // directly after the name or type, and its text becomes
                                        // the field's annotation.
                                        if (cursor.IsPhraseType(PhraseTypes.米印字句))
                                        {
                                            element.Annotation = ParseAnnotation(cursor).Text;
                                        }
                                    }
                                    else if (cursor.IsPhraseType(PhraseTypes.米印字句))
                                    {
                                        element.Annotation = ParseAnnotation(cursor).Text;
                                    }
                                    else
                                    {
                                        // With neither an initial value nor an annotation, the
                                        // field is kept only at a statement end. Otherwise element
                                        // becomes null and the loop continues with the modifier
                                        // still pending.
                                        if (!IsStatementEnd(cursor.CurrentCursor()))
                                        {
                                            element = null;
                                        }
                                    }

                                    if (element == null)
                                    {
                                        continue;
                                    }

                                    if (element.IsStatic)
                                    {
                                        construct.StaticVariables.Add(element);
                                    }
                                    else
                                    {
                                        construct.FieldVariables.Add(element);
                                    }

                                    modifierAction = AccessModifiers.None;
                                    continue;
                                }
                            }
                        }
                        else if (TryParseAccessModifier(cursor, out modifierAction))
                        {
                            cursor.TryAdvance();
                        }
                        #endregion
                    }
                    else if (TryReadAssignToken(cursor, out Token endToken_enumName))
                    {
                        // An assignment reached while phrases are pending, or after a modifier,
                        // declares a member named by the combined stack text. The value's type is
                        // kept only when the value parses as a 実補語句 whose particle is a
                        // ParticleMarker; otherwise it stays null.
                        IPhrase endHeaderPhrase = phraseStack.GetCombined();

                        PType? valueType = null;
                        if (ParseNounPhrase(cursor, out IPhrase valueTypePhrase, constructDeclarationy2, false) && valueTypePhrase is 実補語句 実補語句 && 実補語句.Particle is ParticleMarker)
                        {
                            valueType = 実補語句.Expression.GetPType();
                        }

                        // Members declared by assignment default to Public, whereas
                        // whole-statement variable declarations below are added with None.
                        if (modifierAction == AccessModifiers.None)
                        {
                            modifierAction = AccessModifiers.Public;
                        }
                        フィールド変数定義 element = new フィールド変数定義(endHeaderPhrase.ActualText, valueType, modifierAction, FieldAccessTypes.ReadAndWrite, construct);
                        construct.FieldVariables.Add(element);
                        if (cursor.IsPhraseType(PhraseTypes.米印字句))
                        {
                            element.Annotation = ParseAnnotation(cursor).Text;
                        }
                        modifierAction = AccessModifiers.None;
                        continue;
                    }

                    if (cursor.IsSecondaryKind(NodeKind.Block))
                    {
                        ParseVariableDeclaration(cursor, out IPhrase headerPhrase, constructDeclarationy2, true);
                        // A block-kind token starts a variable declaration. When it fills the
                        // whole statement it becomes a read-write field with no modifier;
                        // otherwise its phrase is pushed and waits for the rest of the sentence.
                        if (IsStatementEnd(cursor.CurrentCursor()) && headerPhrase is 変数宣言句 varHeaderPhrase) // 変数宣言文の場合
                        {
                            フィールド変数定義 element = new フィールド変数定義(varHeaderPhrase.ActualText, varHeaderPhrase.Variable.ValueType, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, construct);
                            construct.FieldVariables.Add(element);
                        }
                        else
                        {
                            phraseStack.Push(headerPhrase);
                        }
                    }
                    else if (cursor.IsPhraseType(PhraseTypes.カンマ字句))
                    {
                        // Commas are pushed onto the stack like other phrases, so they are part of
                        // the phrases combined when the sentence is built.
                        phraseStack.Push(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                    else if (IsProcedureStart(cursor))
                    {
                        // A procedure-start token is treated as a header only if the token after
                        // it is a colon, an equality operator or a statement end. In that case the
                        // cursor rewinds to blockStart, so ParseProcedure reads the line from its
                        // beginning, including any modifier already consumed, and the pending
                        // phrases and modifier are discarded.
                        ParseCursor savedCursor = cursor.Clone();
                        if (!cursor.TryAdvance())
                        {
                            // With no token after the procedure-start token, the construct body
                            // ends here.
                            break;
                        }
                        if (cursor.CurrentCursor().IsPhraseType(PhraseTypes.コロン字句) || cursor.CurrentCursor().IsPhraseType(PhraseTypes.等価比較演算子字句) || IsStatementEnd(cursor.CurrentCursor()))
                        {
                            modifierAction = AccessModifiers.None;
                            cursor.CopyStateFrom(blockStart);
                            Landero.Model.Procedure? procedure = ParseProcedure(cursor, constructDeclarationy2, construct, blockStart);
                            phraseStack.Clear();
                            if (procedure != null)
                            {
                                construct.Procedures.Add(procedure);
                                continue;
                            }
                        }
                        // If the lookahead does not match or ParseProcedure returns null, the
                        // cursor goes back to the procedure-start token, which is then pushed as
                        // an ordinary phrase.
                        cursor.CopyStateFrom(savedCursor);
                        phraseStack.Push(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                    else if (MatchTextSequence(cursor, StringTable.EI()))
                    {
                        // Text matching StringTable.EI() starts a property procedure, which
                        // receives the pending phrases through ReversePhraseStack together with
                        // blockStart.
                        ParsePropertyProcedure(cursor, constructDeclarationy2, construct, ReversePhraseStack(phraseStack), blockStart);
                    }
                    else
                    {
                        // The scope is active only while a verb or expression is being parsed and
                        // is switched off again right after.
                        constructDeclarationy2.SetActive(true);

                        #region 動詞文
                        if (ParseVerbPhrase(cursor, constructDeclarationy2, out IPhrase result_verb, out 動詞語? predicateVerb))
                        {
                            phraseStack.Push(result_verb);
                        }
                        else if (ParseExpression(cursor, out result_verb, phraseStack, constructDeclarationy2, false, true, false))
                        {
                            // An expression followed by a procedure start, a block opening, a
                            // comma or the EI text is pushed unchanged. Otherwise
                            // ParseParticlePhrase gets the first chance to handle it, and
                            // PushResolvedPhrase is used when that returns false.
                            if (IsProcedureStart(cursor) || IsBlockOpen(cursor) || cursor.IsPhraseType(PhraseTypes.カンマ字句))
                            {
                                phraseStack.Push(result_verb);
                            }
                            else if (cursor.MatchText(StringTable.EI()))
                            {
                                phraseStack.Push(result_verb);
                            }
                            else if (!ParseParticlePhrase(cursor, phraseStack, result_verb, constructDeclarationy2))
                            {
                                PushResolvedPhrase(phraseStack, result_verb, constructDeclarationy2);
                            }
                        }
                        else
                        {
                            // A token that no rule accepts is pushed as-is and skipped, so the
                            // loop keeps moving forward.
                            phraseStack.Push(cursor.CurrentToken());
                            cursor.TryAdvance();
                        }
                        constructDeclarationy2.SetActive(false);

                        // 宣言終わりの判定
                        if (IsStatementEnd(cursor.CurrentCursor()))
                        {
                            Sentence? tokenClusterSentence;
                            // At a statement end the pending phrases become one Sentence: a lone
                            // phrase is used only if it already is a Sentence, and several phrases
                            // go through Sentence.Create. The stack itself is cleared only at the
                            // next line break.
                            if (phraseStack.Count == 1)
                            {
                                tokenClusterSentence = phraseStack.Peek() as Sentence;
                            }
                            else
                            {
                                tokenClusterSentence = Sentence.Create(ReversePhraseStack(phraseStack), constructDeclarationy2);
                            }
                            if (tokenClusterSentence != null)
                            {
                                // Only a sentence whose verb is reserved changes the construct.
                                // Any other sentence is dropped without an error and leaves
                                // modifierAction as it was.
                                if (tokenClusterSentence.PVerb is 予約動詞語 reservedPVerb)
                                {
                                    switch (reservedPVerb.VerbType)
                                    {
                                        // The WoParticle object of a 継承 sentence is assigned to
                                        // InheritTypePhrase, so a later 継承 sentence replaces an
                                        // earlier one.
                                        case ReservedVerbs.継承:
                                            {
                                                if (tokenClusterSentence.TryGetPhrase(CharacterTables.WoParticle, out var phrase_object))
                                                {
                                                    construct.InheritTypePhrase = phrase_object;
                                                }
                                                break;
                                            }
                                        case ReservedVerbs.実装:
                                            {
                                                // Unlike 継承, which assigns a single property, each
                                                // 実装 object phrase is passed to construct.AddPhrase.
                                                if (tokenClusterSentence.TryGetPhrase(CharacterTables.WoParticle, out var phrase_object))
                                                {
                                                    construct.AddPhrase(phrase_object);
                                                }
                                                break;
                                            }
                                        case ReservedVerbs.持つ:
                                            {
                                                // A 持つ sentence declares fields from its phrases,
                                                // all with read-write access.
                                                AddFieldsFromSentence(FieldAccessTypes.ReadAndWrite, tokenClusterSentence, constructDeclarationy2);
                                                break;
                                            }
                                        case ReservedVerbs.対応:
                                            {
                                                // 対応 and 発生 both look up the phrase stored under
                                                // StringTable.GetString23(). 対応 keeps that phrase,
                                                // while 発生 only checks that it exists and then
                                                // builds a ConstructEvent from the whole sentence.
                                                if (tokenClusterSentence.TryGetPhrase(StringTable.GetString23(), out var phrase_target))
                                                {
                                                    construct.CorrespondTypePhrase = phrase_target;
                                                }
                                                break;
                                            }
                                        case ReservedVerbs.発生:
                                            {
                                                if (tokenClusterSentence.TryGetPhrase(StringTable.GetString23(), out var phrase_target))
                                                {
                                                    construct.Events.Add(new ConstructEvent(tokenClusterSentence, construct));
                                                }
                                                break;
                                            }
                                        default:
                                            // Any other reserved verb records an error phrase
                                            // spanning back to blockStart, and parsing of the body
                                            // continues.
                                            CreateErrorPhrase(cursor, blockStart, StringTable.EW(), StringTable.Ev(), constructDeclarationy2);
                                            break;
                                    }

                                    modifierAction = AccessModifiers.None;
                                }
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        // （構築内）メソッド
        private ProcedureScope? ParseProcedureHeader(Construct construct, ExecutionContext context, ParseCursor cursor)
        {

            // phraseList records every token and phrase of the header in order and finally becomes
            // HeaderPhrases. After some errors it is replaced by a fresh collection that holds
            // only the error.
            Model.Phrase.PhraseCollection phraseList = new Model.Phrase.PhraseCollection();

            #region 共通部の解析
            // 修飾子
            AccessModifiers accessModifiers;
            // An explicit modifier followed directly by a statement end is not a header, so null
            // is returned. Without a modifier the procedure is Public.
            if (TryParseAccessModifier(cursor, out accessModifiers))
            {
                phraseList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                if (IsStatementEnd(cursor.CurrentCursor()))
                {
                    return null;
                }
            }
            else
            {
                accessModifiers = AccessModifiers.Public;
            }

            CollectLeadingTrivia(cursor, phraseList);

            // 仮引数リストと動詞の部分
            List<IUserParameter>? parameters =
                ParseParameterList(context, cursor, out Model.名前句? verbPhrase, out bool modifierFlag, phraseList);
            // Both results are required. ParseParameterList leaves verbPhrase null whenever it
            // cannot close the name, and in that case no scope is created.
            if (parameters == null || verbPhrase == null)
            {
                return null;
            }

            #endregion
            // After the parameters the cursor must sit on the procedure-start token, whose text is
            // compared against several StringTable entries below to choose the kind.
            if (!IsProcedureStart(cursor))
            {
                return null;
            }
            Token? token = cursor.CurrentToken();
            if (token != null)
            {
                phraseList.Add(token);
            }
            cursor.TryAdvance();

            Model.Procedure procedure;
            string text2 = verbPhrase.ActualText;
            // IsHasSuffix starts from whether the name was quoted. Some kinds in the general
            // branch override it before SetIsFixedSuffix is called.
            bool IsHasSuffix = verbPhrase.IsQuoted;
            ProcedureScope result;

            // 手順名から処理区分を推測
            #region 実装検査
            // "はじめ" 特殊 (its StringTable entry is lost: the plain word of ProcedureKinds.はじめ)
            if (text2 == Words.はじめ)
            {
                // In a GlobalConstruct, はじめ is an ordinary procedure with that name. In any other
                // construct it maps to the construct's fixed はじめ procedure.
                if (construct is GlobalConstruct)
                {
                    // グローバル
                    procedure = new Model.Procedure(construct, text2);
                }
                else
                {
                    // メソッド
                    procedure = construct.CreateFixedProcedure(Model.Procedure.ProcedureKinds.はじめ);
                }
            }
            else
            {
                // 構築名と同じ名前
                if (token.Text == StringTable.EX() && (text2 == StringTable.GetString9() || text2 == construct.Name) && parameters.Count == 0)
                {
                    procedure = construct.CreateFixedProcedure(Model.Procedure.ProcedureKinds.はじめ);
                    procedure.VerbName = text2;
                }
                else if (text2 == StringTable.GetString271()) // "終わり" 特殊
                {
                    procedure = construct.CreateFixedProcedure(Model.Procedure.ProcedureKinds.終わり);
                }
                else if (construct.Name != text2 || text2.Length == 0)
                {

                    procedure = new Model.Procedure(construct, text2);

                    string text = token.Text;
                    // Ex or EY declares a method that must return a 真偽値, and its suffix is always
                    // fixed.
                    if (text == StringTable.Ex() || text == StringTable.EY())
                    {
                        procedure.Kind = Model.Procedure.ProcedureKinds.Method;
                        procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Required);
                        IsHasSuffix = true;
                        procedure.SetReturnValueType(真偽値.DeclaredType, Model.TypingMode.Static);
                    }
                    else if (text == StringTable.Ey())
                    {
                        // Ey declares a method with a required return. If no parameter is
                        // attributive, a default receiver complement named GetString9 with
                        // particle の is appended. The suffix is fixed unless the name ends with
                        // GetString154.
                        procedure.Kind = Model.Procedure.ProcedureKinds.Method;
                        procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Required);
                        bool flag = false;
                        for (int i = 0; i < parameters.Count; i++)
                        {
                            if (parameters[i] is IAttributiveComplement)
                            {
                                flag = true;
                                break;
                            }
                        }
                        if (!flag)
                        {
                            parameters.Add(new UserDefaultReceiverComplement(StringTable.GetString9(), context.DefaultConstruct(), PParticle.の, new IPhrase[0]));
                        }
                        IsHasSuffix = !text2.EndsWith(StringTable.GetString154());
                    }
                    else if (text == StringTable.EZ() && parameters.Count == 0)
                    {
                        procedure.Kind = Model.Procedure.ProcedureKinds.Getter;
                        procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Required);
                    }
                    else if (text == StringTable.Ez() && parameters.Count == 0)
                    {
                        procedure.Kind = Model.Procedure.ProcedureKinds.Setter;
                        // A Setter takes its special ET variable as its only parameter. Because
                        // the list is empty at this point, that parameter gets position 0.
                        PArgVariable variable = procedure.GetSpecialVariable(StringTable.ET(), true)!;
                        UserSingleParameter firstParameter = new UserSingleParameter(variable, parameters.Count, Array.Empty<IPhrase>());
                        parameters.Add(firstParameter);
                    }
                    else if ((token as KeywordToken)?.Match(Keywords.時の手順) == true)
                    {
                        // EventHandle procedures get the 発生元, イベント and この時 special variables
                        // declared at once.
                        procedure.Kind = Model.Procedure.ProcedureKinds.EventHandle;
                        procedure.GetSpecialVariable(Words.発生元, true);
                        procedure.GetSpecialVariable(Words.イベント, true);
                        procedure.GetSpecialVariable(Words.この時, true);
                    }
                    else if (text == StringTable.eA())
                    {
                        // eA declares a method whose suffix is fixed when any parameter is
                        // attributive or when the parameters came from an argument block.
                        procedure.Kind = Model.Procedure.ProcedureKinds.Method;
                        bool isAttribute = false;
                        for (int j = 0; j < parameters.Count; j++)
                        {
                            if (parameters[j] is IAttributiveComplement)
                            {
                                isAttribute = true;
                                break;
                            }
                        }
                        if (isAttribute | modifierFlag)
                        {
                            IsHasSuffix = true;
                        }
                    }
                    else
                    {
                        procedure.Kind = Model.Procedure.ProcedureKinds.Method;
                    }
                    procedure.SetIsFixedSuffix(IsHasSuffix);
                    // In this branch an argument block in the header always makes a return value
                    // required, whatever kind was chosen above.
                    if (modifierFlag)
                    {
                        procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Required);
                    }
                }
                else
                {
                    // 指定なし
                    procedure = construct.CreateFixedProcedure(Model.Procedure.ProcedureKinds.既定);
                }
            }
            #endregion

            if (parameters != null)
            {
                procedure.SetComplements(parameters);
            }

            // The scope is created before the return type and constructor arguments are read,
            // because those arguments are parsed with the scope's locals declared.
            result = new ProcedureScope(procedure, context);

            // 戻り型の設定
            if (cursor.IsPhraseType(PhraseTypes.コロン字句))
            {
                phraseList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                CollectLeadingTrivia(cursor, phraseList);

                // 無型指定
                if (IsPhraseTypeBoundary(cursor, PhraseTypes.無字句))
                {
                    procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Void);
                    phraseList.Add(cursor.CurrentToken());
                    cursor.TryAdvance();
                }
                else
                {
                    procedure.SetReturnRequest(Model.Procedure.ReturnRequestType.Required);
                    if (ParseTypeReference(cursor, context, true, out IPTypeToken result_returnTypeToken))
                    {
                        phraseList.Add(result_returnTypeToken);
                        procedure.SetReturnValueType(result_returnTypeToken.LanderoType, Model.TypingMode.Static);
                        if (procedure.Kind == Model.Procedure.ProcedureKinds.Setter)
                        {
                            procedure.GetSpecialVariable(StringTable.ET(), true).SetPType(result_returnTypeToken.LanderoType);
                        }
                    }
                }
            }
            else if (cursor.CurrentCursor().IsPhraseType(PhraseTypes.等価比較演算子字句))
            {
                phraseList.Add(cursor.CurrentToken());
                cursor.TryAdvance();
                CollectLeadingTrivia(cursor, phraseList);
                // An equality operator followed by a group introduces the constructor argument
                // list. Its expressions are parsed between DeclareLocals and UndeclareLocals.
                if (cursor.IsSecondaryKind(NodeKind.Group))
                {
                    result.DeclareLocals();
                    phraseList.Add(cursor.CurrentToken());
                    cursor.TryAdvance();

                    // コンストラクタ構成引数
                    List<IPhrase> ConstructorParamList = new List<IPhrase>();
                    if (!cursor.IsTokenKind(NodeKind.Group))
                    {
                        // The list ends at a statement end, at an expression that fails to parse,
                        // or at the closing group token. A bad token after a comma becomes an
                        // error phrase reaching to the next comma.
                        while (!IsStatementEnd(cursor))
                        {
                            ParseCursor start_construct = cursor.Clone();
                            PhraseStack argbuf = new PhraseStack();
                            if (ParseExpression(cursor, out IPhrase tphrase, argbuf, context, true, false, true))
                            {
                                ConstructorParamList.Add(tphrase);
                                phraseList.Add(tphrase);
                                if (cursor.IsPhraseType(PhraseTypes.カンマ字句))
                                {
                                    phraseList.Add(cursor.CurrentToken());
                                    cursor.TryAdvance();
                                    if (!CollectPhrases(cursor, phraseList))
                                    {
                                        AddErrorPhraseUntilType(cursor, start_construct, phraseList, context, null!, null!, PhraseTypes.カンマ字句, true);
                                    }
                                }
                                else if (cursor.IsTokenKind(NodeKind.Group))
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    // Without a closing group token, phraseList is replaced by a collection
                    // holding only the error, and ConstructorParamList is left unset.
                    if (!cursor.IsTokenKind(NodeKind.Group))
                    {
                        phraseList = NewPhraseCollection();
                        AddErrorPhrase(cursor, cursor, phraseList, context, StringTable.ea(), StringTable.eB() + Model.ParseErrorPhrase.b);
                    }
                    else
                    {
                        procedure.ConstructorParamList = ConstructorParamList;
                        phraseList.Add(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                    result.UndeclareLocals();
                }
            }

            // A trailing particle phrase followed by a literal introduces a block phrase that
            // joins the header. If the block cannot be parsed, the header is replaced by an error
            // phrase in the same way.
            if (ParseParticlePhrase(cursor, phraseList) && cursor.IsSecondaryKind(NodeKind.Literal))
            {
                if (ParseBlockPhrase(cursor, out IPhrase progStart, context))
                {
                    phraseList.Add(progStart);
                }
                else
                {
                    phraseList = NewPhraseCollection();
                    AddErrorPhrase(cursor, cursor, phraseList, context, StringTable.eb(), StringTable.eB() + Model.ParseErrorPhrase.b);
                }
            }

            ((IDeclarationCode)procedure).Modifier = accessModifiers;
            // HeaderPhrases is taken from phraseList, which may hold only an error after a failed
            // constructor list or block.
            procedure.HeaderPhrases = phraseList.ToArray();
            return result;
        }

        // メソッド手順ヘッダー引数群および メソッド名
        private List<IUserParameter>? ParseParameterList(ExecutionContext context, ParseCursor cursor, out Model.名前句? verbPhrase, out bool hasArgumentBlock, PhraseCollection headerPhrases)
        {
            verbPhrase = null;
            List<IUserParameter> parameters = new List<IUserParameter>();

            Model.Phrase.PhraseCollection phraseList_temp = new Model.Phrase.PhraseCollection();
            // verbRange is the range of the header's first token and serves as the name's range in
            // the argument-block path. The trailing-name path replaces it.
            CodeRange verbRange = cursor.CurrentToken().Range;
            hasArgumentBlock = false;
            ParseCursor start = cursor.Clone();
            // The scan runs on a clone. It looks for a declaration token that closes a
            // parameterless name, or for a group token that starts an argument block, while the
            // real cursor stays at the header start.
            ParseCursor verb_start = cursor.Clone();
            while (!verb_start.IsEnd())
            {
                if (IsProcedureDeclaration(verb_start))
                {
                    ParseCursor start_Param = verb_start.Clone();
                    if (!verb_start.TryAdvance())
                    {
                        break;
                    }
                    // When the declaration token is followed, not by a comma, by a colon, a block
                    // opening or a statement end, all scanned text is the name and there are no
                    // parameters. The cursor is left on the declaration token.
                    if (!IsTokenOfType<カンマ字句>(verb_start) && (verb_start.IsPhraseType(PhraseTypes.コロン字句) || IsBlockOpen(verb_start) || IsStatementEnd(verb_start.CurrentCursor())))
                    {
                        verbPhrase = new Model.名前句(phraseList_temp.ToString(), phraseList_temp.GetRange());
                        headerPhrases.Add(verbPhrase);
                        cursor.CopyStateFrom(start_Param);
                        return parameters;
                    }
                    else
                    {
                        // Otherwise the scan goes back to the declaration token and runs the
                        // checks below on it as on any other token.
                        verb_start.CopyStateFrom(start_Param);
                    }
                }

                // A group token means the text scanned so far is a name followed by an argument
                // block, and the real cursor jumps to it.
                if (verb_start.IsSecondaryKind(NodeKind.Group))
                {
                    hasArgumentBlock = true;
                    cursor.CopyStateFrom(verb_start);
                    break;
                }

                // A comma, a token- or block-kind token, or である ends the scan without an argument
                // block. A 主要助詞字句 is kept in the scanned text and then also ends the scan.
                if (verb_start.IsPhraseType(PhraseTypes.カンマ字句) || verb_start.IsSecondaryKind(NodeKind.Token) || verb_start.IsSecondaryKind(NodeKind.Block) || verb_start.IsKeyword(Keywords.である))
                {
                    hasArgumentBlock = false;
                    break;
                }

                phraseList_temp.Add(verb_start.CurrentToken());
                if (verb_start.CurrentToken() is 主要助詞字句)
                {
                    hasArgumentBlock = false;
                    break;
                }
                verb_start.TryAdvance();
            }

            if (hasArgumentBlock) // 目的語引数ブロックの途中で動詞を見つけた場合
            {
                // An argument block with nothing before it is rejected: the cursor goes back to
                // the header start and null is returned.
                if (phraseList_temp.Count == 0)
                {
                    cursor.CopyStateFrom(start);
                    return null;
                }
                verbPhrase = new Model.名前句(phraseList_temp.ToString(), verbRange);
                headerPhrases.Add(verbPhrase);
                if (cursor.IsSecondaryKind(NodeKind.Group))
                {
                    headerPhrases.Add(cursor.CurrentToken());
                    cursor.TryAdvance();

                    // Arguments are read until the closing group token, each one receiving the
                    // current count as its position. After a failed argument, an error phrase
                    // reaches to the next comma, and whitespace or a line break then stops the
                    // loop.
                    while (!cursor.IsEnd() && !cursor.IsTokenKind(NodeKind.Group))
                    {
                        ParseCursor start2 = cursor.Clone();
                        if (!TryParseArguments(context, cursor, parameters.Count, out IUserParameter? result_paramAction指定))
                        {
                            AddErrorPhraseUntilType(cursor, start2, headerPhrases, context, StringTable.eC(), StringTable.ec(), PhraseTypes.カンマ字句, true);
                            if (cursor.IsWhiteSpace() || cursor.IsLineBreak())
                            {
                                break;
                            }
                        }
                        else
                        {
                            parameters.Add(result_paramAction指定);
                            headerPhrases.Add(result_paramAction指定);
                        }

                        if (cursor.IsPhraseType(PhraseTypes.カンマ字句))
                        {
                            headerPhrases.Add(cursor.CurrentToken());
                            cursor.TryAdvance();
                            if (!CollectPhrases(cursor, headerPhrases))
                            {
                                AddErrorPhraseUntilType(cursor, start2, headerPhrases, context, null!, null!, PhraseTypes.カンマ字句, true);
                            }
                        }
                    }

                    // If the group is never closed, an error phrase is created and null is
                    // returned.
                    if (!cursor.IsTokenKind(NodeKind.Group))
                    {
                        headerPhrases = NewPhraseCollection();
                        AddErrorPhrase(cursor, start, headerPhrases, context, StringTable.eD(), StringTable.eB() + Model.ParseErrorPhrase.b);
                        return null;
                    }
                    else
                    {
                        headerPhrases.Add(cursor.CurrentToken());
                        cursor.TryAdvance();
                    }
                }
            }
            else
            {
                // ブロック引数はない
                if (!IsProcedureStart(cursor))
                {
                    while (!cursor.IsEnd())
                    {
                        CollectPhrases(cursor, headerPhrases);

                        ParseCursor start2 = cursor.Clone();
                        // Each parameter tries ParseParameter, given the current count as its
                        // position, and then TryParseArgument. A failure at a procedure-start
                        // token restores the cursor and ends the list; any other failure records
                        // an error up to the next comma and also ends it.
                        if (ParseParameter(context, cursor, parameters.Count, out IUserParameter? paramAction指定))
                        {
                            parameters.Add(paramAction指定);
                            headerPhrases.Add(paramAction指定);
                        }
                        else if (TryParseArgument(context, cursor, out paramAction指定))
                        {
                            parameters.Add(paramAction指定);
                            headerPhrases.Add(paramAction指定);
                        }
                        else
                        {
                            if (IsProcedureStart(cursor))
                            {
                                cursor.CopyStateFrom(start2);
                                break;
                            }

                            AddErrorPhraseUntilType(cursor, start2, headerPhrases, context, StringTable.ed(), StringTable.eE(), PhraseTypes.カンマ字句, true);
                            break;
                        }

                        // A 連体詞 token or a comma between parameters is copied into the header and
                        // skipped.
                        if (cursor.IsToken<連体詞の字句>())
                        {
                            headerPhrases.Add(cursor.CurrentToken());
                            cursor.TryAdvance();
                        }
                        else if (cursor.IsPhraseType(PhraseTypes.カンマ字句))
                        {
                            headerPhrases.Add(cursor.CurrentToken());
                            cursor.TryAdvance();
                        }
                    }
                }

                if (!cursor.IsEnd())
                {
                    // The name after the parameters is built from identifier phrases, starting at
                    // the current token's range, until a procedure-start token followed by a colon
                    // or statement end. The cursor is left on that token.
                    verbRange = cursor.CurrentToken().Range;
                    phraseList_temp.Clear();
                    while (!cursor.IsEnd())
                    {
                        if (IsProcedureStart(cursor))
                        {
                            // For a 時の手順 header, everything read so far moves into the name: the
                            // header phrases are prepended to it, and both the header and the
                            // parameter list are emptied.
                            if (cursor.IsKeyword(Keywords.時の手順))
                            {
                                phraseList_temp.InsertRange(0, headerPhrases);
                                headerPhrases.Clear();
                                parameters.Clear();
                            }

                            ParseCursor start_Param = cursor.Clone();
                            if (!cursor.TryAdvance())
                            {
                                break;
                            }
                            if (cursor.IsPhraseType(PhraseTypes.コロン字句) || IsStatementEnd(cursor.CurrentCursor()))
                            {
                                verbPhrase = new Model.名前句(phraseList_temp.ToString(), verbRange);
                                headerPhrases.Add(verbPhrase);
                                cursor.CopyStateFrom(start_Param);
                                break;
                            }

                            cursor.CopyStateFrom(start_Param);
                        }

                        // Identifiers stop before 手順宣言, 時の手順 and である. If none can be read, the
                        // loop ends with verbPhrase still null.
                        if (!TryParseIdentName(cursor, out IdentName? tokenCluster, ParamKind.TailAlt, new Keywords[] { Keywords.手順宣言, Keywords.時の手順, Keywords.である }))
                        {
                            // 見つからなかったら抜ける
                            break;
                        }

                        phraseList_temp.Add(new Model.名前句(tokenCluster));
                    }
                }
            }

            // In the trailing-name path the list can be empty or filled while verbPhrase is null,
            // so the caller checks both.
            return parameters;
        }

        // 引数
        private bool ParseParameter(ExecutionContext context, ParseCursor cursor, int paramActionList_Count, out IUserParameter? param)
        {
            param = null;
            // The expected shape is a name token, a token- or block-kind token, the variable name,
            // another such token, and an optional particle name. Any other shape returns false.
            if (!cursor.IsToken<NameToken>())
            {
                return false;
            }

            var argtokList = new Model.Phrase.PhraseCollection();
            argtokList.Add(cursor.CurrentToken());
            cursor.TryAdvance();
            if (cursor.IsSecondaryKind(NodeKind.Token) || cursor.IsSecondaryKind(NodeKind.Block))
            {
                Token next = cursor.CurrentToken();
                argtokList.Add(next);
                cursor.TryAdvance();

                CollectLeadingTrivia(cursor, argtokList);

                if (!TryParseIdentName(cursor, out IdentName name_fieldType, ParamKind.BodyAlt, null))
                {
                    ReportParseError(StringTable.ee(), StringTable.ec(), context, (IStatement)cursor.CurrentToken());
                    return false;
                }
                // The variable name becomes an argument variable with no type and is recorded in
                // the header as a 変数字句.
                var local = new PArgVariable(name_fieldType.Name, null, null);
                argtokList.Add(new 変数字句(local, name_fieldType.Range));

                if (!cursor.IsTokenKind(NodeKind.Token) && !cursor.IsTokenKind(NodeKind.Block))
                {
                    ReportParseError(StringTable.eF(), StringTable.ef(), context, (IStatement)cursor.CurrentToken());
                    return false;
                }

                // 引数名
                var next_arg = cursor.CurrentToken();
                argtokList.Add(next_arg);
                cursor.TryAdvance();
                // A further identifier acts as the parameter's particle. It is accepted only when
                // a comma or a token- or block-kind token follows it and the statement does not
                // end there.
                if (TryParseIdentName(cursor, out name_fieldType, ParamKind.Body, new Keywords[] { Keywords.手順宣言, Keywords.時の手順 }))
                {
                    if (!cursor.IsPhraseType(PhraseTypes.カンマ字句) && !cursor.IsSecondaryKind(NodeKind.Block) && !cursor.IsSecondaryKind(NodeKind.Token))
                    {
                        return false;
                    }

                    if (IsStatementEnd(cursor.CurrentCursor()))
                    {
                        return false;
                    }

                    // 複合助詞
                    var part = new 助詞字句(name_fieldType.Text, name_fieldType.Range);
                    argtokList.Add(part);

                    IPParticle particle = PParticle.Create(name_fieldType.Name);
                    // A particle whose text equals StringTable.GetString144() makes a default
                    // complement. Any other particle gives an extended particle parameter built
                    // with PParticle.Create.
                    if (part.Text == StringTable.GetString144())
                    {
                        param = new UserDefaultComplement(local, argtokList.ToArray());
                    }
                    else
                    {
                        ProcedureExtendParticleParameter result = new ProcedureExtendParticleParameter(local, particle, argtokList.ToArray());
                        param = result;
                    }
                }
                else
                {
                    // With no particle name the parameter is positional, its index being the
                    // number of parameters already parsed. For example, after two earlier
                    // parameters it gets index 2.
                    ProcedureExtendSingleParameter result = new ProcedureExtendSingleParameter(local, paramActionList_Count, argtokList.ToArray());
                    param = result;
                }
                return true;
            }

            return false;
        }
    }
}
