/*
 * Builds the ordered rule lists used to split source text and does the matching that ParseCursor
 * asks for. The full list holds single-character symbol rules, whitespace rules, a comparison rule
 * and a ScopeRegistry of keywords, particles and other words; a second, static list holds only
 * bracket rules. MatchCandidates, used by TryAdvance, gathers the rules matching at the cursor
 * with the longest first, and falls back to an unknown token for text no rule claims.
 * TryMatchKeywords, used by TryMatchNextChoice, swaps in the bracket list and sets the token and
 * its range directly. In both paths, a digit at the start picks a number rule instead of the
 * symbol and keyword rules.
 */
using System;
using System.Collections.Generic;
using Landero;
using Landero.Model;

namespace App.Delegates
{
	/// <summary>
	///		字句分解に使用するクラスを表します。
	/// </summary>
	internal class TokenMatcher 
	{
		#region 構築
		/// <summary>
		///		標準の字句分類を行う <see cref="TokenMatcher"/> のインスタンスを構築します。
		/// </summary>
		internal TokenMatcher()
		{
			// Order matters: FindLongestMatch keeps the earlier rule when lengths tie, and
			// MatchCandidates stops scanning rules at the first single-character rule that
			// matches, so rules listed after it are not tried at that position.
			lexs = new List<IOperandMatcher>();
			lexs.Add(new global::Converters.TokenRule<カンマ字句>(CharacterTables.CommaChars));
			lexs.Add(new global::Converters.TokenRule<開き括弧字句>(CharacterTables.OpenBracketChars));
			lexs.Add(new global::Converters.TokenRule<閉じ括弧字句>(CharacterTables.CloseBracketChars));
			lexs.Add(global::Rules.WhitespaceRules.Instance);
			lexs.Add(global::Rules.WhitespaceRule.Instance);
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.PeriodToken>(CharacterTables.PeriodChars));
			lexs.Add(new global::Converters.TokenRule<句点字句>(CharacterTables.IdeographicStop));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.NameToken>(global::Resources.StringTable.GetString756()));
			lexs.Add(new global::Converters.TokenRule<アンパサンド字句>(CharacterTables.AmpersandChars));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.SharpSymbolToken>(CharacterTables.HashChars));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.WaveSymbolToken>(CharacterTables.TildeChars));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.ColonToken>(CharacterTables.ColonChars));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.AsteriskToken>(CharacterTables.ReferenceMarkNote));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.DotToken>(CharacterTables.MiddleDot));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.ExclamationToken>(CharacterTables.ExclamationChars));
			lexs.Add(new global::Converters.TokenRule<global::KeywordRules.ArrowToken>(global::Resources.StringTable.GetString764()));
			lexs.Add(new global::Converters.TokenRule<バツ字句>(CharacterTables.MultiplySign));
			lexs.Add(new global::Converters.TokenRule<加算演算子>(CharacterTables.PlusChars));
			lexs.Add(new global::Converters.TokenRule<減算演算子>(CharacterTables.MinusChars));
			lexs.Add(new global::Converters.TokenRule<乗算演算子>(CharacterTables.AsteriskChars));
			lexs.Add(new global::Converters.TokenRule<除算演算子>(CharacterTables.SlashChars));
			lexs.Add(new global::Converters.TokenRule<除余算演算子>(global::Resources.StringTable.GetString769()));
			lexs.Add(new global::Converters.TokenRule<剰余算演算子>(CharacterTables.PercentChars));
			lexs.Add(new global::Converters.TokenRule<冪乗算演算子>(CharacterTables.CaretChars));
			lexs.Add(new global::Converters.TokenRule<否定論理演算子>(CharacterTables.NotSymbols));
			lexs.Add(new global::Converters.TokenRule<論理積演算子>(CharacterTables.AndSymbol));
			lexs.Add(new global::Converters.TokenRule<論理和演算子>(CharacterTables.OrSymbols));
			lexs.Add(new global::Converters.TokenRule<排他的論理和演算子>(CharacterTables.XorSymbols));
			lexs.Add(new global::Converters.TokenRule<左シフト演算子>(CharacterTables.LessLessSymbol));
			lexs.Add(new global::Converters.TokenRule<右シフト演算子>(CharacterTables.GreaterGreaterSymbol));
			lexs.Add(global::Rules.ComparisonOperatorRule.Instance);
			// The keyword registry comes after every single-character symbol rule, so it is only
			// reached at positions none of those rules claimed. It receives rule objects, single
			// typed spellings and full spelling lists per keyword.
			主要語句 = new global::Rules.ScopeRegistry();
			lexs.Add(主要語句);
			主要語句.AddKeywordMatcher(global::Converters.ConjunctionRule.Instance);
			主要語句.AddKeywordMatcher(global::Converters.ConditionEndRule.Instance);
			主要語句.AddTypedToken<global::KeywordRules.NotConditionEndToken>(CharacterTables.NotBeWord);
			主要語句.AddKeywordMatcher(global::Converters.BooleanRule.Instance);
			主要語句.AddTypedToken<連体詞の字句>(CharacterTables.NoParticle);
			主要語句.AddTypedToken<global::KeywordRules.SymbolOperatorToken>(global::Resources.StringTable.GetString143());
			主要語句.AddTypedToken<global::KeywordRules.ParticleMarker2>(global::Resources.StringTable.GetString259());
			主要語句.AddStringMatcher(global::Converters.HiraganaRule.Default);
			主要語句.AddKeywordMatcher(global::Converters.NounPhraseRule.Default);
			// Entry 149 is the one registered as the spelling of Keywords.である below.
			主要語句.AddTypedToken<global::KeywordRules.ParticleMarker>(Words.である);
			主要語句.AddTypedToken<global::KeywordRules.DeAriKeywordToken>(KeywordSpellings.Of(Keywords.であり)[0]);
			主要語句.AddKeywordMatcher(global::Converters.PronounRule.Default);
			主要語句.AddKeywordMatcher(global::Converters.SpecialVariableRule.Default);
			主要語句.AddTypedToken<無字句>(CharacterTables.NoneWord);
			主要語句.AddTypedToken<変数型字句>(global::Resources.StringTable.GetString633());
			主要語句.AddKeywords(Keywords.手順宣言, KeywordSpellings.Of(Keywords.手順宣言));
			主要語句.AddKeywords(Keywords.時の手順, KeywordSpellings.Of(Keywords.時の手順));
			主要語句.AddKeywords(Keywords.とは, KeywordSpellings.Of(Keywords.とは));
			主要語句.AddKeywords(Keywords.である, KeywordSpellings.Of(Keywords.である));
			主要語句.AddKeywords(Keywords.とする, KeywordSpellings.Of(Keywords.とする));
			主要語句.AddKeywords(Keywords.にする, KeywordSpellings.Of(Keywords.にする));
			主要語句.AddKeywords(Keywords.すべて, KeywordSpellings.Of(Keywords.すべて));
			主要語句.AddKeywords(Keywords.その他の場合, KeywordSpellings.Of(Keywords.その他の場合));
			主要語句.AddKeywords(Keywords.の場合, KeywordSpellings.Of(Keywords.の場合));
			主要語句.AddKeywords(Keywords.もし, KeywordSpellings.Of(Keywords.もし));
			主要語句.AddKeywords(Keywords.他でもし, KeywordSpellings.Of(Keywords.他でもし));
			主要語句.AddKeywords(Keywords.他なら, KeywordSpellings.Of(Keywords.他なら));
			主要語句.AddKeywords(Keywords.なら, KeywordSpellings.Of(Keywords.なら));
			主要語句.AddKeywords(Keywords.でなければ, KeywordSpellings.Of(Keywords.でなければ));
			主要語句.AddKeywords(Keywords.そして, KeywordSpellings.Of(Keywords.そして));
			主要語句.AddKeywords(Keywords.のいずれか, KeywordSpellings.Of(Keywords.のいずれか));
			主要語句.AddKeywords(Keywords.修飾子, KeywordSpellings.Of(Keywords.修飾子));
			主要語句.AddKeywords(Keywords.例外監視, KeywordSpellings.Of(Keywords.例外監視));
			主要語句.AddKeywords(Keywords.発生した場合, KeywordSpellings.Of(Keywords.発生した場合));
			主要語句.AddKeywords(Keywords.実装なし, KeywordSpellings.Of(Keywords.実装なし));
			主要語句.AddKeywords(Keywords.抽象的, KeywordSpellings.Of(Keywords.抽象的));
			主要語句.AddKeywords(Keywords.単一種類, KeywordSpellings.Of(Keywords.単一種類));
			主要語句.AddKeyword(Keywords.構造体, global::Resources.StringTable.GetString809());
			主要語句.AddKeywords(Keywords.配列, KeywordSpellings.Of(Keywords.配列));
			主要語句.AddKeywords(Keywords.配列形, KeywordSpellings.Of(Keywords.配列形));
			主要語句.AddKeywords(Keywords.ネット型, KeywordSpellings.Of(Keywords.ネット型));
			主要語句.AddKeywords(Keywords.固定長配列, KeywordSpellings.Of(Keywords.固定長配列));
			// Keywords.固定長配列 gets its listed spellings plus one more taken from the string table.
			主要語句.AddKeyword(Keywords.固定長配列, global::Resources.StringTable.GetString813());
			主要語句.AddKeywords(Keywords.多次元配列, KeywordSpellings.Of(Keywords.多次元配列));
			主要語句.AddKeywords(Keywords.可変長配列, KeywordSpellings.Of(Keywords.可変長配列));
			// Particle spellings and conjunctive-particle spellings are grouped under shared rule
			// instances through AddToExisting.
			主要語句.AddToExisting(global::Rules.ParticleRule.Default, new string[] { CharacterTables.GaParticle, CharacterTables.NoParticle, CharacterTables.ToParticle, CharacterTables.WoParticle, CharacterTables.DeParticle, CharacterTables.NiParticle, CharacterTables.HeParticle, CharacterTables.AsParticle, CharacterTables.ToIuParticle, CharacterTables.KaraParticle, CharacterTables.MadeParticle, CharacterTables.AllOfWord, CharacterTables.UntilWord, CharacterTables.UntilBecomesWord, CharacterTables.AsLongAsWord, CharacterTables.EachWord, CharacterTables.TimesWord, CharacterTables.YoutteWord, CharacterTables.AboutWord, PParticle.だけ.Text });
			主要語句.AddToExisting(global::Rules.ConjunctiveParticleRule.Default, new string[] { global::Resources.StringTable.GetString398(), global::Resources.StringTable.GetString32() });
			// 「数列の2番目」: the ordinal measure word (also the name of the library's 番目 type).
			主要語句.Add(global::Rules.CounterRule.Default, global::Landero.Parser.RepeatVerbSpelling.OrdinalSuffix);
			主要語句.AddKeywords(Keywords.は助詞, KeywordSpellings.Of(Keywords.は助詞));
			// 「数は10」: the bare は is the subject particle too (the spellings above take the mark after it).
			主要語句.AddKeyword(Keywords.は助詞, CharacterTables.HaParticle);
			// Three spellings are registered for OkuriganaRule.
			主要語句.Add(global::Rules.OkuriganaRule.Default, global::Resources.StringTable.GetString152());
			主要語句.Add(global::Rules.OkuriganaRule.Default, global::Resources.StringTable.GetString816());
			主要語句.Add(global::Rules.OkuriganaRule.Default, global::Resources.StringTable.GetString817());
			// This list is static, so each instance's constructor rebuilds the one list shared by
			// all instances; it holds only the bracket rules that TryMatchKeywords uses.
			平叙文分解専用列 = new List<IOperandMatcher>();
			平叙文分解専用列.Add(new global::Converters.TokenRule<開き括弧字句>(CharacterTables.OpenBracketChars));
			平叙文分解専用列.Add(new global::Converters.TokenRule<閉じ括弧字句>(CharacterTables.CloseBracketChars));
		}
		#endregion
		#region 利用
		/// <summary>
		///		分解するための <see cref="ParseCursor"/> クラスを<br></br>作成します。
		/// </summary>
		public ParseCursor CreateCursor(string plain)
		{ return new ParseCursor(this, plain); }


		public bool TryMatchKeywords(ParseCursor cursor, bool acceptsError, out IOperandMatcher matched)
		{
			// FindLongestMatch reads this.lexs, so swapping in the bracket-only list limits
			// matching to brackets, and the full list is put back afterwards. For example, from
			// "abc(" the first call yields an unknown token "abc" and the next one the bracket.
			var temp = lexs;
			lexs = 平叙文分解専用列;
			var result = TryMatchSingle(cursor, acceptsError, out matched);
			lexs = temp;
			return result;
		}
		/// <summary>
		///		渡された字句解析クラスを使用して字句解析を行います。
		/// </summary>
		private bool TryMatchSingle(ParseCursor cursor, bool acceptsError, out IOperandMatcher matched)
		{
			string plain = cursor.Source;
			matched = null;
			// A position past the end gives false; a position equal to the length runs no scan and
			// returns true with nothing matched.
			if (cursor.Position() > plain.Length)
			{
				return false;
			}
			int srcIndex = cursor.Position();
			CodePosition begining = new CodePosition(cursor);
			// The scan runs on a clone, so its line tracking can be read back for the token's end
			// position.
			ParseCursor scan = cursor.Clone();
			while (scan.Position() < plain.Length)
			{
				char ch = plain[scan.Position()];       // 処理する文字列から解析するポイントを抜き出します

				if (char.IsDigit(ch))       // 数値から始まっている場合は数値です
				{
					// A digit only selects a number rule at the start; later digits are stepped
					// over as part of the unknown run.
					if (srcIndex == scan.Position())
					{
						if (global::Rules.HexNumberRule.IsHexPrefix(plain, scan.Position()))
						{
							matched = global::Rules.HexNumberRule.Instance;
						}
						else if (global::Rules.BinaryNumberRule.IsBinaryPrefix(plain, scan.Position()))
						{
							matched = global::Rules.BinaryNumberRule.Instance;
						}
						else
						{
							matched = global::Rules.DecimalNumberRule.Instance;
						}
						matched.IndexOfOperand(plain, scan.Position(), null);
						break;
					}
					scan.Step();
				}
				else
				{
					// 文字列を取得できたかを検査
					matched = FindLongestMatch(scan);
					// A rule match at the start is the token; a match further on ends the unknown
					// run before it, so matched is cleared.
					if (matched != null)
					{
						if (srcIndex == scan.Position())
						{
							break;
						}
						matched = null;
						break;
					}

					scan.Step();

					// Line tracking follows each newline, so the end position computed below has
					// the right line and column.
					if (ch == '\n')
					{
						scan.NewLine();
					}
				}
			}

			// The run of unmatched characters becomes a string fragment when errors are accepted,
			// otherwise an unknown token, and its length is stored as the cursor's unknown length.
			// From "ab(" at 0 the scan stops at 2, giving length 2.
			if (matched == null && srcIndex < scan.Position())
			{
				if (acceptsError)
				{
					matched = global::Rules.StringFragmentRule.Instance;
				}
				else
				{
					matched = global::Rules.UnknownTokenRule.Instance;
				}
				cursor.SetUnknownLength(scan.Position() - srcIndex);
			}

			if (matched != null)
			{
				// The end has a one-based line and a column counted from the scan's line start;
				// the range set here replaces whatever the rule gave the token, and the cursor
				// takes the scan's line position.
				var end = new CodePosition(scan.Line() + 1, scan.Position() - scan.LineStart, scan.Position());
				matched.Accepts(cursor);
				cursor.CurrentToken().Range = new CodeRange(begining, end);
				cursor.SetLocation(scan.Line(), scan.LineStart);
			}
			return true;
		}

		/// <summary>
		///		現在位置で最も長く一致する字句解析クラスを探します。
		/// </summary>
		/// <param name="cursor">
		///		探査する字句解析クラス。
		/// </param>
		/// <returns>
		///		見つかった場合その字句解析クラス。
		///		見つからなかった場合は null。
		/// </returns>
		private IOperandMatcher FindLongestMatch(ParseCursor cursor)
		{
			// Keeps the rule with the longest positive match; the strict comparison keeps the
			// earlier rule on a tie, so when two rules both match 1 character the first is
			// returned.
			IOperandMatcher laggestCut = null;
			int ad = cursor.Position();
			int max = 0;

			// 文字列バッファからパターンを求める
			for (int i = 0; i < lexs.Count; i++)
			{
				IOperandMatcher c = lexs[i];

				// 一致する字があるかを確認
				int size = c.IndexOfOperand(cursor.Source, ad, null);
				if ((size > 0) && (max < size))
				{
					// より長く一致している場合はそれを記録する
					max = size;
					laggestCut = c;
				}
			}

			return laggestCut;
		}

		/// <summary>
		///		渡された字句解析クラスの現在位置で一致する
		///		字句解析クラスの候補を集めます。
		///		最も長く一致するものを先頭に置き、
		///		未知語の長さを <paramref name="caretPos"/> に返します。
		/// </summary>
		internal bool MatchCandidates(ParseCursor lex, List<IOperandMatcher> lexs, out IOperandMatcher primaryLex, out int caretPos)
		{
			string plain = lex.Source;
			caretPos = 0;
			primaryLex = null;
			// At or past the end, nothing is collected and false is returned.
			if (lex.Position() >= plain.Length)
			{
				lexs = null;
				return false;
			}
			lexs.Clear();

			// Column is stored one-based here.
			lex.Column = (lex.Position() - lex.LineStart) + 1;
			// a is the start and b a clone scanning forward; size becomes the shortest match
			// length at the start, num the longest, and quote ends the scan.
			var a = lex.Position();
			var b = lex.Clone();
			var size = 0;
			var num = 0;
			var quote = false;
			while (b.Position() < plain.Length)
			{
				var ab = plain[b.Position()];       // 処理する文字列から解析するポイントを抜き出します

				var commentSize = global::Rules.WhitespaceRules.Instance.IndexOfOperand(plain, b.Position(), null);
				var isTop = a == b.Position();

				// Text matched by WhitespaceRules at the start is the sole candidate; met later,
				// it ends the unknown run before it.
				if (commentSize > 0)
				{
					if (isTop == false)
					{
						break;
					}
					lexs.Add(global::Rules.WhitespaceRules.Instance);
					break;
				}


				if (char.IsDigit(ab))       // 数値から始まっている場合は数値です
				{
					// A digit at the start makes one number rule the only candidate; hex and
					// binary prefixes are checked before decimal.
					if (isTop)
					{
						var c = lex.Clone();
						IOperandMatcher lexical;
						if (global::Rules.HexNumberRule.IsHexPrefix(plain, c.Position()))
						{
							lexical = global::Rules.HexNumberRule.Instance;
						}
						else if (global::Rules.BinaryNumberRule.IsBinaryPrefix(plain, c.Position()))
						{
							lexical = global::Rules.BinaryNumberRule.Instance;
						}
						else
						{
							lexical = global::Rules.DecimalNumberRule.Instance;
						}
						size = lexical.IndexOfOperand(plain, c.Position(), null);
						lexs.Add(lexical);
						break;
					}
					//最初の1文字目に来た数値の後に開始位置に来たなら、
					//それは数値や識別字の一部でなく、別者の識別字の始まり
					if (a + size < b.Position())
					{
						caretPos = b.Position() - a;
						lexs.Add(global::Rules.UnknownTokenRule.Instance);
					}
				}
				else
				{
					for (var c = 0; c < this.lexs.Count; c++)
					{
						var lexical = this.lexs[c];
						var fq = lexical.IndexOfOperand(plain, b.Position(), null);
						if (fq >= 1)
						{
							// 解析できる字を発見
							if (isTop)
							{
								// At the start each matching rule is kept: size shrinks to the
								// shortest match, and a match longer than any before is put in
								// front as primaryLex. For rules matching 1 then 3 characters,
								// lexs becomes [3-character rule, 1-character rule] and size is 1.
								if (size == 0)
								{
									size = plain.Length;
								}
								if (fq < size)
								{
									size = fq;
								}
								if (fq > num)
								{
									num = fq;
									primaryLex = lexical;
									lexs.Insert(0, lexical);
								}
								else
								{
									lexs.Add(lexical);
								}
							}
							else
							{
								// A rule matching at or after the end of the shortest start match
								// ends an unknown run there; with no match at the start (size 0),
								// a rule matching at offset 3 gives caretPos 3 and stops the scan.
								if (a + size <= b.Position())
								{
									caretPos = b.Position() - a;
									lexs.Add(global::Rules.UnknownTokenRule.Instance);
									quote = true;
								}
							}

							// 一文字の記号に一致した場合は打ち切り
							if (lexical is global::Rules.CharacterRule)
							{
								quote = true;
								break;
							}
						}
					}
					if (quote)
					{
						break;
					}
				}
				b.Step();
			}

			// Reaching the end of Source without a stop makes the whole scanned span unknown.
			if (quote == false && a < b.Position())
			{
				caretPos = b.Position() - a;
				lexs.Add(global::Rules.UnknownTokenRule.Instance);
			}

			// Without a longer match, the first collected candidate becomes primary.
			if (primaryLex == null)
			{
				primaryLex = lexs[0];
			}

            return true;
		}


        /// <summary>
        /// 現在位置で一致する字句解析クラスごとに複製を作成します。
        /// </summary>
        private bool TryCreateBranches(ParseCursor v, out List<ParseCursor> lexs)
		{
			// One clone of the cursor is made per rule matching at its position; the clones hold
			// the same state and do not record which rule matched. No match yields false and a
			// null list.
			lexs = new List<ParseCursor>();
			for (int i = 0; i < this.lexs.Count; i++)
			{
				// 一致する字があるかを確認
				int size = this.lexs[i].IndexOfOperand(v.Source, v.Position(), null);
				if (size > 0)
				{
					ParseCursor lex = v.Clone();
					lexs.Add(lex);
				}
			}
			if (lexs.Count > 0)
			{
				return true;
			}
			lexs = null;
			return false;
		}
		#endregion
		#region プロパティ
		/// <summary>
		///		分類する字句解析種類の <see cref="global::Rules.ScopeRegistry"/> を取得します。
		/// </summary>
		internal global::Rules.ScopeRegistry KeywordRules() => 主要語句;
		#endregion
		#region フィールド
		/// <summary>
		/// Full rule list searched by FindLongestMatch and MatchCandidates.
		/// </summary>
		private List<IOperandMatcher> lexs;
		/// <summary>
		/// Keyword registry, also the last entry of lexs.
		/// </summary>
		private global::Rules.ScopeRegistry 主要語句;
		private static List<IOperandMatcher> 平叙文分解専用列;
		#endregion
	}
}
