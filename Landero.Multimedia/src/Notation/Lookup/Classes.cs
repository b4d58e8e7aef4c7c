/*
 * Provides resolvers that turn a matched word or single character into a token holding its index
 * into a fixed table. It also maps each Tier value to a label character. The name lookups hand
 * their table to NameListLookup for matching and recover the index with Array.IndexOf when
 * building the token. Each entry class reads its name or character back by that index when asked
 * for its text.
 */
namespace Notation.Lookup
{
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using Internals;
	using Resources.Text;

	[DefaultMember("Item")]
	internal class NameEntry : IndexedNameBase
	{
		internal NameEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override string NameAt(int position)
		{
			return Symbols.TonicNames[position];
		}
	}

	internal class NameLookup : NameListLookup
	{
		private NameLookup()
			: base(Symbols.TonicNames)
		{
		}

		/// <summary>
		/// The name arrives from a match against this same table, so IndexOf normally finds it; a
		/// -1 result would make the IndexedNameBase constructor throw.
		/// </summary>
		public override Token CreateToken(string name)
		{
			return new NameEntry(Array.IndexOf(Symbols.TonicNames, name));
		}

		public static readonly NameLookup Instance = new NameLookup();
	}

	[DefaultMember("Item")]
	internal class AltNameEntry : IndexedNameBase
	{
		internal AltNameEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override string NameAt(int position)
		{
			return Symbols.AltTonicNames[position];
		}
	}

	internal class AltNameLookup : NameListLookup
	{
		private AltNameLookup()
			: base(Symbols.AltTonicNames)
		{
		}

		public override Token CreateToken(string name)
		{
			return new AltNameEntry(Array.IndexOf(Symbols.AltTonicNames, name));
		}

		public static readonly AltNameLookup Instance = new AltNameLookup();
	}

	[DefaultMember("Item")]
	internal class CharEntry : CharTokenBase
	{
		internal CharEntry(int index)
			: base(index)
		{
		}

		[SpecialName]
		public override char CharAt(int position)
		{
			return StringTable.GetString188()[position];
		}
	}

	internal class CharLookup : CharMatcher
	{
		private CharLookup()
		{
		}

		/// <summary>
		/// The character's position in the table is both the match test, with -1 meaning no match
		/// in CharMatcher.TryResolve, and the index stored in the token.
		/// </summary>
		public override int IndexOfChar(char c)
		{
			return StringTable.GetString188().IndexOf(c);
		}

		public override Token CreateToken(int index)
		{
			return new CharEntry(index);
		}

		public static readonly CharLookup Instance = new CharLookup();
	}
}

namespace Landero.Multimedia.Melody
{
	using Internals;
	using Resources.Text;

	public static class BracketTypeConverter
	{
		/// <summary>
		/// Places each Tier at an even position from 0 to 8 in the label strings; any other value
		/// gives -1.
		/// </summary>
		private static int ToIndex(Tier type)
		{
			int index;
			switch (type)
			{
				case Tier.Starting:
					index = 0;
					break;
				case Tier.Stopping:
					index = 2;
					break;
				case Tier.Paused:
					index = 4;
					break;
				case Tier.Halted:
					index = 6;
					break;
				case Tier.Running:
					index = 8;
					break;
				default:
					return -1;
			}
			return index;
		}

		/// <summary>
		/// Reads from the same table SymbolLookup matches against, so Starting yields that table's
		/// first character; GetSecondaryLabel does the same with FlagLookup's table.
		/// </summary>
		internal static string GetPrimaryLabel(Tier type)
		{
			return StringTable.GetString109()[ToIndex(type)].ToString();
		}

		internal static string GetSecondaryLabel(Tier type)
		{
			return StringTable.GetString110()[ToIndex(type)].ToString();
		}
	}
}
