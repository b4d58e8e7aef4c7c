namespace Internals
{
	using System;
	using System.Collections.Generic;
	using Landero.Multimedia.Melody;
	using Notation.Lookup;

	/// <summary>
	/// Turns the text of one part into its Song. A part is read token by token:
	/// <list type="bullet">
	/// <item>note name [sharp|flat|natural]... [length]: a note; the length is a note value
	/// (4 a quarter = 1 beat, 8 an eighth ...) with dots, or the default length;</item>
	/// <item>a command of the character tables (CharEntry, AltCharEntry; the same index is the same
	/// command in both): rest [length], octave number, octave up, octave down, default length,
	/// volume number, channel number;</item>
	/// <item>@ number: instrument; ! kind[,value1[,value2]]: a raw channel message;</item>
	/// <item>tie (~ ^) length and prolongation mark (ー): lengthen the previous note, rest or chord;</item>
	/// <item>brackets: Starting encloses a chord [length], Stopping a repeat [count, 2 if none],
	/// Paused a tuplet squeezed into [length];</item>
	/// <item>whitespace, line breaks, comments, bar lines, commas and full stops separate.</item>
	/// </list>
	/// Anything else is an error that names its line and column.
	/// </summary>
	internal class Track
	{
		/// <summary>
		/// Pitch class of each degree of a note name, Stage.Zero being 0.
		/// </summary>
		private static readonly int[] PitchClasses = { 0, 2, 4, 5, 7, 9, 11 };

		/// <summary>
		/// Index of each command in the character tables (StringTable.GetString188 and 189).
		/// </summary>
		private const int RestCommand = 0;
		private const int OctaveCommand = 1;
		private const int OctaveUpCommand = 2;
		private const int OctaveDownCommand = 3;
		private const int LengthCommand = 4;
		private const int VolumeCommand = 5;
		private const int ChannelCommand = 6;

		/// <summary>
		/// In beats; each part starts from a quarter note.
		/// </summary>
		private float defaultLength;

		internal Song ToSong(string score)
		{
			defaultLength = 1f;
			ScanCursor cursor = new Tokenizer().Start(score);
			cursor.Advance();
			List<ScalableBase> events = new List<ScalableBase>();
			ReadEvents(cursor, events, null);
			return new Song(events.ToArray());
		}

		/// <summary>
		/// Reads to the end of the score, or up to the closing bracket of the given tier, which is
		/// left for the caller.
		/// </summary>
		private void ReadEvents(ScanCursor cursor, List<ScalableBase> events, Tier? closing)
		{
			while (!cursor.IsFinished())
			{
				Token token = cursor.CurrentToken();
				if (closing.HasValue && cursor.IsSymbol(closing.Value))
				{
					return;
				}
				if (token is WhitespaceToken || token is LineBreakToken || token is EnclosedToken || token is PrefixedToken
					|| token is BarEntry || token is CommaEntry || token is StopEntry)
				{
					cursor.Advance();
				}
				else if (token is DiatonicNameEntry)
				{
					events.Add(ReadNote(cursor));
				}
				else if (token is CharEntry || token is AltCharEntry)
				{
					ReadCommand(cursor, events);
				}
				else if (token is AtEntry)
				{
					cursor.Advance();
					events.Add(new InstrumentEvent(ReadNumber(cursor)));
				}
				else if (token is BangEntry)
				{
					events.Add(ReadControl(cursor));
				}
				else if (token is TildeEntry || token is CaretEntry)
				{
					ScalableBase last = LastSounding(events, token);
					cursor.Advance();
					last.Extend(ReadLength(cursor, true));
				}
				else if (token is DashEntry)
				{
					LastSounding(events, token).Extend(defaultLength);
					cursor.Advance();
				}
				else if (cursor.IsRest(Tier.Starting))
				{
					events.Add(ReadChord(cursor));
				}
				else if (cursor.IsRest(Tier.Stopping))
				{
					ReadRepeat(cursor, events);
				}
				else if (cursor.IsRest(Tier.Paused))
				{
					ReadTuplet(cursor, events);
				}
				else
				{
					throw Unexpected(token);
				}
			}
			if (closing.HasValue)
			{
				throw new ArgumentException(string.Format("「{0}」に対応する「{1}」がありません。",
					BracketTypeConverter.GetPrimaryLabel(closing.Value), BracketTypeConverter.GetSecondaryLabel(closing.Value)));
			}
		}

		private NoteEvent ReadNote(ScanCursor cursor)
		{
			int noteNumber = PitchClasses[(int)((DiatonicNameEntry)cursor.CurrentToken()).KindOf()];
			臨時記号 accidental = 臨時記号.なし;
			cursor.Advance();
			while (true)
			{
				if (cursor.HasToken<HashEntry>())
				{
					noteNumber++;
					accidental = 臨時記号.シャープ;
				}
				else if (cursor.HasToken<FlatEntry>())
				{
					noteNumber--;
					accidental = 臨時記号.フラット;
				}
				else if (cursor.HasToken<NaturalEntry>())
				{
					accidental = 臨時記号.ナチュラル;
				}
				else
				{
					break;
				}
				cursor.Advance();
			}
			return new NoteEvent(noteNumber, accidental, ReadLength(cursor, false));
		}

		private void ReadCommand(ScanCursor cursor, List<ScalableBase> events)
		{
			Token token = cursor.CurrentToken();
			int command = ((CharTokenBase)token).Index();
			cursor.Advance();
			switch (command)
			{
				case RestCommand:
					events.Add(new RestEvent(ReadLength(cursor, false)));
					break;
				case OctaveCommand:
					events.Add(new KeyEvent(ReadNumber(cursor)));
					break;
				case OctaveUpCommand:
					events.Add(new OctaveUpEvent());
					break;
				case OctaveDownCommand:
					events.Add(new OctaveDownEvent());
					break;
				case LengthCommand:
					defaultLength = ReadLength(cursor, true);
					break;
				case VolumeCommand:
					events.Add(new VolumeEvent((byte)ReadNumber(cursor)));
					break;
				case ChannelCommand:
					events.Add(new ChannelEvent(ReadNumber(cursor)));
					break;
				default:
					throw Unexpected(token);
			}
		}

		private ControlEvent ReadControl(ScanCursor cursor)
		{
			cursor.Advance();
			byte kind = (byte)ReadNumber(cursor);
			int value1 = 0;
			int value2 = 0;
			if (cursor.HasToken<CommaEntry>())
			{
				cursor.Advance();
				value1 = ReadNumber(cursor);
				if (cursor.HasToken<CommaEntry>())
				{
					cursor.Advance();
					value2 = ReadNumber(cursor);
				}
			}
			return new ControlEvent(kind, value1, value2);
		}

		private ChordEvent ReadChord(ScanCursor cursor)
		{
			cursor.Advance();
			List<ScalableBase> notes = new List<ScalableBase>();
			ReadEvents(cursor, notes, Tier.Starting);
			cursor.Advance();
			return new ChordEvent(notes.ToArray(), ReadLength(cursor, false));
		}

		private void ReadRepeat(ScanCursor cursor, List<ScalableBase> events)
		{
			cursor.Advance();
			List<ScalableBase> body = new List<ScalableBase>();
			ReadEvents(cursor, body, Tier.Stopping);
			cursor.Advance();
			int count = cursor.HasToken<DigitEntry>() ? ReadNumber(cursor) : 2;
			for (int i = 0; i < count; i++)
			{
				foreach (ScalableBase item in body)
				{
					events.Add(item.Copy());
				}
			}
		}

		private void ReadTuplet(ScanCursor cursor, List<ScalableBase> events)
		{
			cursor.Advance();
			List<ScalableBase> body = new List<ScalableBase>();
			ReadEvents(cursor, body, Tier.Paused);
			cursor.Advance();
			float length = ReadLength(cursor, false);
			float total = 0f;
			foreach (ScalableBase item in body)
			{
				total += item.Duration();
			}
			foreach (ScalableBase item in body)
			{
				if (total != 0f)
				{
					item.Scale(length / total);
				}
				events.Add(item);
			}
		}

		/// <summary>
		/// A note value with its dots, in beats; without a number it is the default length, unless
		/// one is required.
		/// </summary>
		private float ReadLength(ScanCursor cursor, bool required)
		{
			float length = defaultLength;
			if (cursor.HasToken<DigitEntry>() || required)
			{
				Token first = cursor.CurrentToken();
				int value = ReadNumber(cursor);
				if (value == 0)
				{
					throw Unexpected(first);
				}
				length = 4f / value;
			}
			// Each dot adds half of what the previous part added: a dotted quarter is 1.5 beats,
			// a double-dotted one 1.75.
			float added = length;
			while (cursor.HasToken<DotEntry>())
			{
				added /= 2f;
				length += added;
				cursor.Advance();
			}
			return length;
		}

		private int ReadNumber(ScanCursor cursor)
		{
			if (!cursor.HasToken<DigitEntry>())
			{
				throw Unexpected(cursor.CurrentToken());
			}
			int value = 0;
			while (cursor.HasToken<DigitEntry>())
			{
				value = value * 10 + ((DigitEntry)cursor.CurrentToken()).Value();
				cursor.Advance();
			}
			return value;
		}

		private static ScalableBase LastSounding(List<ScalableBase> events, Token token)
		{
			for (int i = events.Count - 1; i >= 0; i--)
			{
				if (events[i] is NoteEvent || events[i] is RestEvent || events[i] is ChordEvent)
				{
					return events[i];
				}
			}
			throw Unexpected(token);
		}

		private static ArgumentException Unexpected(Token token)
		{
			if (token == null)
			{
				return new ArgumentException("楽譜が途中で終わっています。");
			}
			return new ArgumentException(string.Format("楽譜の{0}行{1}桁目の「{2}」は解釈できません。",
				token.Span().Line, token.Span().Column, token.Text()));
		}
	}
}
