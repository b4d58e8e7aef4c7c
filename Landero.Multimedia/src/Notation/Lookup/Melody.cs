/*
 * Splits source text into tokens. A Tokenizer holds the text and an ordered list of resolvers, and
 * a ScanCursor returned by Start drives it by calling Next through Advance. Next asks every
 * resolver how many characters it could match at the cursor, lets the longest match consume them,
 * and stamps the token with a SourceSpan. Characters that no resolver matches are gathered into an
 * UnknownToken, and runs of characters from one string table become a CharRunToken. Resolvers work
 * in two steps: TryResolve measures without moving, then Resolve advances the position and builds
 * the token.
 */
namespace Notation.Lookup
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using Internals;

	[DefaultMember("Item")]
	internal class DiatonicNameEntry : IndexedNameBase
	{
		internal DiatonicNameEntry(int index)
			: base(index)
		{
		}

		/// <summary>
		/// Groups indexes into seven stages by taking them modulo 7, so the 21 entries of KeyNames
		/// fall three to a stage; index 9 gives 9 % 7 = 2, which is Stage.Two. The default branch
		/// applies only to a negative index.
		/// </summary>
		internal Stage KindOf()
		{
			switch (index % 7)
			{
				case 0:
					return Stage.Zero;
				case 1:
					return Stage.One;
				case 2:
					return Stage.Two;
				case 3:
					return Stage.Three;
				case 4:
					return Stage.Four;
				case 5:
					return Stage.Five;
				case 6:
					return Stage.Six;
				default:
					return Stage.Five;
			}
		}

		[SpecialName]
		public override string NameAt(int position)
		{
			return Symbols.KeyNames[position];
		}
	}

	internal class DiatonicNameLookup : NameListLookup
	{
		private DiatonicNameLookup()
			: base(Symbols.KeyNames)
		{
		}

		public override Token CreateToken(string name)
		{
			return new DiatonicNameEntry(Array.IndexOf(Symbols.KeyNames, name));
		}

		public static readonly DiatonicNameLookup Instance = new DiatonicNameLookup();
	}
}

namespace Internals
{
	using System;
	using System.Collections.Generic;
	using Notation.Lookup;

	/// <summary>
	/// Resolves two kinds of span: text from an opening pair in OpenPairs through the next closing
	/// pair in ClosePairs, which may run over several lines, and text that follows one of the
	/// PrefixNames up to the next line break or the end of the text.
	/// </summary>
	internal class NoteScanner : IResolver
	{
		private NoteScanner()
		{
		}

		public Token Resolve(string text, ref int position, ref int line)
		{
			Token token = null;
			// Next reaches this only after TryResolve matched, which needs at least two characters
			// from position, so the two-character substring stays in range.
			int index = Array.IndexOf(Symbols.OpenPairs, text.Substring(position, 2));
			if (index != -1)
			{
				// Searches for the closing pair starting at the opening itself. Each line break it
				// crosses raises the caller's line counter, and the step past a CR LF skips the
				// break's second character.
				for (int i = position; i < text.Length - 1; i++)
				{
					if (Array.IndexOf(Symbols.ClosePairs, text.Substring(i, 2)) != -1)
					{
						i += 2;
						// The token text includes both the opening and the closing pair. If no
						// closing pair is found, token stays null and position is not moved.
						token = new EnclosedToken(text.Substring(position, i - position));
						position = i;
						break;
					}
					int breakLength;
					if (LineBreakScanner.Instance.TryResolve(text, i, out breakLength))
					{
						line++;
						i += breakLength - 1;
					}
				}
			}
			else
			{
				index = -1;
				// The first prefix that matches in table order wins, so a shorter prefix listed
				// before a longer one with the same start takes precedence.
				for (int i = 0; i < Symbols.PrefixNames.Length; i++)
				{
					int prefixLength = Symbols.PrefixNames[i].Length;
					if (text.Substring(position, prefixLength) == Symbols.PrefixNames[i])
					{
						index = i;
						break;
					}
				}
				if (index != -1)
				{
					string prefix = text.Substring(position, Symbols.PrefixNames[index].Length);
					// The prefix is consumed and kept apart from the body. The body stops before
					// the line break, which is left for LineBreakScanner to turn into its own
					// token.
					position += prefix.Length;
					int end = position;
					for (; end < text.Length; end++)
					{
						int breakLength;
						if (LineBreakScanner.Instance.TryResolve(text, end, out breakLength))
						{
							token = new PrefixedToken(prefix, text.Substring(position, end - position));
							break;
						}
					}
					// With no line break after the prefix, the body runs to the end of the text
					// and position ends at text.Length.
					if (end == text.Length)
					{
						token = new PrefixedToken(prefix, text.Substring(position));
					}
					position = end;
				}
			}
			return token;
		}

		/// <summary>
		/// Measures the same spans as Resolve without building a token, so an unterminated pair
		/// gives false and length 0 and is never chosen. Example: an opening pair at p, three
		/// characters, then a closing pair at p+5. The end stops at p+5, moves two past it to p+7,
		/// and the length is 7.
		/// </summary>
		public bool TryResolve(string text, int position, out int length)
		{
			bool found = false;
			int end = position;
			int index = -1;
			if (position + 2 < text.Length)
			{
				index = Array.IndexOf(Symbols.OpenPairs, text.Substring(position, 2));
			}
			if (index != -1)
			{
				while (end < text.Length - 1)
				{
					if (Array.IndexOf(Symbols.ClosePairs, text.Substring(end, 2)) != -1)
					{
						end += 2;
						found = true;
						break;
					}
					end++;
				}
			}
			else if (position + 1 < text.Length)
			{
				for (int i = 0; i < Symbols.PrefixNames.Length; i++)
				{
					if (text.Substring(position, Symbols.PrefixNames[i].Length) == Symbols.PrefixNames[i])
					{
						index = i;
						break;
					}
				}
				if (index != -1)
				{
					while (end < text.Length)
					{
						int breakLength;
						if (LineBreakScanner.Instance.TryResolve(text, end, out breakLength))
						{
							found = true;
							break;
						}
						end++;
					}
					if (end == text.Length)
					{
						found = true;
					}
				}
			}
			if (found)
			{
				length = end - position;
			}
			else
			{
				length = 0;
			}
			return found;
		}

		public static readonly NoteScanner Instance = new NoteScanner();
	}
}

namespace Internals
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.CompilerServices;
	using Notation.Lookup;
	using Resources.Text;

	/// <summary>
	/// Holds the character sets and name tables the resolvers search. Each const string lists the
	/// alternative characters accepted for one sign, such as the ASCII and full-width forms of the
	/// digits. The arrays are filled from StringTable when the class is initialized.
	/// </summary>
	internal static class Symbols
	{
		internal const string Digits = "0123456789０１２３４５６７８９";
		internal const string Commas = "、，,";
		internal const string Dots = ".．";
		internal const string IdeographicStop = "。";
		internal const string Hashes = "＃#";
		internal const string Flats = "bｂ♭";
		internal const string Naturals = "nNｎＮ";
		internal const string Tildes = "~～";
		internal const string Ats = "@＠";
		internal const string Bangs = "!！";
		internal const string Bars = "｜|";
		internal const string Dashes = "ーｰ";
		internal const string Colons = "：:";
		internal const string UpSigns = "上＞>↑";
		internal const string DownSigns = "下＜<↓";
		internal const string Carets = "＾^";
		internal const string OpenBrackets = "「｢（(［[｛{『【";
		internal const string CloseBrackets = "」｣）)］]｝}』】";
		internal const string EqualSigns = "＝=";
		internal const string ComparisonSigns = "<＜≦>＞≧=＝≠!！";
		internal static readonly string[] Separators = new string[] { StringTable.GetString111(), StringTable.GetString112() };
		internal static readonly char[] WhitespaceChars = new char[] { ' ', '　', '\t' };
		/// <summary>
		/// Twenty-one entries; DiatonicNameEntry.KindOf groups them by index modulo 7.
		/// </summary>
		internal static string[] KeyNames = new string[]
		{
			StringTable.GetString113(),
			StringTable.GetString114(),
			StringTable.GetString115(),
			StringTable.GetString116(),
			StringTable.GetString117(),
			StringTable.GetString118(),
			StringTable.GetString119(),
			StringTable.GetString120(),
			StringTable.GetString121(),
			StringTable.GetString122(),
			StringTable.GetString123(),
			StringTable.GetString124(),
			StringTable.GetString125(),
			StringTable.GetString126(),
			StringTable.GetString127(),
			StringTable.GetString128(),
			StringTable.GetString129(),
			StringTable.GetString130(),
			StringTable.GetString131(),
			StringTable.GetString132(),
			StringTable.GetString133()
		};
		internal static string[] MeasureNames = new string[]
		{
			StringTable.GetString134(),
			StringTable.GetString135(),
			StringTable.GetString136(),
			StringTable.GetString137(),
			StringTable.GetString138(),
			StringTable.GetString139()
		};
		internal static string[] DurationNames = new string[]
		{
			StringTable.GetString140(),
			StringTable.GetString141(),
			StringTable.GetString142(),
			StringTable.GetString143()
		};
		internal static string[] TonicNames = new string[]
		{
			StringTable.GetString144(),
			StringTable.GetString145(),
			StringTable.GetString146(),
			StringTable.GetString147()
		};
		internal static string[] AltTonicNames = new string[]
		{
			StringTable.GetString148(),
			StringTable.GetString149(),
			StringTable.GetString150(),
			StringTable.GetString151()
		};
		internal static readonly string[] PrefixNames = new string[]
		{
			StringTable.GetString152(),
			StringTable.GetString153(),
			StringTable.GetString154(),
			StringTable.GetString155(),
			StringTable.GetString156()
		};
		/// <summary>
		/// NoteScanner compares these against two-character substrings of the text, so only entries
		/// of that length can ever match.
		/// </summary>
		internal static readonly string[] OpenPairs = new string[]
		{
			StringTable.GetString157(),
			StringTable.GetString158()
		};
		internal static readonly string[] ClosePairs = new string[]
		{
			StringTable.GetString159(),
			StringTable.GetString160()
		};
	}

	/// <summary>
	/// Holds the reading position for one Tokenizer. Offset is the index into the source,
	/// LineNumber is 0-based, LineStart is the offset where the current line begins, and
	/// ColumnNumber is the 1-based column of the current token. Tokenizer.Next writes all four
	/// directly.
	/// </summary>
	internal class ScanCursor
	{
		internal Tokenizer tokenizer;
		internal int Offset;
		internal int LineNumber;
		internal int LineStart;
		internal int ColumnNumber;
		private bool finished;
		private Token token;

		internal ScanCursor(Tokenizer tokenizer)
		{
			this.tokenizer = tokenizer;
		}

		internal ScanCursor(Tokenizer tokenizer, int offset)
			: this(tokenizer)
		{
			Offset = offset;
		}

		[SpecialName]
		public int CurrentOffset()
		{
			return Offset;
		}

		[SpecialName]
		public bool IsFinished()
		{
			return finished;
		}

		/// <summary>
		/// Returns false once Offset reaches the source length, marking the cursor finished and
		/// clearing the token. Otherwise Next moves Offset past one token.
		/// </summary>
		public bool Advance()
		{
			if (Offset == tokenizer.SourceLength())
			{
				finished = true;
				token = null;
				return false;
			}
			token = tokenizer.Next(this);
			return true;
		}

		[SpecialName]
		public Token CurrentToken()
		{
			return token;
		}

		[SpecialName]
		public int CurrentLine()
		{
			return LineNumber;
		}

		[SpecialName]
		public int CurrentColumn()
		{
			return ColumnNumber;
		}

		/// <summary>
		/// Copies every field, so a caller can scan ahead on the copy and then either drop it or
		/// bring the original forward with CopyFrom. Both cursors keep the same Tokenizer.
		/// </summary>
		public ScanCursor Clone()
		{
			ScanCursor copy = new ScanCursor(tokenizer)
			{
				Offset = Offset,
				LineNumber = LineNumber,
				LineStart = LineStart,
				ColumnNumber = ColumnNumber,
				token = token,
				finished = finished
			};
			return copy;
		}

		public void CopyFrom(ScanCursor other)
		{
			Offset = other.Offset;
			LineNumber = other.LineNumber;
			LineStart = other.LineStart;
			ColumnNumber = other.ColumnNumber;
			token = other.token;
			finished = other.finished;
		}

		public override string ToString()
		{
			if (finished)
			{
				return string.Format(StringTable.GetString161(), LineNumber, ColumnNumber);
			}
			if (CurrentToken() is LineBreakToken)
			{
				return string.Format(StringTable.GetString162(), LineNumber, ColumnNumber);
			}
			return string.Format(StringTable.GetString163(), CurrentToken().Text(), CurrentToken().Span());
		}

		/// <summary>
		/// True when the current token came from FlagLookup and its Kind equals the given Tier;
		/// IsRest does the same for tokens from SymbolLookup.
		/// </summary>
		internal bool IsSymbol(Tier kind)
		{
			return token is FlagEntry && (token as FlagEntry).Kind() == kind;
		}

		internal bool IsRest(Tier kind)
		{
			return token is SymbolEntry && (token as SymbolEntry).Kind() == kind;
		}

		[DebuggerStepThrough]
		internal bool HasToken<TToken>() where TToken : Token
		{
			return token is TToken;
		}

		/// <summary>
		/// True when the current token is a line break.
		/// </summary>
		[SpecialName]
		public bool IsNamed()
		{
			return token is LineBreakToken;
		}
	}

	internal class Tokenizer
	{
		private string source;
		/// <summary>
		/// Order matters only for ties. FindLongestMatch replaces its choice only on a strictly
		/// longer match, so among resolvers of equal length the one added first wins.
		/// </summary>
		private List<IResolver> resolvers;

		public Tokenizer()
		{
			resolvers = new List<IResolver>();
			resolvers.Add(DigitLookup.Instance);
			resolvers.Add(SymbolLookup.Instance);
			resolvers.Add(FlagLookup.Instance);
			resolvers.Add(LineBreakScanner.Instance);
			resolvers.Add(WhitespaceScanner.Instance);
			resolvers.Add(CharLookup.Instance);
			resolvers.Add(AltCharLookup.Instance);
			resolvers.Add(CommaLookup.Instance);
			resolvers.Add(DotLookup.Instance);
			resolvers.Add(StopLookup.Instance);
			resolvers.Add(NaturalLookup.Instance);
			resolvers.Add(TildeLookup.Instance);
			resolvers.Add(BarLookup.Instance);
			resolvers.Add(AtLookup.Instance);
			resolvers.Add(BangLookup.Instance);
			resolvers.Add(NoteScanner.Instance);
			resolvers.Add(DiatonicNameLookup.Instance);
			resolvers.Add(DashLookup.Instance);
			resolvers.Add(ColonLookup.Instance);
			resolvers.Add(CaretLookup.Instance);
			resolvers.Add(EqualLookup.Instance);
			resolvers.Add(NameLookup.Instance);
			resolvers.Add(AltNameLookup.Instance);
			resolvers.Add(HashLookup.Instance);
			resolvers.Add(FlatLookup.Instance);
		}

		/// <summary>
		/// Replaces the single source field, which every cursor created from this Tokenizer reads
		/// through SourceSpan-free calls such as SourceLength and Next.
		/// </summary>
		internal ScanCursor Start(string text)
		{
			source = text;
			return new ScanCursor(this);
		}

		internal Token Next(ScanCursor cursor)
		{
			if (cursor.Offset > source.Length)
			{
				return null;
			}
			// The column is 1-based: an Offset equal to LineStart gives column 1.
			cursor.ColumnNumber = cursor.Offset - cursor.LineStart + 1;
			Token token = null;
			List<char> pending = null;
			while (cursor.Offset < source.Length)
			{
				char current = source[cursor.Offset];
				// Characters from this table take precedence over every resolver and are read as
				// one run by ReadRun.
				if (StringTable.GetString164().IndexOf(current) != -1)
				{
					// Text already gathered as unknown is returned first, and the recognised item
					// starts the next call.
					if (pending != null)
					{
						break;
					}
					token = ReadRun(cursor);
					break;
				}
				IResolver resolver;
				int length;
				if (FindLongestMatch(out resolver, out length, cursor))
				{
					if (pending != null)
					{
						break;
					}
					// The chosen resolver moves Offset past its match and may raise LineNumber for
					// breaks it crosses.
					token = resolver.Resolve(source, ref cursor.Offset, ref cursor.LineNumber);
					break;
				}
				if (pending == null)
				{
					pending = new List<char>();
				}
				pending.Add(current);
				if (current == '\n')
				{
					cursor.LineNumber++;
				}
				cursor.Offset++;
			}
			if (pending != null)
			{
				token = new UnknownToken(pending.ToArray());
			}
			// A line break's span takes ColumnNumber - 1 as its column. For a single \n at offset
			// 5 on a line starting at 0, ColumnNumber is 6, so the span gets column 5 and length 6
			// - (0 + 6 - 1) = 1. LineStart then moves to 6, the start of the next line.
			if (token is LineBreakToken)
			{
				token.SetSpan(new SourceSpan(cursor.LineNumber + 1, cursor.ColumnNumber - 1, cursor.Offset - (cursor.LineStart + cursor.ColumnNumber - 1)));
				cursor.LineNumber++;
				cursor.LineStart = cursor.Offset;
			}
			else if (token != null)
			{
				// The length is the count of characters consumed. With LineStart 0, column 3 and
				// Offset now 7, the token began at offset 2, and the length is 7 - 0 + 1 - 3 = 5.
				token.SetSpan(new SourceSpan(cursor.LineNumber + 1, cursor.ColumnNumber, cursor.Offset - cursor.LineStart + 1 - cursor.ColumnNumber));
			}
			return token;
		}

		/// <summary>
		/// Every resolver is asked at the cursor's offset. A length of 0 counts as no match even if
		/// TryResolve returned true, and false means no resolver applies.
		/// </summary>
		private bool FindLongestMatch(out IResolver resolver, out int length, ScanCursor cursor)
		{
			length = 0;
			resolver = null;
			using (List<IResolver>.Enumerator enumerator = resolvers.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					int matched;
					if (enumerator.Current.TryResolve(source, cursor.Offset, out matched) && matched > length)
					{
						length = matched;
						resolver = enumerator.Current;
					}
				}
			}
			return length != 0;
		}

		/// <summary>
		/// Takes the first character unconditionally, then continues while characters stay in the
		/// same table, leaving Offset on the first character outside it.
		/// </summary>
		private Token ReadRun(ScanCursor cursor)
		{
			List<char> lst = new List<char>();
			lst.Add(source[cursor.Offset++]);
			while (cursor.Offset < source.Length)
			{
				char c = source[cursor.Offset];
				if (StringTable.GetString164().IndexOf(c) == -1)
				{
					break;
				}
				lst.Add(c);
				cursor.Offset++;
			}
			return new CharRunToken(lst.ToArray());
		}

		[SpecialName]
		public int SourceLength()
		{
			return source.Length;
		}
	}

	/// <summary>
	/// Matches one fixed string. TryResolve sets length to the literal's length even when it fails,
	/// which FindLongestMatch ignores because it checks the return value first.
	/// </summary>
	internal abstract class LiteralMatcher : IResolver
	{
		protected readonly string literal;

		public abstract Token Resolve(string text, ref int position, ref int line);

		internal LiteralMatcher(string literal)
		{
			this.literal = literal;
		}

		public bool TryResolve(string text, int position, out int length)
		{
			length = literal.Length;
			return position + literal.Length <= text.Length && text.Substring(position, literal.Length) == literal;
		}

		public override string ToString()
		{
			return string.Format(StringTable.GetString173(), literal);
		}
	}

	internal abstract class CharMatcher : IResolver
	{
		public abstract int IndexOfChar(char c);

		public abstract Token CreateToken(int index);

		/// <summary>
		/// Every match is exactly one character; subclasses supply only a character's table
		/// position and the token built from it.
		/// </summary>
		public bool TryResolve(string text, int position, out int length)
		{
			length = 1;
			return IndexOfChar(text[position]) != -1;
		}

		public Token Resolve(string text, ref int position, ref int line)
		{
			char c = text[position++];
			int index = IndexOfChar(c);
			// Rechecks the character taken at position, which a successful TryResolve at that
			// position has already found in the table.
			if (index == -1)
			{
				throw new ArgumentException(c.ToString());
			}
			return CreateToken(index);
		}
	}
}

namespace Notation.Lookup
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using Internals;
	using Resources.Text;

	/// <summary>
	/// A token holding a position in a name table; Text looks up the name through NameAt. A value
	/// of -1, which Array.IndexOf returns for a missing name, is refused at construction.
	/// </summary>
	[DefaultMember("Item")]
	internal abstract class IndexedNameBase : Token
	{
		protected readonly int index;

		[SpecialName]
		public abstract string NameAt(int position);

		protected IndexedNameBase(int index)
		{
			if (index == -1)
			{
				throw new ArgumentException(StringTable.GetString174());
			}
			this.index = index;
		}

		[SpecialName]
		public override string Text()
		{
			return NameAt(index);
		}
	}
}
