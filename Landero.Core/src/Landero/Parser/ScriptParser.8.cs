/*
 * Parser helpers for type names, attribute values, verb phrases, identifier words, error phrases,
 * trivia, boundary tests and quoted or bracketed text, all driven by one shared ParseCursor. Most
 * readers try their parse on a clone and copy its state back only on success, or rewind to a saved
 * start clone on failure, so the caller's cursor never sits halfway through a construct. The error
 * builders rewind to that start and gather tokens up to a statement end or a block boundary into a
 * ParseErrorPhrase. When NotGenerateCode is set, comments and whitespace are stepped over instead
 * of being kept in phrase lists. The boundary predicates near the end decide where the word, verb
 * and identifier loops stop.
 */
using App.Delegates;
using Converters;
using KeywordRules;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Resources;
using Rules;
using System;
using System.Text;

namespace Landero.Parser
{
  public sealed partial class ScriptParser
  {
    /// <summary>
    /// Widens typeName in place. It first joins period-separated identifiers into one 名前句 that
    /// starts at the original start, so "A.B" becomes text "A.B" with length 3. Then, if a '&lt;'
    /// follows, it reads a generic argument list on a clone. The result becomes a ジェネリック型名句, and
    /// the cursor moves, only when the list closes with '&gt;'.
    /// </summary>
    private void ParseTypeName(ParseCursor cursor, ref IPhrase typeName)
    {
      StringBuilder builder = null;
      CodePosition start = typeName.Range.Start;
      while (cursor.IsPhraseType(PhraseTypes.ピリオド字句))
      {
        // The builder is made only when a period is seen, so a plain name keeps its original
        // phrase object.
        if (builder == null)
          builder = new StringBuilder(typeName.Text);
        builder.Append(cursor.CurrentToken().Text);
        IdentName ident;
        // The period has already been appended, so a period followed by nothing, by whitespace or
        // by a non-identifier leaves it at the end of the joined text, as in "A." for "A." alone.
        if (!cursor.TryAdvance() || cursor.IsWhiteSpace() || !this.TryParseIdentName(cursor, out ident, ParamKind.HeadAlt, Array.Empty<Keywords>()))
          break;
        builder.Append(ident.Text);
      }
      if (builder != null)
        typeName = new 名前句(builder.ToString(), new CodeRange(start, builder.Length));
      if (!cursor.IsOperator(OperatorTypes.SmallerThan))
        return;
      // A clone is used so that a '<' not followed by a complete list leaves the caller's cursor
      // on the '<', to be read as an operator.
      ParseCursor inner = cursor.Clone();
      // The collected phrases begin with the type name and the '<' token, and the generic phrase
      // is built from them.
      PhraseCollection phrases = this.CreatePhraseCollection(new IPhrase[] { typeName, inner.CurrentToken() });
      while (inner.TryAdvance())
      {
        this.CollectLeadingTrivia(inner, phrases);
        IdentName argumentName;
        if (!this.TryParseIdentName(inner, out argumentName, ParamKind.HeadAlt, Array.Empty<Keywords>()))
          break;
        IPhrase argument = new 名前句(argumentName);
        // The recursion lets each argument be dotted or generic itself, so nested lists such as
        // A<B<C>> are read whole.
        this.ParseTypeName(inner, ref argument);
        phrases.Add(argument);
        this.CollectLeadingTrivia(inner, phrases);
        if (inner.IsOperator(OperatorTypes.LargerThan))
        {
          phrases.Add(inner.CurrentToken());
          break;
        }
        if (!inner.IsPhraseType(PhraseTypes.カンマ字句))
          break;
        phrases.Add(inner.CurrentToken());
      }
      // The loop also stops on a missing identifier or a missing comma. Then the cursor is not on
      // '>', and no generic phrase is made.
      if (!inner.IsOperator(OperatorTypes.LargerThan))
        return;
      typeName = new ジェネリック型名句(typeName, phrases.ToArray());
      // The cursor steps past the '>' before the clone's state is committed to the caller.
      inner.TryAdvance();
      cursor.CopyStateFrom(inner);
    }

    /// <summary>
    /// Starts on the name token and chooses the value form from the next token's secondary kind:
    /// Chain gives a bracket phrase, Unknown a quoted block, Token or Group an operand. Failing
    /// those, one number, variable, type or constant-name token at a boundary gives a literal
    /// phrase. If none fits, it returns false with a null value and leaves the caller's cursor
    /// untouched.
    /// </summary>
    private bool ParseAssignedValue(ParseCursor cursor, out IPhrase value, MemberContext context)
    {
      Token name = cursor.CurrentToken();
      ParseCursor next = cursor.Clone();
      // The name token is skipped only on the clone, and each accepted branch commits with
      // CopyStateFrom.
      next.TryAdvance();
      if (next.IsSecondaryKind(NodeKind.Chain))
      {
        IPhrase bracket;
        this.ParseBracketPhrase(next, out bracket, context.GetVariableStore());
        value = new 属性値代入句(name, bracket);
        cursor.CopyStateFrom(next);
      }
      else if (next.IsSecondaryKind(NodeKind.Unknown))
      {
        IPhrase quoted;
        this.ParseQuotedBlock(next, out quoted, (IVariableStore)context);
        value = new 属性値代入句(name, quoted);
        cursor.CopyStateFrom(next);
      }
      else if (next.IsSecondaryKind(NodeKind.Token) || next.IsSecondaryKind(NodeKind.Group))
      {
        IPhrase operand;
        this.ParseOperand(next, out operand, null, context.GetVariableStore(), true, false, false);
        value = new 属性値代入句(name, operand);
        cursor.CopyStateFrom(next);
      }
      else if (this.IsITokenBoundary<数値字句>(next) || this.IsITokenBoundary<変数字句>(next) || this.IsITokenBoundary<種類字句>(next) || this.IsITokenBoundary<定数値名字句>(next))
      {
        value = new AssignPropertyLiteralPhrase(name, next.CurrentToken());
        next.TryAdvance();
        cursor.CopyStateFrom(next);
      }
      else
      {
        value = null;
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reads a verb in one of three forms: a double-quoted verb name resolved through the store, a
    /// nominalized verb token, or a plain verb token with an optional inflection tail. The last
    /// check demands a boundary after most forms. Every rejection returns false with null outputs.
    /// Only the quoted-form parse failure returns an error phrase, and that path leaves the cursor
    /// after the tokens it swallowed.
    /// </summary>
    private bool ParseVerbPhrase(ParseCursor cursor, IVariableStore store, out IPhrase phrase, out 動詞語 verb)
    {
      ParseCursor start = cursor.Clone();
      if (cursor.IsSecondaryKind(NodeKind.DoubleQuote))
      {
        DoubleQuotedPhrase quoted;
        if (!this.ParseDoubleQuoted(cursor, out quoted))
        {
          // The error phrase is handed back through phrase, even though the result is false.
          phrase = this.CreateErrorPhraseUntilBoundary(cursor, start, StringTable.QuotedVerbErrorTitle(), StringTable.QuotedVerbErrorMessage(), store);
          verb = null;
          return false;
        }
        IPhrase actualPhrase = quoted.ActualPhrase;
        // The explicit cast throws if the store does not implement IProcedureLookup.
        if (((IProcedureLookup)store).TryGetVerb(actualPhrase.ActualText, out verb))
        {
          // The inner phrase is replaced by a verb token that keeps the quoted text and holds the
          // verb that was found.
          quoted.SetActualPhrase(new 動詞字句(actualPhrase.Text, verb));
          phrase = quoted;
        }
        else
        {
          // An unknown quoted name is not an error here. The cursor is rewound so another rule can
          // read the quote.
          cursor.CopyStateFrom(start);
          phrase = null;
          return false;
        }
      }
      else if (cursor.ConsumeToken<動詞名詞化字句>())
      {
        phrase = cursor.CurrentToken();
        cursor.TryAdvance();
        verb = (phrase as 動詞名詞化字句).Verb;
      }
      else
      {
        if (!cursor.IsToken<動詞字句>())
        {
          // Inside a member context, only tokens that are already verb tokens are accepted. Looser
          // verb recognition is not attempted, and the cursor has not moved here; a word read again as
          // a formal complement is still the verb it begins (「果物(番号を得る)」, 番号を also Landero.WinControl's).
          if (store is MemberContext && !cursor.IsToken<形式補語字句>())
          {
            phrase = null;
            verb = null;
            return false;
          }
          // TryConsumeVerb checks the following token on a clone and moves the real cursor only
          // when it accepts.
          if (!TryConsumeVerb(cursor))
          {
            cursor.CopyStateFrom(start);
            phrase = null;
            verb = null;
            return false;
          }
        }
        動詞字句 verbToken = cursor.CurrentToken() as 動詞字句;
        cursor.TryAdvance();
        // A verb directly followed by a conjunctive particle becomes one 連用形動詞字句 that covers both
        // tokens.
        if (cursor.IsPhraseType(PhraseTypes.連用助詞))
        {
          PhraseCollection phraseCollection = new PhraseCollection();
          phraseCollection.Add(verbToken);
          phraseCollection.Add(cursor.CurrentToken());
          verb = verbToken.Verb;
          phrase = new 連用形動詞字句(phraseCollection.ToString(), verb, phraseCollection.GetRange());
          cursor.TryAdvance();
        }
        else
        {
          // A shortened conjunctive verb counts only before a symbol, a number or a kana suffix.
          // Otherwise the whole attempt is rewound.
          if (verbToken is 短縮連用形動詞字句 && !cursor.IsToken<ISymbolToken>() && !IsTokenOfType<数値字句>(cursor) && !IsKanaSuffix(cursor))
          {
            cursor.CopyStateFrom(start);
            phrase = null;
            verb = null;
            return false;
          }
          // A 連用形基底 verb followed by the negative conditional ending text becomes a 動詞否定仮定形字句 of
          // the two tokens.
          if (verbToken is 連用形基底動詞字句 && cursor.MatchText(StringTable.NegativeConditionalEnding()))
          {
            verb = verbToken.Verb;
            PhraseCollection phraseCollection = new PhraseCollection();
            phraseCollection.Add(verbToken);
            phraseCollection.Add(cursor.CurrentToken());
            phrase = new 動詞否定仮定形字句(phraseCollection.ToString(), verb, phraseCollection.GetRange());
            cursor.TryAdvance();
          }
          else if (IsKanaSuffix(cursor))
          {
            // Gathers a run of kana suffixes. Each plain suffix is added and stepped over by the
            // loop condition. A suffix ending with the conditional ending closes the run as
            // conditional. A conjunctive particle closes it as conjunctive. Any other token stops
            // the run without being consumed. For example, verb, suffix A, and suffix B ending in
            // the conditional ending give [verb, A, B] as a 仮定形動詞字句, with the cursor after B.
            bool conjunctive = false;
            bool conditional = false;
            PhraseCollection phraseCollection = new PhraseCollection();
            phraseCollection.Add(verbToken);
            do
            {
              if (IsKanaSuffix(cursor))
              {
                phraseCollection.Add(cursor.CurrentToken());
                if (!cursor.CurrentToken().Text.EndsWith(StringTable.ConditionalEnding()))
                  continue;
                conditional = true;
                cursor.TryAdvance();
                break;
              }
              if (!cursor.MatchPhrase(PhraseTypes.連用助詞))
                break;
              conjunctive = true;
              phraseCollection.Add(cursor.CurrentToken());
              cursor.TryAdvance();
              break;
            }
            while (cursor.TryAdvance());
            verb = verbToken.Verb;
            if (conditional)
              phrase = new 仮定形動詞字句(phraseCollection.ToString(), verb, phraseCollection.GetRange());
            else if (conjunctive)
              phrase = new 連用形動詞字句(phraseCollection.ToString(), verb, phraseCollection.GetRange());
            else
              phrase = new 動詞字句(phraseCollection.ToString(), verb, phraseCollection.GetRange());
          }
          else
          {
            // A noun-procedure name before the keyword とする is refused so that the statement can be
            // read another way.
            if (verbToken is 名詞手順名字句 && cursor.CurrentCursor().IsKeyword(Keywords.とする))
            {
              cursor.CopyStateFrom(start);
              phrase = null;
              verb = null;
              return false;
            }
            phrase = verbToken;
            verb = verbToken.Verb;
          }
        }
      }
      // 連用形基底, 仮定形 and 付帯連用形 phrases are accepted wherever they end. A 動詞過去形 phrase is accepted
      // when IsMemberAssignment holds. Every other phrase needs a statement end, delimiter,
      // terminator, NotConditionEndToken or すべて next. Because of short-circuiting, ConsumeKeyword
      // runs only after every earlier test has failed. A failure rewinds and then calls ApplyRule
      // on the restored cursor.
      if (!(phrase is 連用形基底動詞字句) && !(phrase is 仮定形動詞字句) && !(phrase is 付帯連用形動詞字句) && (!(phrase is 動詞過去形字句) || !IsMemberAssignment(cursor)) && !IsStatementEnd(cursor.CurrentCursor()) && !IsDelimiter(cursor) && !this.IsTerminator(cursor.CurrentCursor()) && !cursor.IsToken<NotConditionEndToken>() && !cursor.ConsumeKeyword(Keywords.すべて))
      {
        cursor.CopyStateFrom(start);
        phrase = null;
        verb = null;
        cursor.ApplyRule();
        return false;
      }
      return true;
    }

    /// <summary>
    /// The 仮定形, 過去形 and 連用形基底 verb tokens are accepted without look-ahead. Any other verb token
    /// needs the end of input, a delimiter, a statement end, a condition clause or a kana suffix
    /// after it. Only then is the verb consumed on the real cursor.
    /// </summary>
    private static bool TryConsumeVerb(ParseCursor cursor)
    {
      ParseCursor next = cursor.Clone();
      if (!next.ConsumeToken<動詞字句>())
        return false;
      Token token = next.CurrentToken();
      if (!(token is 仮定形動詞字句) && !(token is 動詞過去形字句) && !(token is 連用形基底動詞字句) && next.TryAdvance() && !IsDelimiter(next) && !IsStatementEnd(next) && !IsConditionClause(next) && !IsKanaSuffix(next))
        return false;
      cursor.ConsumeToken<動詞字句>();
      return true;
    }

    private static bool IsKanaSuffix(ParseCursor cursor)
    {
      // The は particle counts as a suffix only when it does not end a particle phrase.
      if (cursor.IsKeyword(Keywords.は助詞))
        return !IsParticleEnd(cursor);
      return cursor.IsPhraseType(PhraseTypes.送りがな字句) || cursor.IsToken<ひらがな字句>();
    }

    /// <summary>
    /// Reads a single-character pronoun or nothing-word as a context token. Otherwise it reads a
    /// non-keyword word by gathering following tokens until a stop. The gathered word is then
    /// wrapped as a fixed phrase when it matches one, or demoted to an unknown word when it names
    /// an undeclared member. Keyword tokens that are not kana suffixes are taken alone.
    /// </summary>
    private void ParseIdentifierPhrase(ParseCursor cursor, out IPhrase phrase, IVariableStore store)
    {
      if (cursor.CurrentToken().TextLength == 1)
      {
        if (this.IsTextBoundary(cursor, StringTable.ItPronoun()))
        {
          ItPronounContextToken itPronounContextToken = new ItPronounContextToken(store);
          itPronounContextToken.Range = cursor.CurrentToken().Range;
          phrase = itPronounContextToken;
          // The it-pronoun is an error only in a store that implements IReferredPhraseHolder and
          // reports nothing referred. The error phrase wraps the pronoun token, and the cursor
          // still moves past it.
          if (store is IReferredPhraseHolder && !(store as IReferredPhraseHolder).IsReferred())
            phrase = this.CreateParseErrorPhrase(StringTable.ItPronounErrorTitle(), StringTable.ItPronounErrorMessage(), store, new IPhrase[] { itPronounContextToken });
          cursor.TryAdvance();
          return;
        }
        if (this.IsTextBoundary(cursor, StringTable.ThisPronoun()))
        {
          ThisPronounContextToken thisPronounContextToken = new ThisPronounContextToken(store);
          thisPronounContextToken.Range = cursor.CurrentToken().Range;
          phrase = thisPronounContextToken;
          cursor.TryAdvance();
          return;
        }
        if (this.IsTextBoundary(cursor, StringTable.NothingWord()))
        {
          無字句 nothing = new 無字句();
          nothing.Range = cursor.CurrentToken().Range;
          phrase = nothing;
          cursor.TryAdvance();
          return;
        }
      }
      if (!cursor.IsToken<KeywordToken>() || IsKanaSuffix(cursor))
      {
        PhraseCollection words = null;
        Token first = cursor.CurrentToken();
        IPhrase fixedPhrase;
        // The first advance steps past the first token. If the next token stops the loop at once,
        // the phrase is that token alone and the cursor sits after it.
        while (cursor.TryAdvance())
        {
          if (cursor.IsKeyword(Keywords.とする) || cursor.IsKeyword(Keywords.にする) || cursor.IsKeyword(Keywords.である) || cursor.ConsumeKeyword(Keywords.すべて) || IsProcedureDeclaration(cursor) || cursor.IsToken<助数詞字句>())
            break;
          // The counter word of an ordinal stays part of a word it stands in (行番号, 最大文字数), whatever else it is read as
          // (the particle 文字); right after a variable it counts it where the word ends with it (「N行を」, 「N文字取り出す」).
          bool counter = IsCounterWord(cursor);
          ParseCursor count = cursor.Clone();
          // This is tested only for the token right after a leading variable, while no words have
          // been gathered yet. There it leaves the variable standing alone when a counter follows
          // and the word ends after it.
          if (words == null && first is 変数字句 && (counter || cursor.IsToken<形式補語字句>()) && count.ConsumeToken<助数詞字句>() && EndsWordAfter(count))
            break;
          bool accepted = counter || cursor.MatchTypes(skipTypes);
          // Unit numerals and counter words skip the boundary checks. The word joiner text is
          // always taken into the word.
          if (!counter && !cursor.IsToken<単位数詞字句>())
          {
            if (cursor.MatchText(StringTable.WordJoiner()))
              accepted = true;
            else if (this.IsTerminator(cursor.CurrentCursor()) || IsDelimiter(cursor) || cursor.IsToken<助数詞字句>())
              break;
          }
          // A token that is neither skipped nor joined is read again as a one-character unknown
          // token before it is added.
          if (!accepted)
          {
            cursor.SetUnknownLength(1);
            UnknownTokenRule.Instance.Accepts(cursor);
          }
          if (words == null)
            words = this.CreatePhraseCollection(new IPhrase[] { first });
          words.Add(cursor.CurrentToken());
        }
        // A single token stays as it is. Two or more tokens become one 未知語字句 with their joined
        // text and combined range.
        if (words == null)
          phrase = first;
        else
          phrase = new 未知語字句(words.ToString(), words.GetRange());
        if (fixedPhrases.TryGetValue(phrase.ActualText, out fixedPhrase))
        {
          phrase = new 定型句(fixedPhrase, phrase);
        }
        else if (phrase is 種類メンバ名字句)
        {
          種類メンバ名字句 memberName = phrase as 種類メンバ名字句;
          // A member name the store has not declared is demoted to an unknown word that keeps only
          // the first token's range.
          if (!store.IsDeclared(memberName.MemberInfo))
            phrase = new 未知語字句(phrase.Text, first.Range);
        }
        // Unknown words are recorded with their store only when the unknownTokens list exists.
        if (phrase is IUnknownToken && unknownTokens != null)
          unknownTokens.Add(new UnknownTokenEntry(phrase as IUnknownToken, store));
      }
      else
      {
        phrase = cursor.CurrentToken();
        cursor.TryAdvance();
      }
    }

    /// <summary>
    /// Rewinds to start and swallows the rest of the statement into an error phrase. A token whose
    /// secondary kind is Unknown pulls in everything through the closing Unknown-kind token, so
    /// that span is kept together. The result reaches target through ReplaceWith, whereas
    /// AddErrorPhraseUntilType adds to target.
    /// </summary>
    private void AddErrorPhrase(
      ParseCursor cursor,
      ParseCursor start,
      PhraseCollection target,
      IVariableStore store,
      string title,
      string message)
    {
      cursor.CopyStateFrom(start);
      PhraseCollection phraseCollection = new PhraseCollection();
      while (!IsStatementEnd(cursor.CurrentCursor()))
      {
        if (cursor.IsSecondaryKind(NodeKind.Unknown))
        {
          this.CollectUntilToken(cursor, NodeKind.Unknown, phraseCollection);
        }
        else
        {
          phraseCollection.Add(cursor.CurrentToken());
          cursor.TryAdvance();
        }
      }
      ParseErrorPhrase errorPhrase = this.CreateParseErrorPhrase(title, message, store, phraseCollection.ToArray());
      target.ReplaceWith(errorPhrase);
    }

    private void AddErrorPhraseUntilType(
      ParseCursor cursor,
      ParseCursor start,
      PhraseCollection target,
      IVariableStore store,
      string title,
      string message,
      PhraseTypes stopType,
      bool stopAtLineBreak)
    {
      // The stop token is left at the cursor and is not part of the error. With stopAtLineBreak, a
      // line break stops the scan as well.
      cursor.CopyStateFrom(start);
      PhraseCollection phraseCollection = new PhraseCollection();
      ParseErrorPhrase errorPhrase;
      while (!cursor.IsEnd())
      {
        Token token = cursor.CurrentToken();
        if (token.PhraseType == stopType || stopAtLineBreak && cursor.IsLineBreak())
          break;
        phraseCollection.Add(token);
        cursor.TryAdvance();
      }
      // A null message is replaced by the default hint before the phrase is built.
      if (message == null)
        message = ParseErrorPhrase.DefaultHint;
      errorPhrase = this.CreateParseErrorPhrase(title, message, store, phraseCollection.ToArray());
      // The script error is raised only while the store is not active. The phrase is added to
      // target in either case.
      if (!store.IsActive())
        this.RaiseScriptError(title, message, errorPhrase.Range, store);
      target.Add(errorPhrase);
    }

    /// <summary>
    /// Does the same statement-end collection as AddErrorPhrase, but returns the error phrase
    /// instead of placing it.
    /// </summary>
    private IPhrase CreateErrorPhrase(
      ParseCursor cursor,
      ParseCursor start,
      string title,
      string message,
      IVariableStore store)
    {
      cursor.CopyStateFrom(start);
      PhraseCollection phraseCollection = new PhraseCollection();
      while (!IsStatementEnd(cursor.CurrentCursor()))
      {
        if (cursor.IsSecondaryKind(NodeKind.Unknown))
        {
          this.CollectUntilToken(cursor, NodeKind.Unknown, phraseCollection);
        }
        else
        {
          phraseCollection.Add(cursor.CurrentToken());
          cursor.TryAdvance();
        }
      }
      return this.CreateParseErrorPhrase(title, message, store, phraseCollection.ToArray());
    }

    /// <summary>
    /// Each token, including the first, is tested before it is added. A start already at a
    /// condition clause or operand start gives an empty error phrase. The cursor is left on the
    /// boundary token, or at the end.
    /// </summary>
    private IPhrase CreateErrorPhraseUntilBoundary(
      ParseCursor cursor,
      ParseCursor start,
      string title,
      string message,
      IVariableStore store)
    {
      cursor.CopyStateFrom(start);
      PhraseCollection phraseCollection = new PhraseCollection();
      do
      {
        if (IsConditionClause(cursor) || IsOperandStart(cursor))
          break;
        phraseCollection.Add(cursor.CurrentToken());
      }
      while (cursor.TryAdvance());
      return this.CreateParseErrorPhrase(title, message, store, phraseCollection.ToArray());
    }

    /// <summary>
    /// Adds tokens until it reaches one of the given kind, which is also added and stepped over. A
    /// statement end stops the scan without being consumed, so in that case no closing token is
    /// taken.
    /// </summary>
    private void CollectUntilToken(ParseCursor cursor, NodeKind kind, PhraseCollection phrases)
    {
      while (!IsStatementEnd(cursor.CurrentCursor()))
      {
        phrases.Add(cursor.CurrentToken());
        if (cursor.IsTokenKind(kind))
        {
          cursor.TryAdvance();
          return;
        }
        cursor.TryMatchNextChoice(true);
      }
    }

    /// <summary>
    /// Returns false when trivia runs to the end of input. When NotGenerateCode is set, trivia is
    /// skipped and true is returned without adding anything.
    /// </summary>
    private bool CollectLeadingTrivia(ParseCursor cursor, PhraseCollection phrases)
    {
      if (NotGenerateCode)
      {
        SkipTrivia(cursor);
        return true;
      }
      while (IsTrivia(cursor))
      {
        phrases.Add(cursor.CurrentToken());
        if (!cursor.TryAdvance())
          return false;
      }
      return true;
    }

    /// <summary>
    /// Pushes trivia onto the stack, like CollectLeadingTrivia but without reporting whether the
    /// input ended.
    /// </summary>
    private void PushLeadingTrivia(ParseCursor cursor, PhraseStack stack)
    {
      if (NotGenerateCode)
      {
        SkipTrivia(cursor);
        return;
      }
      while (IsTrivia(cursor))
      {
        stack.Push(cursor.CurrentToken());
        if (!cursor.TryAdvance())
          break;
      }
    }

    private static void SkipTrivia(ParseCursor cursor)
    {
      while (IsTrivia(cursor))
      {
        if (!cursor.TryAdvance())
          break;
      }
    }

    /// <summary>
    /// Comment, whitespace and single-line comment tokens count as trivia, and nothing does at end
    /// of input.
    /// </summary>
    private static bool IsTrivia(ParseCursor cursor)
    {
      if (cursor.IsEnd())
        return false;
      PhraseTypes phraseType = cursor.CurrentToken().PhraseType;
      return phraseType == PhraseTypes.コメント字句 || phraseType == PhraseTypes.空白字句 || phraseType == PhraseTypes.一行コメント字句;
    }

    private static bool IsCommaOrTrivia(ParseCursor cursor)
    {
      if (cursor.IsEnd())
        return false;
      switch (cursor.CurrentToken().PhraseType)
      {
        case PhraseTypes.カンマ字句:
        case PhraseTypes.コメント字句:
        case PhraseTypes.空白字句:
        case PhraseTypes.一行コメント字句:
          return true;
        default:
          return false;
      }
    }

    private void SkipCommaOrTrivia(ParseCursor cursor)
    {
      while (IsCommaOrTrivia(cursor))
      {
        if (!cursor.TryAdvance())
          break;
      }
    }

    /// <summary>
    /// Behaves like CollectLeadingTrivia, except that commas are gathered or skipped along with the
    /// trivia.
    /// </summary>
    private bool CollectCommaOrTrivia(ParseCursor cursor, PhraseCollection phrases)
    {
      if (NotGenerateCode)
      {
        this.SkipCommaOrTrivia(cursor);
        return true;
      }
      while (IsCommaOrTrivia(cursor))
      {
        phrases.Add(cursor.CurrentToken());
        if (!cursor.TryAdvance())
          return false;
      }
      return true;
    }

    private static bool IsStatementEnd(ParseCursor cursor)
    {
      // The period is one of the statement ends, so any scan bounded by IsStatementEnd also stops
      // at a period.
      return cursor.IsEnd() || cursor.IsLineBreak() || cursor.IsPhraseType(PhraseTypes.一行コメント字句) || cursor.IsPhraseType(PhraseTypes.句点字句) || cursor.IsPhraseType(PhraseTypes.ピリオド字句) || cursor.IsTokenKind(NodeKind.Colon);
    }

    private static bool IsConditionClause(ParseCursor cursor)
    {
      ParseCursor current = cursor.CurrentCursor();
      return current.IsKeyword(Keywords.なら) || current.IsKeyword(Keywords.でなければ) || current.IsKeyword(Keywords.のいずれか) || current.IsKeyword(Keywords.の場合) || IsAdnominalStart(cursor);
    }

    private static bool IsElseClause(ParseCursor cursor)
    {
      return cursor.IsKeyword(Keywords.でなければ) || cursor.IsKeyword(Keywords.他なら) || cursor.IsKeyword(Keywords.他でもし);
    }

    private static bool IsBlockBoundary(ParseCursor cursor)
    {
      return IsConditionClause(cursor) || IsOperandStart(cursor);
    }

    private bool IsTerminator(ParseCursor cursor)
    {
      return IsConditionClause(cursor) || IsStatementEnd(cursor) || cursor.IsToken<閉じ括弧字句>();
    }

    private static bool IsWordBoundary(ParseCursor cursor, ParamKind kind)
    {
      if (cursor.IsToken<一文字記号字句>() || cursor.IsToken<IOperator>() || cursor.IsPhraseType(PhraseTypes.カンマ字句) || cursor.IsWhiteSpace())
        return true;
      // Condition-end tokens break words everywhere except when reading a Body parameter.
      if (kind != ParamKind.Body && cursor.IsToken<条件末尾字句>())
        return true;
      return IsParticleEnd(cursor) || IsProcedureDeclaration(cursor);
    }

    private static bool IsDelimiter(ParseCursor cursor)
    {
      // IsDelimiter is the HeadAlt word boundary widened with particle, adnominal,
      // NotConditionEndToken, とは and とする tokens.
      return IsWordBoundary(cursor, ParamKind.HeadAlt) || cursor.IsToken<NotConditionEndToken>() || cursor.IsToken<助詞字句>() || cursor.IsToken<連体詞の字句>() || cursor.IsKeyword(Keywords.とは) || cursor.IsKeyword(Keywords.とする);
    }

    /// <summary>The word ends after the token at the cursor: a delimiter, a terminator, a verb or the end follows it.</summary>
    private bool EndsWordAfter(ParseCursor cursor)
    {
      ParseCursor next = cursor.Clone();
      return !next.TryAdvance() || IsDelimiter(next) || this.IsTerminator(next.CurrentCursor()) || next.IsToken<動詞字句>();
    }

    private bool IsProcedureStart(ParseCursor cursor)
    {
      return cursor.IsKeyword(Keywords.手順宣言) || cursor.IsKeyword(Keywords.時の手順);
    }

    /// <summary>
    /// 時の手順 always declares a procedure. 手順宣言 does so only when a colon phrase or a statement end
    /// follows, with any whitespace between. For example, 手順宣言 followed by spaces and a colon
    /// counts, while 手順宣言 at the very end of input does not.
    /// </summary>
    private static bool IsProcedureDeclaration(ParseCursor cursor)
    {
      if (cursor.IsKeyword(Keywords.時の手順))
        return true;
      if (!cursor.IsKeyword(Keywords.手順宣言))
        return false;
      ParseCursor next = cursor.Clone();
      if (!next.TryAdvance())
        return false;
      if (next.IsPhraseType(PhraseTypes.コロン字句) || IsStatementEnd(next))
        return true;
      while (next.IsWhiteSpace())
      {
        if (!next.TryAdvance())
          return false;
        if (next.IsPhraseType(PhraseTypes.コロン字句) || IsStatementEnd(next))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Reads a quoted block from its opening bracket. An Unknown-kind token at once gives an empty
    /// constant. A secondary Unknown gives a raw string through ParseStringConstant. Otherwise the
    /// loop gathers text into pieces and splits out embedded square brackets, and it ends at an
    /// Unknown-kind closing token. One text piece alone gives a 文字列定数句, and any other mix gives a
    /// 連結文字列句.
    /// </summary>
    private void ParseQuotedBlock(ParseCursor cursor, out IPhrase phrase, IVariableStore store)
    {
      PhraseCollection parts = new PhraseCollection();
      ParseCursor start = cursor.Clone();
      括弧字句 opening = cursor.CurrentToken() as 括弧字句;
      parts.Add(opening);
      cursor.TryMatchNextChoice(true);
      if (cursor.IsEnd())
      {
        phrase = this.CreateErrorPhraseUntilBoundary(cursor, start, StringTable.EmptyQuoteErrorTitle(), StringTable.EmptyQuoteErrorMessage(), store);
        return;
      }
      if (cursor.IsTokenKind(NodeKind.Unknown))
      {
        括弧字句 closing = cursor.CurrentToken() as 括弧字句;
        cursor.TryAdvance();
        parts.Add(closing);
        phrase = new 文字列定数句(opening, closing);
        return;
      }
      if (cursor.IsSecondaryKind(NodeKind.Unknown))
      {
        this.ParseStringConstant(cursor, start, parts, store, out phrase);
        return;
      }
      CodeRange range = cursor.CurrentToken().Range;
      StringBuilder text = null;
      int pieceCount = 0;
      do
      {
        if (cursor.IsTokenKind(NodeKind.Unknown) || cursor.IsSecondaryKind(NodeKind.Token))
        {
          // Pending text is flushed into a piece before an embedded bracket or the closing token,
          // and pieceCount counts these flushes.
          if (text != null)
          {
            if (text.Length > 0)
            {
              parts.Add(new 文字列字句片(text.ToString(), range));
              text = new StringBuilder();
              pieceCount++;
            }
            range = cursor.CurrentToken().Range;
          }
          if (cursor.IsTokenKind(NodeKind.Unknown))
            break;
          if (cursor.IsSecondaryKind(NodeKind.Token))
          {
            ParseCursor before = cursor.Clone();
            IPhrase embedded;
            // The errors met reading the bracket as a value are held, and told only when it is one: a bracket that is
            // a character of the text (「//本[@貸出='可']/題」) holds no error of the script.
            ScriptErrorHandler handler = errorHandler;
            System.Collections.Generic.List<Action> held = new System.Collections.Generic.List<Action>();
            errorHandler = (code, message, point) => { held.Add(() => handler?.Invoke(code, message, point)); return true; };
            bool read = this.ParseSquareBrackets(cursor, out embedded, store, true);
            // The original handler is restored before the held calls are replayed, so each
            // replayed call reaches that original handler.
            errorHandler = handler;
            if (read)
            {
              held.ForEach(tell => tell());
              range = embedded.Range;
              parts.Add(embedded);
            }
            else
            {
              // A bracket with no partner is a character of the text.
              cursor.CopyStateFrom(before);
              if (text == null)
                text = new StringBuilder();
              text.Append(cursor.CurrentToken().Text);
              cursor.TryMatchNextChoice(true);
            }
          }
        }
        else
        {
          if (text == null)
            text = new StringBuilder();
          Token token = cursor.CurrentToken();
          range = token.Range;
          text.Append(token.Text);
          cursor.TryMatchNextChoice(true);
        }
      }
      while (!cursor.IsEnd());
      // Reaching the end of input without an Unknown-kind token means the block never closed.
      if (!cursor.IsTokenKind(NodeKind.Unknown))
      {
        phrase = this.CreateErrorPhraseUntilBoundary(cursor, start, StringTable.UnclosedQuoteErrorTitle(), StringTable.UnclosedStringMessage() + ParseErrorPhrase.UnclosedHint, store);
        return;
      }
      括弧字句 closingToken = cursor.CurrentToken() as 括弧字句;
      cursor.TryAdvance();
      parts.Add(closingToken);
      // For "abc", parts are the opening, one piece and the closing, which gives a plain constant.
      // A block holding only an embedded bracket also has three parts, but pieceCount is 0, so it
      // becomes a 連結文字列句.
      if (parts.Count == 3 && pieceCount == 1)
      {
        phrase = new 文字列定数句(parts[0], parts[1], parts[2]);
        return;
      }
      phrase = new 連結文字列句(parts);
    }

    /// <summary>
    /// Reads a raw string. The second opener token joins the opening bracket already in parts, and
    /// content runs until two or more Unknown-kind tokens appear together. The last two tokens of
    /// that run close the string, and any earlier ones become text. For example, x followed by U1
    /// U2 U3 gives the text x plus U1, with U2 and U3 as the closing. A lone Unknown-kind token is
    /// kept as text.
    /// </summary>
    private void ParseStringConstant(
      ParseCursor cursor,
      ParseCursor start,
      PhraseCollection parts,
      IVariableStore store,
      out IPhrase phrase)
    {
      parts.Add(cursor.CurrentToken());
      CodeRange range = cursor.CurrentToken().Range;
      cursor.TryMatchNextChoice(true);
      StringBuilder text = new StringBuilder();
      PhraseCollection closing = this.NewPhraseCollection();
      IPhrase content;
      while (!cursor.IsEnd())
      {
        if (cursor.IsTokenKind(NodeKind.Unknown))
        {
          IPhrase first = cursor.CurrentToken();
          cursor.TryAdvance();
          if (cursor.IsTokenKind(NodeKind.Unknown))
          {
            IPhrase second = cursor.CurrentToken();
            cursor.TryAdvance();
            while (cursor.IsTokenKind(NodeKind.Unknown))
            {
              text.Append(first.Text);
              first = second;
              second = cursor.CurrentToken();
              cursor.TryAdvance();
            }
            closing.Add(first);
            closing.Add(second);
            break;
          }
          text.Append(first.Text);
        }
        else
        {
          text.Append(cursor.CurrentToken().Text);
          cursor.TryMatchNextChoice(true);
        }
      }
      // No closing pair was found before the input ended, so an unclosed raw-string error is
      // returned.
      if (closing.Count == 0)
      {
        phrase = this.CreateErrorPhraseUntilBoundary(cursor, start, StringTable.UnclosedRawStringErrorTitle(), StringTable.UnclosedStringMessage() + ParseErrorPhrase.UnclosedHint, store);
        return;
      }
      content = new 文字列字句片(text.ToString(), range);
      phrase = new 文字列定数句(parts.GetCombinedPhrase(), content, closing.GetCombinedPhrase());
    }

    /// <summary>
    /// Reads a square bracket after its opening token. A single token followed by a Token-kind
    /// token gives a bracket around that text. A Token-kind token that is not followed by another
    /// gives a bracket of that token alone. Anything else goes through a noun phrase, or through an
    /// error phrase up to a Token-kind token. Input that ends early, or that never reaches a
    /// Token-kind token, returns false with a null phrase.
    /// </summary>
    private bool ParseSquareBrackets(ParseCursor cursor, out IPhrase phrase, IVariableStore store, bool keepWhiteSpace)
    {
      括弧字句 opening = (括弧字句)cursor.CurrentToken();
      cursor.TryAdvance();
      PhraseCollection contents;
      if (cursor.IsSecondaryKind(NodeKind.Unknown) || cursor.IsTokenKind(NodeKind.Unknown))
      {
        ParseCursor before = cursor.Clone();
        Token text = cursor.CurrentToken();
        if (!cursor.TryAdvance())
        {
          phrase = null;
          return false;
        }
        if (cursor.IsTokenKind(NodeKind.Token))
        {
          phrase = new 四角囲い句(opening, new 文字列字句片(text), cursor.CurrentToken());
        }
        else
        {
          phrase = null;
          // The cursor is rewound to the first inner token, which the general path below then
          // reads.
          cursor.CopyStateFrom(before);
        }
      }
      else if (cursor.IsSecondaryKind(NodeKind.Token))
      {
        Token text = cursor.CurrentToken();
        ParseCursor before = cursor.Clone();
        if (!cursor.TryAdvance())
        {
          phrase = null;
          return false;
        }
        if (cursor.IsTokenKind(NodeKind.Token))
        {
          phrase = new 四角囲い句(opening, new 文字列字句片(text), cursor.CurrentToken());
        }
        else
        {
          cursor.CopyStateFrom(before);
          phrase = null;
        }
      }
      else if (cursor.IsTokenKind(NodeKind.Token))
      {
        Token text = cursor.CurrentToken();
        // keepWhiteSpace chooses the same stepping the quoted-block text uses, instead of
        // TryAdvance.
        if (keepWhiteSpace)
          cursor.TryMatchNextChoice(true);
        else
          cursor.TryAdvance();
        if (cursor.IsTokenKind(NodeKind.Token))
        {
          phrase = new 四角囲い句(opening, new 文字列字句片(text), cursor.CurrentToken());
        }
        else
        {
          phrase = new 四角囲い句(opening, text);
          return true;
        }
      }
      else
      {
        if (cursor.IsEnd())
        {
          phrase = null;
          return false;
        }
        phrase = null;
      }
      // This is reached with the closing token current after a two-token match, and the cursor
      // steps over it.
      if (cursor.IsTokenKind(NodeKind.Token))
      {
        if (keepWhiteSpace)
          cursor.TryMatchNextChoice(true);
        else
          cursor.TryAdvance();
        return true;
      }
      contents = this.NewPhraseCollection();
      this.CollectLeadingTrivia(cursor, contents);
      if (!cursor.IsTokenKind(NodeKind.Token))
      {
        IPhrase inner;
        this.ParseNounPhrase(cursor, out inner, store, false);
        if (inner != null)
          contents.Add(inner);
      }
      this.CollectLeadingTrivia(cursor, contents);
      if (!cursor.IsEnd() && cursor.IsTokenKind(NodeKind.Token))
      {
        phrase = new 四角囲い句(opening, contents.ToArray(), cursor.CurrentToken());
        if (keepWhiteSpace)
          cursor.TryMatchNextChoice(true);
        else
          cursor.TryAdvance();
      }
      else
      {
        // Unparsed contents are gathered to the next Token-kind token. If one is found, the
        // bracket wraps an error phrase. If not, the read fails.
        this.CollectUntilDelimiter(cursor, store, contents, NodeKind.Token);
        if (cursor.IsTokenKind(NodeKind.Token))
        {
          phrase = new 四角囲い句(opening, this.CreateParseErrorPhrase(StringTable.BracketErrorTitle(), StringTable.BracketErrorMessage() + ParseErrorPhrase.DefaultHint, store, contents.ToArray()), cursor.CurrentToken());
          cursor.TryAdvance();
        }
        else
        {
          phrase = null;
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Each step takes a noun phrase when one parses, and otherwise a single token. Trivia is kept
    /// after each step, and the loop stops at a statement end or a token of the given kind.
    /// </summary>
    private void CollectUntilDelimiter(ParseCursor cursor, IVariableStore store, PhraseCollection phrases, NodeKind kind)
    {
      while (!IsStatementEnd(cursor.CurrentCursor()) && !cursor.IsTokenKind(kind))
      {
        IPhrase noun;
        if (this.ParseNounPhrase(cursor, out noun, store, false))
        {
          phrases.Add(noun);
        }
        else
        {
          phrases.Add(cursor.CurrentToken());
          cursor.TryAdvance();
        }
        this.CollectLeadingTrivia(cursor, phrases);
      }
    }

    /// <summary>
    /// Gathers the tokens after the opening quote until a closing quote or a Colon-kind token. It
    /// fails on a line break, at end of input, when the closing token fits none of the accepted
    /// kinds, or when nothing lies between the quotes. A failure leaves the cursor where the scan
    /// stopped, so callers rewind on their own.
    /// </summary>
    private bool ParseDoubleQuoted(ParseCursor cursor, out DoubleQuotedPhrase quoted)
    {
      括弧字句 opening = cursor.CurrentToken() as 括弧字句;
      cursor.TryAdvance();
      if (cursor.IsEnd())
      {
        quoted = null;
        return false;
      }
      bool flag = true;
      PhraseCollection phraseCollection = new PhraseCollection();
      do
      {
        if (cursor.IsSecondaryKind(NodeKind.DoubleQuote) || cursor.IsTokenKind(NodeKind.DoubleQuote) || cursor.IsTokenKind(NodeKind.Colon))
          break;
        if (cursor.IsEnd() || cursor.IsLineBreak())
        {
          flag = false;
          break;
        }
        phraseCollection.Add(cursor.CurrentToken());
        cursor.TryAdvance();
      }
      while (!cursor.IsEnd());
      if (!flag)
      {
        quoted = null;
        return false;
      }
      if (!cursor.IsTokenKind(NodeKind.DoubleQuote) && !cursor.IsSecondaryKind(NodeKind.DoubleQuote) && !cursor.IsSecondaryKind(NodeKind.Colon) || phraseCollection.Count == 0)
      {
        quoted = null;
        return false;
      }
      括弧字句 closing = cursor.CurrentToken() as 括弧字句;
      cursor.TryAdvance();
      // The inner tokens are combined into one phrase through PPhrase.CreatePhrase, set between
      // the opening and closing tokens.
      quoted = new DoubleQuotedPhrase(opening, PPhrase.CreatePhrase(phraseCollection.ToArray()), closing);
      return true;
    }
  }
}
