/*
 * Walks a source string token by token, keeping the position, the current line and its start, the
 * current token and the rules that matched there. TryAdvance commits the pending token, which
 * moves the position and the line bookkeeping. It then lets TokenMatcher collect candidate rules
 * at the new position and has the primary rule set the token through SetCurrentToken. Lookahead
 * works on clones, and CopyStateFrom adopts a clone's progress when it is wanted. Query methods
 * either test the current token or re-lex the same text as a requested type through the candidates
 * left by the last advance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

using Landero;
using Landero.Model;
using Landero.Model.Phrase;

namespace App.Delegates
{
	/// <summary>
	///		字句解析に使用するアイテムを表します。
	/// </summary>
	internal class ParseCursor 
	{ 
		#region 構築

		/// <summary>
		///		字句解析クラスと解析する文字列を指定して、
		///		<see cref="ParseCursor"/> クラスのインスタンスを構築します。
		/// </summary>
		/// <param name="processor">
		///		使用する字句解析クラス。
		/// </param>
		/// <param name="plain">
		///		解析する文字列全文。
		/// </param>
		internal ParseCursor(TokenMatcher processor, string plain)
		{
			// A leading U+FEFF byte order mark is stepped over so it never reaches a rule; row and
			// rowIndex stay at zero.
			Source = plain;
			this.Matcher = processor;
			if(plain.Length > 0 && plain[0] == '\uFEFF')
			{
				Step();
			}
		}

		#endregion
		#region 利用

		/// <summary>
		///		文字列の字句解析を行います。
		/// </summary>
		/// <returns>
		///		成功した場合 true。
		/// </returns>
		public bool ReadNextToken()
		{ lexical = null; return TryAdvance(); }

		/// <summary>
		///		現在の字句を確定して、次の字句の字句解析を行います。
		/// </summary>
		/// <returns>
		///		成功した場合 true。
		/// </returns>
		public bool TryAdvance()
		{
			// CommitToken must run before lexical is cleared, because it reads the pending token's
			// length and range to move position and the line bookkeeping.
			if (lexical != null)
			{
				CommitToken();
			}
			lexical = null;
			nextLex = null;
			// At the end of Source the cursor only sets last; the code below then empties the
			// candidates and returns false.
			if (position == Source.Length)
			{
				last = true;
			}
			else if (Matcher.MatchCandidates(this, lexs, out parsLex, out count))
			{
				ApplyRule();
				// phraseBuilding is null at the start and after CommitToken crosses onto a new
				// row, so it is seeded from the first token of each row: that token's text if it
				// is whitespace, otherwise an empty string.
				if(phraseBuilding == null)
				{
					phraseBuilding = (lexical.PhraseType == PhraseTypes.空白字句) ? lexical.Text : string.Empty;
				}
				return true;
			}
			lexs.Clear();
			parsLex = null;
			if (phraseBuilding == null)
			{
				phraseBuilding = string.Empty;
			}
			return false;
		}

		/// <summary>
		///		文字列の字句解析を行います。
		/// </summary>
		/// <param name="acceptsError">
		///		エラーを受け入れるか。
		/// </param>
		/// <returns>
		///		成功した場合 true。
		/// </returns>
		public bool TryMatchNextChoice(bool acceptsError)
		{
			// Same flow as TryAdvance, but the matcher consults only the bracket rules, so any
			// other text up to the next bracket comes back as one token.
			if (lexical != null)
			{
				CommitToken();
			}
			lexical = null;
			nextLex = null;
			if (position == Source.Length)
			{
				last = true;
				lexical = null;
				return false;
			}

			IOperandMatcher lex;
			// The matched rule becomes the sole candidate and parsLex, so later MatchKeyword,
			// MatchPhrase and HasNextToken calls consult only that rule.
			if (Matcher.TryMatchKeywords(this, acceptsError, out lex))
			{
				lexs.Clear();
				lexs.Add(lex);
				parsLex = lex;
				ApplyRule();
				if (phraseBuilding == null)
				{
					phraseBuilding = (lexical.PhraseType == PhraseTypes.空白字句) ? lexical.Text : string.Empty;
				}
				return true;
			}
			else if (phraseBuilding == null)
			{
				phraseBuilding = string.Empty;
			}
			return false;
		}

		/// <summary>
		///		空白の字句が現れるまで読み進めます。
		/// </summary>
		/// <returns>
		///		読み進めた元の文字列。
		/// </returns>
		internal string ReadUntilWhitespace()
		{
			// Clearing lexical keeps the next TryAdvance from committing a token on top of the raw
			// text skipped here.
			lexical = null;
			nextLex = null;
			var posi = position;
			// Position moves to the first index where WhitespaceRules matches, or to the end, and
			// row and rowIndex are not updated; for example, if it first matches at index 3 of
			// "abc def" from position 0, "abc" is returned and position becomes 3.
			SkipUntil(global::Rules.WhitespaceRules.Instance, Source, ref position);
			if (position == Source.Length)
			{
				last = true;
			}
			lexs.Clear();
			parsLex = null;
			var move = position - posi;
			return Source.Substring(posi, move);
		}

		/// <summary>
		///		空白・改行の字句が現れるまで読み進めます。
		/// </summary>
		/// <returns>
		///		読み進めた元の文字列。
		/// </returns>
		internal string ReadUntilBoundary()
		{
			lexical = null;
			nextLex = null;
			var posi = position;
			// Stops at the first index where either whitespace rule matches; the line bookkeeping
			// is left unchanged, as in ReadUntilWhitespace.
			SkipToBoundary(Source, ref position);
			if (position == Source.Length)
			{
				last = true;
			}
			lexs.Clear();
			parsLex = null;
			var move = position - posi;
			return Source.Substring(posi, move);
		}

		/// <summary>
		///		指定位置以降を、指定した字句解析クラスが一致する位置まで飛ばします。
		/// </summary>
		/// <param name="matcher">
		///		一致を検査する字句解析クラス。
		/// </param>
		/// <param name="plain">
		///		解析する文字列全文。
		/// </param>
		/// <param name="position">
		///		検査する <paramref name="plain"/> の中の開始する位置。
		/// </param>
		internal static void SkipUntil(IOperandMatcher matcher, string plain, ref int position)
		{
			// Moves one character at a time and stops at the first position where the matcher
			// reports a positive length, leaving position on the start of that match, not after
			// it; with no match it ends at plain.Length.
			while (position < plain.Length)
			{
				var size = matcher.IndexOfOperand(plain, position, null);
				if (size > 0)
				{
					break;
				}
				position++;
			}
		}

		/// <summary>
		///		指定位置以降の非空白・非改行の字句を飛ばします。
		/// </summary>
		/// <param name="plain">
		///		解析する文字列全文。
		/// </param>
		/// <param name="position">
		///		検査する <paramref name="plain"/> の中の開始する位置。
		/// </param>
		internal static void SkipToBoundary(string plain, ref int position)
		{
			while (position < plain.Length)
			{
				// Either whitespace rule ends the skip, and the text they match is not consumed.
				var size = global::Rules.WhitespaceRules.Instance.IndexOfOperand(plain, position, null);
				if (size > 0)
				{
					break;
				}
				size = global::Rules.WhitespaceRule.Instance.IndexOfOperand(plain, position, null);
				if (size > 0)
				{
					break;
				}
				position++;
			}
		}

		/// <summary>
		///		現在の状態を複製した <see cref="ParseCursor"/> のインスタンスを作成します。
		/// </summary>
		public ParseCursor Clone()
		{
			// The constructor's byte order mark step is overwritten by the copied position. Unlike
			// CopyStateFrom, match and count are not copied and stay zero in the clone. The
			// candidate list is copied into the clone's own list, while the current token object
			// is shared.
			var clone = new ParseCursor(Matcher, Source);
			clone.position = position;
			clone.row = row;
			clone.rowIndex = rowIndex;
			clone.Column = Column;
			clone.lexical = lexical;
			clone.ReplaceCandidates(lexs);
			clone.parsLex = parsLex;
			clone.phraseBuilding = phraseBuilding;
			clone.last = last;
			clone.nextLex = nextLex;
			return clone;
		}

		/// <summary>
		///		指定字句解析クラスの状態を写し取ります。
		/// </summary>
		/// <param name="lex">
		///		写し元の字句解析クラス。
		/// </param>
		public void CopyStateFrom(ParseCursor lex)
		{
			// Adopts the progress of a lookahead clone; every cursor field is copied, including
			// match and count, except Source and Matcher.
			position = lex.position;
			row = lex.row;
			rowIndex = lex.rowIndex;
			Column = lex.Column;
			lexical = lex.lexical;
			ReplaceCandidates(lex.lexs);
			parsLex = lex.parsLex;
			match = lex.match;
			nextLex = lex.nextLex;
			count = lex.count;
			phraseBuilding = lex.phraseBuilding;
			last = lex.last;
		}
		#endregion
		#region 取得

		/// <summary>
		///		解析してきた字句が指定した種類の区切り字句である場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsTokenKind(NodeKind kind)
		{
			// Only a closing-bracket token can match here; any other token, or none, gives false.
			return lexical is 閉じ括弧字句 token && token.GetKind() == kind;
		}

		/// <summary>
		///		解析してきた字句が指定した種類の括弧字句である場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsSecondaryKind(NodeKind kind)
		{
			// Only an opening-bracket token can match here.
			return lexical is 開き括弧字句 token && token.GetKind() == kind;
		}

		/// <summary>
		///		解析してきた字句が指定語句と等しい場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsKeyword(Keywords condition)
		{
			return lexical is IKeywordToken a && a.Keyword == condition;
		}

		/// <summary>
		///		解析してきた字句が指定字句種類と等しい場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsPhraseType(PhraseTypes condition)
		{
			return (lexical != null) && (lexical.PhraseType == condition);
		}

		/// <summary>
		///		解析してきた字句が指定比較演算型と等しい場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsOperator(OperatorTypes condition)
		{
			return (lexical is ICompareOperator b) && (b.CompareType == condition);
		}

		/// <summary>
		///		解析してきた字句が指定する型に一致する場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool IsToken<TToken>() where TToken : IToken
		{
			return lexical is TToken;
		}

		/// <summary>
		///		解析してきた字列が指定する連続型に一致する場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool MatchPair<TToken, TNext>() where TToken : IToken where TNext : IToken
		{
			// The lookahead happens on clones, so this cursor's position does not move; the clone
			// advanced past whitespace is kept in nextLex for reuse until the next advance clears
			// it.
			ParseCursor lex;

			if (nextLex != null)
			{
				if (nextLex.IsToken<TToken>() == false)
				{
					return false;
				}
				lex = nextLex.Clone();
			}
			else if (IsToken<TToken>())
			{
				lex = Clone();
			}
			else if (IsWhiteSpace())
			{
				// Starting on whitespace, a clone is advanced past every whitespace token, so
				// nextLex ends on the first token that is not whitespace.
				nextLex = Clone();
				do
				{
					nextLex.TryAdvance();
				}
				while (nextLex.IsWhiteSpace());
				if (nextLex.IsToken<TToken>() == false)
				{
					return false;
				}

				lex = nextLex.Clone();
			}
			else
			{
				return false;
			}
			// The token after TToken, skipping whitespace, must be TNext; reaching the end before
			// it gives false.
			if (lex.TryAdvance() == false)
			{
				return false;
			}
			while (lex.IsWhiteSpace())
			{
				lex.TryAdvance();
			}
			return lex.IsToken<TNext>();
		}

		/// <summary>
		///		解析してきた字列が指定する可能性がある語句で始まる可能性が
		///		ある場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool ConsumeKeyword(Keywords condition)
		{
			if (last)
			{
				return false;
			}
			// Only a ScopeRegistry candidate can answer; the first one that matches rewrites this
			// cursor's token through ScanKeywords, so a true result changes the current token.
			var parse = false;
			// 解析をできるかどうかを確認
			for (var i = 0; i < lexs.Count; i++)
			{
				if (lexs[i] is global::Rules.ScopeRegistry registry && registry.MatchesKeywords(this, condition, -1))
				{
					registry.ScanKeywords(this, condition, -1);
					parse = true;
					break;
				}
			}
			return parse;
		}

		/// <summary>
		///		解析してきた字列が指定する型の先頭に一致する場合に true。
		/// </summary>
		[DebuggerStepThrough]
		internal bool ConsumeToken<TToken>() where TToken : IToken
		{
			if (last)
			{
				return false;
			}
			// A token already of type TToken counts as a match. Otherwise the first candidate that
			// accepts the type re-lexes this cursor as TToken, so the order MatchCandidates gave
			// lexs decides which rule wins.
			if (lexical is TToken)
			{
				return true;
			}
			// 解析できる場合
			bool canParse = false;
			Type type = typeof(TToken);
			for (int i = 0; i < lexs.Count; i++)
			{
				if (lexs[i].CanAccept(this, type) == true)
				{
					lexs[i].CanAcceptAs(this, type);
					canParse = true;
					break;
				}
			}
			return canParse;
		}

		/// <summary>
		///		解析してきた字列が指定する型の先頭に一致する場合に、
		///		その位置まで解析した複製を返します。
		/// </summary>
		[DebuggerStepThrough]
		internal ParseCursor MatchAhead<TToken>() where TToken : IToken
		{
			if (last)
			{
				return null;
			}
			// Same search as ConsumeToken, but the re-lex happens on a clone and this cursor is
			// unchanged; null means no candidate accepts TToken or the input has ended.
			if (lexical is TToken)
			{
				return Clone();
			}

			ParseCursor next = null;
			Type type = typeof(TToken);
			for (int i = 0; i < lexs.Count; i++)
			{
				if (lexs[i].CanAccept(this, type) == true)
				{
					next = Clone();
					lexs[i].CanAcceptAs(next, type);
					break;
				}
			}

			return next;
		}
		/// <summary>
		/// When the primary rule is a ScopeRegistry, it checks the keyword at offset match and on
		/// success rescans this cursor as that keyword; otherwise only the current token is
		/// compared.
		/// </summary>
		internal bool MatchKeyword(Keywords condition)
		{
			if (last)
			{
				return false;
			}
			if (parsLex is global::Rules.ScopeRegistry l)
			{
				if (l.MatchesKeywords(this, condition, match) == false)
				{
					return false;
				}
				l.ScanKeywords(this, condition, match);
				return true;
			}
			return this.IsKeyword(condition);
		}
		/// <summary>
		/// Same as MatchKeyword, but for a phrase type.
		/// </summary>
		internal bool MatchPhrase(PhraseTypes condition)
		{
			if (last)
			{
				return false;
			}
			if (parsLex is global::Rules.ScopeRegistry l)
			{
				if (l.MatchesPhrase(this, condition, match) == false)
				{
					return false;
				}
				l.ScanPhrase(this, condition, match);
				return true;
			}
			return this.IsPhraseType(condition);
		}
		/// <summary>
		/// With a ScopeRegistry as primary rule, both the check and the rescan must succeed; the
		/// rescan runs only after the check returns true, because &amp;&amp; short-circuits.
		/// </summary>
		internal bool HasNextToken<TToken>() where TToken : IToken
		{
			if (last)
			{
				return false;
			}
			if (lexical is TToken)
			{
				return true;
			}
			if (parsLex is global::Rules.ScopeRegistry l)
			{
				return (l.MatchesWithin(this, typeof(TToken), match) && l.ScanWithin(this, typeof(TToken), match));
			}
			return this.IsToken<TToken>();
		}
		#endregion
		#region 設定

		internal void SetCurrentToken(Token lexicalAccepted)
		{
			// A null token is rejected with an ArgumentException whose texts come from the string
			// table.
			if (lexicalAccepted == null)
			{
				throw new ArgumentException(global::Resources.StringTable.GetString749(), global::Resources.StringTable.GetString750());
			}
			lexical = lexicalAccepted;
			// A token without a range gets one here: line Line()+1 (one-based), the current Column
			// and position, and TextLength characters.
			if(lexicalAccepted.Range.IsEmpty)
			{
				lexicalAccepted.Range = new CodeRange(new CodePosition(this.Line() + 1, this.ColumnInLine(), position), lexicalAccepted.TextLength);
			}
		}

		/// <summary>
		///		現在の読み込み済みテキストのインデックスを進めます。
		/// </summary>
		internal void CommitToken()
		{
			// position moves past the token even when it carries no range; only the line
			// bookkeeping below is skipped then.
			position += lexical.TextLength;
			if (lexical.Range.IsEmpty)
			{
				return;
			}
	
			// Range.End.LineNo is one-based and row is zero-based; a line-break token ends on its
			// own line, so one more is added to land on the following row.
			var newRow = lexical.Range.End.LineNo - 1;
			if (lexical.PhraseType == PhraseTypes.改行字句)
			{
				newRow++;
			}
			if (row != newRow)
			{
				row = newRow;
				// After a line break the new line starts at position; otherwise Range.End.Row is
				// subtracted from position to get the start of the token's last line, e.g.
				// position 20 and End.Row 4 give rowIndex 16.
				if (lexical.PhraseType == PhraseTypes.改行字句)
				{
					rowIndex = position;
				}
				else
				{
					rowIndex = position - lexical.Range.End.Row;
				}
				// Clearing phraseBuilding makes the next TryAdvance seed it again for the new row.
				phraseBuilding = null;
			}
		}

		/// <summary>
		///		現在の読み込み済みテキストのインデックスを一字進めます。
		/// </summary>
		internal void Step()
		{
			// Only the index moves; a caller stepping over a newline must call NewLine itself, as
			// TryMatchSingle does.
			position++;
		}

		/// <summary>
		///		現在の行を進めます。
		/// </summary>
		internal void NewLine()
		{
			// rowIndex takes the current position, so this is called after stepping past the
			// newline character.
			row++;
			rowIndex = position;
		}

		/// <summary>
		///		行番号と行の開始位置を指定して設定します。
		/// </summary>
		/// <param name="row">
		///		行番号。
		/// </param>
		/// <param name="rowIndex">
		///		行の開始位置。
		/// </param>
		internal void SetLocation(int row, int rowIndex)
		{
			this.row = row;
			this.rowIndex = rowIndex;
			// Column is derived as position minus the line start, counted from zero.
			this.Column = position - rowIndex;
		}

		/// <summary>
		///		空白・改行を読み飛ばした位置の字句解析クラスを取得します。
		/// </summary>
		internal ParseCursor CurrentCursor()
		{
			{
				// Without whitespace at the cursor, this cursor itself is returned; otherwise a
				// clone advanced past the whitespace is built once and cached in nextLex, which
				// the advancing methods clear.
				if (nextLex == null)
				{
					if (IsWhiteSpace() == false)
					{
						return this;
					}
					nextLex = Clone();
					do
					{
						nextLex.TryAdvance();
					}
					while (nextLex.IsWhiteSpace());
				}
				return nextLex;
			}
		}

		#endregion
		#region プロパティ

		/// <summary>
		///		現在解析した字句を取得します。
		/// </summary>
		public Token CurrentToken() => lexical;

		/// <summary>
		///		解析を終了したかを示す値を取得します。
		/// </summary>
		public bool IsEnd() => last;

		/// <summary>
		///		現在の行番号を取得します。
		/// </summary>
		public int Line() => row;

		/// <summary>
		///		行の中の現在の桁位置を取得します。
		/// </summary>
		public int ColumnInLine() => Column;

		/// <summary>
		///		現在の行の開始位置を取得します。
		/// </summary>
		internal int LineStart => rowIndex;

		/// <summary>
		///		改行字句にあるかを示す値を取得します。
		/// </summary>
		public bool IsLineBreak() => IsToken<改行字句>();

		/// <summary>
		///		現在の読み込み位置を取得します。
		/// </summary>
		internal int Position() => position;

		/// <summary>
		///		未知語として解析した文字数を取得します。
		/// </summary>
		internal int UnknownLength() => count;

		/// <summary>
		///		未知語として解析した文字数を指定して設定します。
		/// </summary>
		internal void SetUnknownLength(int length)
		{
			count = length;
		}

		/// <summary>
		///		次の <see cref="TryAdvance()"/> で解析するかもしれない
		///		字句解析クラスのリストを置き換えます。
		/// </summary>
		private void ReplaceCandidates(List<IOperandMatcher> lexs)
		{
			// The entries are copied into this cursor's own list, so two cursors never share one
			// list object.
			this.lexs.Clear();
			this.lexs.AddRange(lexs);
		}

		/// <summary>
		///		単語を組み立てるときの文字列を取得します。
		/// </summary>
		internal string PendingText => phraseBuilding;

		/// <summary>
		///		空白・改行の字句解析の途中であるならば true を返します。
		/// </summary>
		public bool IsWhiteSpace() => (lexical != null) && PPhrase.IsWhiteSpace(lexical);
		#endregion
		#region オーバーライド

		/// <summary>
		///		字句解析クラスに現在の情報を文字列で出力します。
		/// </summary>
		public override string ToString()
		{
			// row is zero-based, so one is added for display.
			if (last)
			{
				return string.Format(global::Resources.StringTable.GetString751(), this.row + 1, this.Column);
			}
			else if (IsPhraseType(PhraseTypes.改行字句))
			{
				return string.Format(global::Resources.StringTable.GetString752(), this.row + 1, this.Column);
			}
			return string.Format(global::Resources.StringTable.GetString753(), lexical.Text, lexical.Range);
		}
		#endregion
		#region メソッド

		/// <summary>
		///		選ばれた字句解析クラスで現在の字句を解析します。
		/// </summary>
		internal bool ApplyRule()
		{
			// Needs parsLex set by an earlier candidate match; at the end it returns false without
			// calling the rule.
			if (last)
			{
				return false;
			}
			return parsLex.Accepts(this);
		}

		/// <summary>
		///		指定した種類に分類する字句解析を行います。
		/// </summary>
		/// <param name="types">
		///		分類する型のリスト。
		/// </param>
		internal bool MatchTypes(Type[] types)
		{
			// Picks, across all candidates and all requested types, the rule and type with the
			// longest match at position; ties keep the earlier one. For example, candidate A
			// matching 2 characters as X and B matching 3 as Y leads to B re-lexing this cursor as
			// Y. The local count hides the field count.
			IOperandMatcher defaultLex = null;
			int count = 0;
			Type defaultResult = null;
			foreach (var lex in lexs)
			{
				// A ScopeRegistry chooses the type itself through MatchAny; other rules are asked
				// about each type in turn.
				if (lex is global::Rules.ScopeRegistry l)
				{
					if (l.MatchAny(this, types, out var registryResult))
					{
						var size = lex.IndexOfOperand(Source, position, registryResult);
						if (size > count)
						{
							count = size;
							defaultLex = lex;
							defaultResult = registryResult;
						}
					}
				}
				else
				{
					foreach (var type in types)
					{
						if (lex.CanAccept(this, type))
						{
							var size = lex.IndexOfOperand(Source, position, type);
							if (size > count)
							{
								count = size;
								defaultLex = lex;
								defaultResult = type;
							}
						}
					}
				}
			}
			// When nothing matches, false is returned and the current token is left as it was.
			if (defaultLex == null)
			{
				return false;
			}
			return defaultLex.CanAcceptAs(this, defaultResult);
		}

		/// <summary>
		///		指定文字列の地点まで解析できるか検査します。
		/// </summary>
		internal bool MatchText(string aimed)
		{
			if (last)
			{
				return false;
			}
			// A current token with exactly the aimed text succeeds without lookahead.
			if (lexical.Text == aimed)
			{
				return true;
			}

			ParseCursor copied = Clone();
			StringBuilder str = new StringBuilder();
			// Texts of successive tokens are joined on a clone until at least aimed.Length
			// characters are gathered or the input ends. For aimed "ab", tokens "a" and "b" give a
			// hit, while "a" and "bc" give "abc" and fail.
			while (str.Length < aimed.Length)
			{
				str.Append(copied.CurrentToken().Text);
				if (copied.TryAdvance() == false)
				{
					break;
				}
			}

			var hit = str.ToString() == aimed;
			if (hit)
			{
				// On a hit, the current token is replaced by one unknown-word token for the whole
				// aimed text; the clone is discarded, so position is unchanged until the next
				// commit.
				lexical = new 未知語字句(aimed);
				SetCurrentToken(lexical);
			}
			return hit;
		}

		/// <summary>
		///		現在獲得した文字列に指定文字列がどの程度一致しているか評価します。
		/// </summary>
		internal PrefixMatch ComparePrefix(string condition)
		{
			// For phraseBuilding "ab": "ab" is Exact, "abc" Partial, "a" Exceeds and "x" None. An
			// empty phraseBuilding makes every non-empty condition Partial.
			if (phraseBuilding == condition)
			{
				return PrefixMatch.Exact;
			}
			if (condition.StartsWith(phraseBuilding))
			{
				return PrefixMatch.Partial;
			}
			if (phraseBuilding.StartsWith(condition))
			{
				return PrefixMatch.Exceeds;
			}
			return PrefixMatch.None;
		}
		#endregion
		#region フィールド
		internal readonly string Source;
		internal readonly TokenMatcher Matcher;
		private Token lexical;
		/// <summary>
		/// Index into Source of the start of the current token, which is not yet committed.
		/// </summary>
		private int position;
		/// <summary>
		/// Zero-based line number; rowIndex is the index of that line's first character.
		/// </summary>
		private int row;
		private int rowIndex;
		internal int Column;
		/// <summary>
		/// Set once the end of Source is reached; most queries then return false.
		/// </summary>
		private bool last;
		/// <summary>
		/// Rule chosen as primary by the last candidate match; match is the offset handed to its
		/// ScopeRegistry checks.
		/// </summary>
		private IOperandMatcher parsLex;
		private int match;
		/// <summary>
		/// Length of the unknown run found by the last candidate match.
		/// </summary>
		private int count;
		private string phraseBuilding;
		/// <summary>
		/// Cached clone past whitespace, built by CurrentCursor and MatchPair.
		/// </summary>
		private ParseCursor nextLex;
		/// <summary>
		/// Candidate rules at the current position, with the longest match first.
		/// </summary>
		private readonly List<IOperandMatcher> lexs = new List<IOperandMatcher>();
		#endregion
	}
}
