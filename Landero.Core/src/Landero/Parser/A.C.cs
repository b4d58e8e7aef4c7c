/*
 * Holds the helper half of the script parser: lookahead tests on a ParseCursor, identifier
 * scanning, error collection and reporting, file entry points, type and variable lookup, and small
 * caches and records. Most lookahead tests clone the cursor to look past the current token, then
 * copy the clone back into the caller's cursor only when the match succeeds. Errors flow from
 * CollectErrorStatement, CollectErrorUntilBoundary and CreateParseErrorPhrase into
 * RaiseScriptError, which calls the handlers registered through the ScriptError event. When the
 * pendingTypeFixes list exists, type names that resolve to nothing are recorded in it together
 * with their token and context.
 */
using System;
using brirevo;
using App.Delegates;
using Rules;
using Resources;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.Debugger;
using CodeRange = Landero.Model.CodeRange;

namespace Landero.Parser
{
    /// <summary>
    /// script解析クラス
    /// </summary>
    public sealed partial class ScriptParser
    {
        #region スクリプトエラーイベント

        /// <summary>
        /// Handlers are combined into errorHandler without a lock. Each pass builds a new delegate
        /// from the value it read, and Interlocked.CompareExchange stores it only if errorHandler
        /// still holds that value. If another thread swapped the field in between, the loop reads
        /// again and retries.
        /// </summary>
        public event ScriptErrorHandler ScriptError
        {
            add
            {
                ScriptErrorHandler next, old;
                do
                {
                    old = errorHandler;
                    next = (ScriptErrorHandler)System.Delegate.Combine(old, value);
                } while ((object)System.Threading.Interlocked.CompareExchange(ref errorHandler, next, old) != (object)old);
            }
            remove
            {
                // Same retry loop as add. Removing a handler that was never added makes
                // Delegate.Remove return the list unchanged, so the exchange just stores the same
                // value back.
                ScriptErrorHandler next, old;
                do
                {
                    old = errorHandler;
                    next = (ScriptErrorHandler)System.Delegate.Remove(old, value);
                } while ((object)System.Threading.Interlocked.CompareExchange(ref errorHandler, next, old) != (object)old);
            }
        }

        #endregion

        #region 識別名の解析

        /// <summary>
        /// 識別名を解析する
        /// </summary>
        /// <param name="status">対象となるTokenizer</param>
        /// <param name="result">解析された識別名</param>
        /// <param name="keywords">識別名の解析を打ち切るキーワード</param>
        private bool TryParseIdentName(ParseCursor status, out IdentName result, ParamKind kind, params Keywords[] keywords)
        {
            // Being at a word boundary normally means no name starts here, but a bracket marker is
            // let through so that a bracketed name can begin at a boundary.
            if (status.IsEnd() || (IsWordBoundary(status, kind) && !status.IsSecondaryKind(NodeKind.Marker)))
            {
                result = null;
                return false;
            }
            PhraseCollection collection = new PhraseCollection();
            // 括弧付識別名の場合
            if (status.IsSecondaryKind(NodeKind.Marker))
            {
                // Bracketed form: the left marker, every inner token and the right marker all go
                // into collection, which supplies the name's full text and range. identName gets
                // only the inner token texts. For [left] A B [right], the name is "AB" and the
                // text includes both markers.
                括弧字句 leftBracket = status.CurrentToken() as 括弧字句;
                collection.Add(leftBracket);
                status.TryMatchNextChoice(false);
                if (status.IsEnd())
                {
                    result = null;
                    return false;
                }
                System.Text.StringBuilder identName = new System.Text.StringBuilder();

                do
                {
                    // The inner scan stops at the first marker of either kind, which becomes the
                    // closing bracket.
                    if (status.IsSecondaryKind(NodeKind.Marker) || status.IsTokenKind(NodeKind.Marker))
                    {
                        break;
                    }
                    collection.Add(status.CurrentToken());
                    identName.Append(status.CurrentToken().Text);
                    status.TryMatchNextChoice(false);
                } while (!status.IsEnd());
                // When the loop ended because input ran out and no marker is current, the name is
                // unterminated. On this false return, and on the one at 70, status stays where
                // scanning stopped and is not rewound.
                if (status.IsTokenKind(NodeKind.Marker) == false)
                {
                    if (!status.IsSecondaryKind(NodeKind.Marker))
                    {
                        result = null;
                        return false;
                    }
                }
                Token rightBracket = status.CurrentToken();
                collection.Add(rightBracket);
                // The closing marker is consumed, so status ends just past the bracketed name.
                status.TryAdvance();
                if (collection.Count > 0)
                {
                    result = new QuotedIdentName(identName.ToString(), collection.ToString(), collection.GetRange());
                    return true;
                }
            }
            else
            {
                // メソッド呼び出し等のサーチパターン。

                bool keywordExist = false;
                // Unbracketed form: tokens are gathered until a stop condition holds. The keyword
                // and word-boundary checks apply only once at least one token is in collection, so
                // the first token is never cut off by them.
                while (!status.IsEnd())
                {
                    // A keyword token stops the name only when it is one of the given keywords. A
                    // keyword that is not listed skips the else-if stop checks below and is
                    // absorbed into the name.
                    if (collection.Count > 0 && status.IsToken<IKeywordToken>())
                    {
                        IKeywordToken keywordToken = status.CurrentToken() as IKeywordToken;
                        for (int i = 0; i < keywords.Length; i++)
                        {
                            if (keywords[i] == keywordToken.Keyword)
                            {
                                keywordExist = true;
                                break;
                            }
                        }
                        if (keywordExist)
                        {
                            break;
                        }
                    }
                    // 式結合するかどうかのチェック.
                    else if (
                        ScriptParser.IsStatementEnd(status) ||
                        (collection.Count > 0 &&
                        IsWordBoundary(status, kind)) ||
                        (collection.Count == 0 && status.IsToken<数値字句>()) ||
                        status.IsToken<一文字記号字句>() ||
                        this.IsBlockEndVerb(status) ||
                        (kind == ParamKind.HeadAlt && status.IsPhraseType(PhraseTypes.連体詞の字句))
                        )
                    {
                        break;
                    }
                    collection.Add(status.CurrentToken());
                    // Except in BodyAlt, a 主要助詞字句 is kept in the name but usually ends it. The
                    // scan goes on only when a 数値字句 directly follows. For tokens X, particle, 1,
                    // the name is all three tokens; for X, particle, Y, it is X and the particle,
                    // and status is left on Y.
                    if (kind != ParamKind.BodyAlt && (status.CurrentToken() as 主要助詞字句) != null)
                    {
                        status.TryAdvance();
                        if (status.CurrentToken() as 数値字句 == null)
                        {
                            break;
                        }
                    }
                    else
                    {
                        status.TryAdvance();
                    }
                }
                // The name is null and false comes back when the very first token already hit a
                // stop condition.
                if (collection.Count > 0)
                {
                    result = new IdentName(collection.ToString(), collection.GetRange());
                    return true;
                }
            }
            result = null;
            return false;
        }

        #endregion

        #region Nextチェック

        /// <summary>
        /// 次トークンをチェックする
        /// </summary>
        private static bool IsOperandStart(ParseCursor status)
        {
            // Reports whether the current token can begin an operand: a group, token or chain
            // node, one of the two condition words, a comparison operator, a conjunction, or an
            // adnominal or comparison start.
            if (status.IsEnd())
            {
                return false;
            }
            return status.IsTokenKind(NodeKind.Group) || status.IsTokenKind(NodeKind.Token) || status.IsTokenKind(NodeKind.Chain) || status.CurrentToken().Text == CharacterTables.UntilWord || status.CurrentToken().Text == CharacterTables.AsLongAsWord || status.IsToken<ICompareOperator>()
                || status.IsToken<接続詞字句>() || ScriptParser.IsAdnominalStart(status) || ScriptParser.IsComparisonStart(status);
        }
        /// <summary>
        /// 連体詞に続く語の並びかどうかを判定する.
        /// </summary>
        private static bool IsAdnominalStart(ParseCursor status)
        {
            if (status.IsToken<連体詞の字句>())
            {
                // The lookahead runs on a clone, so status does not move. A 連体詞の字句 counts only
                // when DuringWord comes right after it.
                ParseCursor next = status.Clone();
                next.TryAdvance();
                if (next.MatchText(CharacterTables.DuringWord))
                {
                    return true;
                }
            }
            return false;
        }
        private static bool IsComparisonStart(ParseCursor status)
        {
            if (status.MatchText(CharacterTables.UntilWord) || status.MatchText(CharacterTables.UntilBecomesWord) || status.MatchText(CharacterTables.AsLongAsWord))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 行継続のチェック

        /// <summary>
        /// 行継続かどうかをチェックする.
        /// </summary>
        private bool IsMemberAssignment(ParseCursor status)
        {
            // All probing is done on reset. A text boundary on GetString145 rules out member
            // assignment before any token is consumed.
            ParseCursor reset = status.Clone();
            if (this.IsTextBoundary(reset, StringTable.GetString145()))
            {
                return false;
            }
            // The two TryConsumeIToken calls move reset onto the found token, while the
            // IsTextBoundary tests leave reset where it is. In both cases status takes reset's
            // position from here on, even when false is returned because とする or にする follows.
            if (this.TryConsumeIToken<メンバ名字句>(reset) || this.TryConsumeIToken<設定項目名字句>(reset) || this.IsTextBoundary(reset, StringTable.Fv()) || this.IsTextBoundary(reset, StringTable.FW()))
            {
                status.CopyStateFrom(reset);
                // When nothing follows the matched token, the line is taken as continuing. When
                // the next token is とする or にする, it is not.
                if (!reset.TryAdvance())
                {
                    return true;
                }
                if (!reset.IsKeyword(Keywords.とする))
                {
                    if (!reset.IsKeyword(Keywords.にする))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region トークンの特定チェック

        /// <summary>
        /// 次トークンが指定のキーワードかどうかをチェックする
        /// </summary>
        private static bool IsKeywordPhrase(ParseCursor status, Keywords keyword)
        {
            // Shared pattern with the next two methods: the current token must match, and then
            // either no token follows or the following token is a statement end. status itself
            // never moves.
            bool result = status.IsKeyword(keyword);
            if (!result)
            {
                return false;
            }
            ParseCursor next = status.Clone();
            if (!next.TryAdvance())
            {
                return result;
            }
            result = ScriptParser.IsStatementEnd(next.CurrentCursor());
            return result;
        }
        /// <summary>
        /// 次トークンが指定のフレーズの種類かどうかをチェックする
        /// </summary>
        private static bool MatchesPhraseType(ParseCursor status, PhraseTypes phraseType)
        {
            bool result = status.IsPhraseType(phraseType);
            if (!result)
            {
                return false;
            }
            ParseCursor next = status.Clone();
            if (!next.TryAdvance())
            {
                return result;
            }
            result = ScriptParser.IsStatementEnd(next.CurrentCursor());
            return result;
        }
        /// <summary>
        /// 次トークンが指定の型かどうかをチェックする
        /// </summary>
        private static bool IsTokenOfType<T>(ParseCursor status) where T : Token
        {
            bool result = status.CurrentToken() is T;
            if (!result)
            {
                return false;
            }
            ParseCursor next = status.Clone();
            if (!next.TryAdvance())
            {
                return result;
            }
            result = ScriptParser.IsStatementEnd(next.CurrentCursor());
            return result;
        }
        /// <summary>
        /// 指定範囲内に指定の型のトークンがあるかどうかをチェックする
        /// </summary>
        private bool TryConsumeToken<T>(ParseCursor status) where T : Token
        {
            // MatchAhead yields a cursor on a T token found ahead, or null. status moves onto that
            // token only when the token is last or a statement end follows it. Unlike
            // TryConsumeIToken, a delimiter or condition clause after the token is not enough.
            ParseCursor find = status.MatchAhead<T>();
            if (find == null)
            {
                return false;
            }
            // When the found token is the last one, status moves to it and true is returned,
            // as in TryConsumeIToken.
            ParseCursor reset = find.Clone();
            if (!reset.TryAdvance())
            {
                status.CopyStateFrom(find);
                return true;
            }
            bool result = ScriptParser.IsStatementEnd(reset.CurrentCursor());
            if (result)
            {
                status.CopyStateFrom(find);
            }
            return result;
        }
        /// <summary>
        /// 次トークンが指定のフレーズの種類かどうかをチェックする
        /// </summary>
        private bool IsPhraseTypeBoundary(ParseCursor status, PhraseTypes phraseType)
        {
            // Boundary tests like this one and the next two accept a following delimiter,
            // statement end or condition clause, and also succeed when the matched token is last.
            // They probe a clone, so status does not move.
            if (!status.IsPhraseType(phraseType))
            {
                return false;
            }
            ParseCursor reset = status.Clone();
            if (!reset.TryAdvance())
            {
                return true;
            }
            return IsDelimiter(reset) || ScriptParser.IsStatementEnd(reset) || IsConditionClause(reset);
        }
        /// <summary>
        /// 次トークンが指定のキーワードかどうかをチェックする
        /// </summary>
        private bool IsKeywordBoundary(ParseCursor status, Keywords keyword)
        {
            if (!status.IsKeyword(keyword))
            {
                return false;
            }
            ParseCursor reset = status.Clone();
            if (!reset.TryAdvance())
            {
                return true;
            }
            return IsDelimiter(reset) || ScriptParser.IsStatementEnd(reset) || IsConditionClause(reset);
        }
        /// <summary>
        /// 次トークンが指定の型かどうかをチェックする
        /// </summary>
        private bool IsITokenBoundary<T>(ParseCursor status) where T : IToken
        {
            if (!status.IsToken<T>())
            {
                return false;
            }
            ParseCursor reset = status.Clone();
            if (!reset.TryAdvance())
            {
                return true;
            }
            // A counter word after the token ends it only where the word ends after it too (not 番 of 「Cの行番号」 after a variable 行).
            return IsDelimiter(reset) && !(IsCounterWord(reset) && !EndsWordAfter(reset)) || ScriptParser.IsStatementEnd(reset) || IsConditionClause(reset);
        }
        /// <summary>
        /// 次トークンが指定のテキストかどうかをチェックする
        /// </summary>
        private bool MatchTextSequence(ParseCursor status, string text)
        {
            if (status.IsEnd())
            {
                return false;
            }
            // The text may span several tokens. Each token's text is compared at offset i of text,
            // and i moves forward by that token's length. For text "ABC" and tokens "AB", "C", i
            // goes 0, 2, 3 and the loop ends. reset starts as status itself and is cloned before
            // the first advance, so status never moves.
            ParseCursor reset = status;
            bool result = false;
            for (int i = 0; i < text.Length; )
            {
                string tokenText = reset.CurrentToken().Text;
                // string.Compare with a length compares at most that many characters from each
                // side. A token that runs past the end of text therefore compares a shorter piece
                // and fails to match.
                result = string.Compare(text, i, tokenText, 0, tokenText.Length) == 0;
                if (!result)
                {
                    break;
                }
                i += tokenText.Length;
                if (reset == status)
                {
                    reset = status.Clone();
                }
                if (!reset.TryAdvance())
                {
                    break;
                }
            }
            // A full match is not enough on its own: a token must follow the sequence and be a
            // statement end. A sequence that ends the input gives false.
            if (!result || reset.IsEnd())
            {
                return false;
            }
            result = ScriptParser.IsStatementEnd(reset.CurrentCursor());
            return result;
        }
        /// <summary>
        /// 次トークンが指定のテキストかどうかをチェックする
        /// </summary>
        private bool IsTextBoundary(ParseCursor status, string text)
        {
            if (status.IsEnd())
            {
                return false;
            }
            // Only a single token whose whole text equals text matches. Unlike the other boundary
            // tests, a condition clause after it does not count as a boundary.
            if (status.CurrentToken().Text != text)
            {
                return false;
            }
            ParseCursor reset = status.Clone();
            if (!reset.TryAdvance())
            {
                return true;
            }
            return IsDelimiter(reset) || ScriptParser.IsStatementEnd(reset);
        }
        /// <summary>
        /// 指定範囲内に指定の型のトークンがあるかどうかをチェックする
        /// </summary>
        private bool TryConsumeIToken<T>(ParseCursor status) where T : IToken
        {
            ParseCursor find = status.MatchAhead<T>();
            if (find == null)
            {
                return false;
            }
            // Same as TryConsumeToken, except that a delimiter or condition clause after the found
            // token also counts, so status moves onto the token in those cases too.
            ParseCursor reset = find.Clone();
            if (!reset.TryAdvance())
            {
                status.CopyStateFrom(find);
                return true;
            }
            bool result = IsDelimiter(reset) || ScriptParser.IsStatementEnd(reset) || IsConditionClause(reset);
            if (result)
            {
                status.CopyStateFrom(find);
            }
            return result;
        }
        /// <summary>
        /// 次トークンが指定のキーワードかどうかをチェックする
        /// </summary>
        private bool TryConsumeKeywordToken(ParseCursor status, Keywords keyword)
        {
            // ConsumeKeyword makes reset's current token the keyword (a part of a longer token too);
            // copying reset back leaves status on the keyword rather than past it.
            ParseCursor reset = status.Clone();
            if (!reset.ConsumeKeyword(keyword))
            {
                return false;
            }
            ParseCursor reset2 = reset.Clone();
            if (!reset2.TryAdvance())
            {
                status.CopyStateFrom(reset);
                return true;
            }
            // status moves to the keyword only where a boundary follows the keyword, as in
            // TryConsumeIToken.
            bool result = IsDelimiter(reset2) || ScriptParser.IsStatementEnd(reset2) || IsConditionClause(reset2);
            if (result)
            {
                status.CopyStateFrom(reset);
            }
            return result;
        }


        #endregion

        #region パースエラー取得

        private IStatement CollectErrorStatement(ParseCursor status, string title, string message, IVariableStore context)
        {
            bool flag = false;
            PhraseCollection collection = new PhraseCollection();
            // Consumes tokens up to a line break or sentence boundary, advancing status past them.
            // flag records whether any collected token is already a parse error.
            while (!status.IsEnd())
            {
                if (status.IsLineBreak() || this.IsSentenceBoundary(status))
                {
                    break;
                }
                if (status.CurrentToken().PhraseType == PhraseTypes.ParseError)
                {
                    flag = true;
                }
                collection.Add(status.CurrentToken());
                status.TryAdvance();
            }
            ParseErrorPhrase result = new ParseErrorPhrase(title, message, collection.ToArray());
            // The error is raised only when no nested parse error was collected, so the same spot
            // is not reported twice. It is also skipped while context.IsActive() holds.
            if (!flag && !context.IsActive())
            {
                RaiseScriptError(title, message, result.Range, context);
            }
            return result;
        }

        /// <summary>
        /// 解析を停止し、パースエラーフレーズを作る。
        /// </summary>
        private ParseErrorPhrase CollectErrorUntilBoundary(ParseCursor status, ParseCursor reset, IVariableStore context, string title, string message)
        {
            // status is first put back to reset, so the error phrase covers everything from reset
            // onward, up to a line break or sentence end. Note that it stops at IsSentenceEnd, not
            // IsSentenceBoundary as above.
            status.CopyStateFrom(reset);
            PhraseCollection collection = new PhraseCollection();
            while (!status.IsEnd())
            {
                if (status.IsLineBreak() || this.IsSentenceEnd(status))
                {
                    break;
                }
                collection.Add(status.CurrentToken());
                status.TryAdvance();
            }
            return this.CreateParseErrorPhrase(title, message, context, collection.ToArray());
        }

        /// <summary>
        /// パースエラーフレーズを作り、必要ならスクリプトエラーを通知する。
        /// </summary>
        private ParseErrorPhrase CreateParseErrorPhrase(string title, string message, IVariableStore context, params IPhrase[] phrases)
        {
            // A lone existing ParseErrorPhrase is returned as it is, without wrapping or a second
            // report.
            if (phrases.Length == 1 && phrases[0] is ParseErrorPhrase)
            {
                return phrases[0] as ParseErrorPhrase;
            }
            ParseErrorPhrase result = new ParseErrorPhrase(title, message, phrases);
            // With context inactive, a report is raised only when none of the given phrases is
            // already a parse error, as in CollectErrorStatement.
            if (!context.IsActive())
            {
                bool hasError = false;
                for (int i = 0; i < phrases.Length; i++)
                {
                    if (phrases[i].PhraseType == PhraseTypes.ParseError)
                    {
                        hasError = true;
                        break;
                    }
                }
                if (!hasError)
                {
                    this.RaiseScriptError(title, message, result.Range, context);
                }
            }
            return result;
        }

        /// <summary>
        /// 文の範囲でスクリプトエラーを通知する。
        /// </summary>
        private bool ReportParseError(string title, string message, IVariableStore context, IStatement statement)
        {
            return this.RaiseScriptError(title, message, statement.Range, context);
        }

        /// <summary>
        /// スクリプトエラーを通知する。
        /// </summary>
        private bool RaiseScriptError(string title, string message, CodeRange range, IVariableStore context)
        {
            // With no handler registered, nothing is built and true is returned. Otherwise the
            // title, joined by GetString69, is put in front of the message, two text replacements
            // are applied, and the handler's own return value is passed back.
            if (errorHandler != null)
            {
                BreakPoint point = new BreakPoint(context, range);
                System.Text.StringBuilder text = new System.Text.StringBuilder(message);
                if (!string.IsNullOrEmpty(title))
                {
                    text.Insert(0, title + StringTable.GetString69());
                }
                text.Replace(StringTable.GetString142(), StringTable.GetString77()).Replace(StringTable.GetString1(), StringTable.GetString0());
                return errorHandler.Invoke(title, text.ToString(), point);
            }
            return true;
        }

        #endregion

        #region ファイルの解析

        /// <summary>
        /// 指定のパスのファイルを解析し、Landeroファイルを返す
        /// </summary>
        /// <param name="fullPath">Landeroファイルのフルパス</param>
        public LanderoFile ParseFrom(string fullPath)
        {
            // A path given relative to the current folder (the Launcher's 「dir/x.rdr」) is made full here, so that the
            // plug-in path below and the files it refers to are not taken relative to its folder a second time.
            fullPath = System.IO.Path.GetFullPath(fullPath);
            // The plug-in path is the directory of the now-full path. A null from
            // LibraryLoader.Load, or a false from ParseFile, gives null.
            PluginManager pluginManager = new PluginManager();
            pluginManager.AddPluginPath(FileUtils.OnlyDirectory(fullPath));
            LibraryLoader tokenizer = LibraryLoader.Load(fullPath);
            if (tokenizer == null)
            {
                return null;
            }
            if (this.ParseFile(tokenizer, pluginManager))
            {
                return tokenizer.File;
            }
            return null;
        }

        /// <summary>
        /// 指定のプラグイン管理を使ってファイルを解析し、Landeroファイルを返す
        /// </summary>
        /// <param name="fullPath">Landeroファイルのフルパス</param>
        public LanderoFile ParseFrom(string fullPath, PluginManager pluginManager)
        {
            // Takes the caller's PluginManager as given and adds no plug-in path to it.
            LibraryLoader tokenizer = LibraryLoader.Load(fullPath);
            if (this.ParseFile(tokenizer, pluginManager))
            {
                return tokenizer.File;
            }
            return null;
        }

        #endregion

        #region 変数の特定

        /// <summary>
        /// 定義されていない変数を逆参照する.
        /// </summary>
        private bool TryFindVariable(IVariableStore context, string name, out PVariable variable)
        {
            // Lookup order: TryGetVariable3 on context first, then the Global scope of each
            // referenced LanderoFile other than the current file, in the order Namespaces.Values
            // yields them. The first hit wins.
            if (context.TryGetVariable3(name, out variable))
            {
                return true;
            }
            foreach (IPNamespace nspace in context.CurrentFile().References.Namespaces.Values)
            {
                if (nspace is LanderoFile)
                {
                    LanderoFile pFile = nspace as LanderoFile;
                    // 規定のものは弾く.
                    if ((object)pFile != (object)context.CurrentFile() && pFile.Global.TryGetVariable(name, out variable))
                    {
                        return true;
                    }
                }
            }
            variable = null;
            return false;
        }

        #endregion

        #region 型の取得

        /// <summary>
        /// 型を返す（「　配列」などの特殊型を含む）
        /// </summary>
        private IPTypeToken ResolveTypeToken(IdentName identName, IVariableStore context)
        {
            if (identName == null)
            {
                return null;
            }
            string name = identName.Name;
            CodeRange range = identName.Range;
            // This suffix form resolves the base name through the plug-ins' .NET types, dropping
            // the last five characters and trimming. When nothing is found, the token gets a null
            // type, and no pending entry is recorded for it.
            if (name.EndsWith(StringTable.Gc()))
            {
                string baseTypeName = name.Substring(0, name.Length - 5).Trim();
                Type netType = context.Plugins().FindType(baseTypeName);
                PType pType;
                if (netType != null)
                {
                    pType = PTypeManaged.GetInstance(netType);
                }
                else
                {
                    pType = null;
                }
                return new 種類字句(identName.Text, range, pType);
            }
            bool isUnknown = false;
            string unknownName = null;
            PType pTypeF;
            // Array suffixes strip a fixed count of trailing characters (three here; six or five
            // below, with GE tested first) and wrap the element type as a Flex or Fixed
            // PTypeArray, even when the element type is null.
            if (name.EndsWith(StringTable.GD()))
            {
                string typeName = name.Substring(0, name.Length - 3).Trim();
                PType pType = this.ResolvePTypeByName(typeName, context.CurrentFile());
                pTypeF = PTypeArray.GetInstance(pType, PTypeArray.ArrayKind.Flex);
                if (this.pendingTypeFixes != null && pType == null)
                {
                    isUnknown = true;
                    unknownName = typeName;
                }
            }
            else if (name.EndsWith(StringTable.Gd()) || name.EndsWith(StringTable.GE()))
            {
                string typeName;
                if (name.EndsWith(StringTable.GE()))
                {
                    typeName = name.Substring(0, name.Length - 6).Trim();
                }
                else
                {
                    typeName = name.Substring(0, name.Length - 5).Trim();
                }
                PType pType = this.ResolvePTypeByName(typeName, context.CurrentFile());
                pTypeF = PTypeArray.GetInstance(pType, PTypeArray.ArrayKind.Fixed);
                if (this.pendingTypeFixes != null && pType == null)
                {
                    isUnknown = true;
                    unknownName = typeName;
                }
            }
            else
            {
                pTypeF = this.ResolvePTypeByName(name, context.CurrentFile());
                // A plain name is recorded when its resolved type counts as variant under
                // PType.IsVariant. For array forms, the test is a null element type instead.
                if (this.pendingTypeFixes != null && PType.IsVariant(pTypeF))
                {
                    isUnknown = true;
                    unknownName = name;
                }
            }
            種類字句 result = new 種類字句(identName.Text, range, pTypeF);
            if (isUnknown)
            {
                // The entry keeps the token itself, so a later pass can give that same token its
                // type.
                this.pendingTypeFixes.Add(new ScriptParser.PendingTypeEntry(result, unknownName, context));
            }
            return result;
        }

        /// <summary>
        /// 型を特定する.
        /// </summary>
        private PType ResolvePTypeFromPhrase(IPhrase phrase, LanderoFile file)
        {
            // Null, or text equal to Ge(), resolves to no type. A type token already carries its
            // type, and any other phrase is looked up by its ActualText.
            if (phrase == null || phrase.ActualText == StringTable.Ge())
            {
                return null;
            }
            if (phrase is IPTypeToken)
            {
                return (phrase as IPTypeToken).LanderoType;
            }
            return this.ResolvePTypeByName(phrase.ActualText, file);
        }

        /// <summary>
        /// 型を特定する。
        /// </summary>
        private PType ResolvePTypeByName(string name, LanderoFile file)
        {
            if (name == null)
            {
                return null;
            }
            PType result;
            // The file's own Constructs are checked before its references, so a local construct
            // shadows a referenced type of the same name.
            if (file.Constructs.TryGetValue(name, out result))
            {
                return result;
            }
            return file.References.GetLanderoType(name);
        }

        #endregion

        #region キャッシュ

        /// <summary>
        /// 遅延解決
        /// </summary>
        private TypeKindTokenFactory GetTypeWrapper(PType type)
        {
            TypeKindTokenFactory result;
            // Memoized per key: the same PType always gets back the same TypeKindTokenFactory
            // instance, created on first request.
            if (!this.typeWrappers.TryGetValue(type, out result))
            {
                result = new TypeKindTokenFactory(type);
                this.typeWrappers[type] = result;
            }
            return result;
        }

        /// <summary>
        /// 遅延解決
        /// </summary>
        private PropertyNameTokenFactory GetPropertyWrapper(IPPropertyInfo property)
        {
            PropertyNameTokenFactory result;
            // Same memoization as GetTypeWrapper, keyed by property.
            if (!this.propertyWrappers.TryGetValue(property, out result))
            {
                result = new PropertyNameTokenFactory(property);
                this.propertyWrappers[property] = result;
            }
            return result;
        }

        #endregion

        #region フレーズリスト→フレーズ

        /// <summary>
        /// フレーズリスト→フレーズ
        /// </summary>
        private IPhrase TakeNonWhitespacePhrase(PhraseStack stack, PhraseCollection collection)
        {
            IPhrase result = null;
            // Whitespace phrases on top of the stack move into collection one by one, then
            // PopUntilWhiteSpace takes the first non-whitespace phrase. Each insert goes at index
            // 0, so collection keeps source order even though the stack pops in reverse. On an
            // empty or all-whitespace stack, the result is null, and any whitespace is still
            // moved.
            while (stack.Count > 0)
            {
                if (!PPhrase.IsWhiteSpace(stack.Peek()))
                {
                    result = stack.PopUntilWhiteSpace();
                    collection.Insert(0, result);
                    break;
                }
                collection.Insert(0, stack.Pop());
            }
            return result;
        }

        #endregion

        #region 逆参照構造体

        /// <summary>
        /// 逆引き
        /// </summary>
        private struct PendingTypeEntry
        {
            /// <summary>
            /// Name is the text to resolve again later, PendingType is the token waiting for a
            /// type, and Context is the scope it was seen in.
            /// </summary>
            internal string Name;
            internal IPendingType PendingType;
            internal IVariableStore Context;
            public PendingTypeEntry(IPendingType pendingType, string name, IVariableStore context)
            {
                this.Name = name;
                this.PendingType = pendingType;
                this.Context = context;
            }
        }

        /// <summary>
        /// 必要情報記録
        /// </summary>
        internal struct UnknownTokenEntry : ScriptParser.IParseItem
        {
            internal IUnknownToken Token;
            internal IVariableStore Context;
            public UnknownTokenEntry(IUnknownToken token, IVariableStore context)
            {
                this.Token = token;
                this.Context = context;
            }
            public override string ToString()
            {
                // Formats the token's text together with the runtime struct name through
                // GetString194.
                return string.Format(StringTable.GetString194(), this.Token.Text, this.GetType().Name);
            }
        }

        /// <summary>
        /// 必要情報記録
        /// </summary>
        private struct DynamicCallEntry : ScriptParser.IParseItem
        {
            /// <summary>
            /// Pairs a dynamic call expression with the context it was parsed in.
            /// </summary>
            internal readonly DynamicCallExpression Call;
            internal readonly IVariableStore Context;
            public DynamicCallEntry(DynamicCallExpression call, IVariableStore context)
            {
                this.Call = call;
                this.Context = context;
            }
        }
        #endregion

        #region 一括構文解析用ファンクションデリゲート
        /// <summary>
        /// 一括構文解析メソッド用デリゲート。
        /// </summary>
        private delegate bool PhraseParseHandler(ParseCursor reset, out IPhrase result, PhraseStack collection, IVariableStore context, bool starter, bool level, bool lastTime);
        #endregion
    }
}
