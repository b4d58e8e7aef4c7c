/*
 * Defines resolvers and tokens for three more single-character tables and for whitespace and line
 * breaks. AltCharLookup mirrors CharLookup over a second table. SymbolLookup and FlagLookup build
 * bracket entries from the two label strings that BracketTypeConverter also reads, with
 * SymbolLookup's entries reporting opening and FlagLookup's not. WhitespaceScanner measures runs
 * of spaces, ideographic spaces and tabs. LineBreakScanner measures a single break, where CR
 * followed by LF counts as one break of length 2.
 */
namespace Notation.Lookup
{
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using Internals;
	using Resources.Text;

	[DefaultMember("Item")]
	internal class AltCharEntry : CharTokenBase
	{
		internal AltCharEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return StringTable.GetString189()[position];
		}
	}

	internal class AltCharLookup : CharMatcher
	{
		private AltCharLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return StringTable.GetString189().IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new AltCharEntry(index);
		}

		public static readonly AltCharLookup Instance = new AltCharLookup();
	}

	[DefaultMember("Item")]
	internal class SymbolEntry : BracketEntry
	{
		internal SymbolEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return StringTable.GetString109()[position];
		}

		/// <summary>
		/// Entries from SymbolLookup always report opening, while FlagEntry always reports false;
		/// the bracket kind comes from which table matched, not from the character itself.
		/// </summary>
		[SpecialName]
		public override bool IsOpening()
		{
			return true;
		}
	}

	internal class SymbolLookup : CharMatcher
	{
		private SymbolLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return StringTable.GetString109().IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new SymbolEntry(index);
		}

		internal static readonly SymbolLookup Instance = new SymbolLookup();
	}

	[DefaultMember("Item")]
	internal class FlagEntry : BracketEntry
	{
		internal FlagEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return StringTable.GetString110()[position];
		}

		[SpecialName]
		public override bool IsOpening()
		{
			return false;
		}
	}

	internal class FlagLookup : CharMatcher
	{
		private FlagLookup()
		{
		}

		public override int IndexOfChar(char c)
		{
			return StringTable.GetString110().IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new FlagEntry(index);
		}

		internal static readonly FlagLookup Instance = new FlagLookup();
	}
}

namespace Internals
{
	using System;

	internal class WhitespaceScanner : IResolver
	{
		private WhitespaceScanner()
		{
		}

		/// <summary>
		/// Consumes the whole run of Symbols.WhitespaceChars as one token, the same length
		/// TryResolve measured, so a run of any length yields a single token.
		/// </summary>
		public Token Resolve(string text, ref int position, ref int line)
		{
			int length = 0;
			for (; position + length < text.Length && Array.IndexOf(Symbols.WhitespaceChars, text[position + length]) != -1; length++)
			{
			}
			WhitespaceToken token = new WhitespaceToken(text.Substring(position, length));
			position += length;
			return token;
		}

		public bool TryResolve(string text, int position, out int length)
		{
			for (length = 0; position + length < text.Length && Array.IndexOf(Symbols.WhitespaceChars, text[position + length]) != -1; length++)
			{
			}
			return length != 0;
		}

		internal static readonly WhitespaceScanner Instance = new WhitespaceScanner();
	}

	internal class LineBreakScanner : IResolver
	{
		private LineBreakScanner()
		{
		}

		/// <summary>
		/// Any character other than CR or LF yields null without moving position, and a CR on its
		/// own is a break of length 1.
		/// </summary>
		public Token Resolve(string text, ref int position, ref int line)
		{
			int length;
			char current = text[position];
			if ('\r' == current)
			{
				// For "\r\n" at position 0 the length is 2, so both characters form one token and
				// position becomes 2.
				length = position + 1 < text.Length && '\n' == text[position + 1] ? 2 : 1;
			}
			else
			{
				if ('\n' != current)
				{
					return null;
				}
				length = 1;
			}
			LineBreakToken token = LineBreakToken.Create(text.Substring(position, length));
			position += length;
			return token;
		}

		/// <summary>
		/// Besides Tokenizer, NoteScanner calls this to find where a line ends. Reporting 2 for CR
		/// LF lets callers step over the pair at once instead of seeing two breaks.
		/// </summary>
		public bool TryResolve(string text, int position, out int length)
		{
			char current = text[position];
			if (position >= text.Length)
			{
				length = 0;
				return false;
			}
			if ('\r' == current)
			{
				length = position + 1 < text.Length && '\n' == text[position + 1] ? 2 : 1;
			}
			else
			{
				if ('\n' != current)
				{
					length = 0;
					return false;
				}
				length = 1;
			}
			return true;
		}

		internal static readonly LineBreakScanner Instance = new LineBreakScanner();
	}
}
