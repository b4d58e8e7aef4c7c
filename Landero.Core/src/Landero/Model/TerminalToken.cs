/*
 * Base for tokens that keep their source text as a string and report it as Text.
 */
using System;

namespace Landero.Model
{
	/// <summary>
	///		文字列をそのまま保持する終端の字句を表します。
	/// </summary>
	public abstract class TerminalToken : Token, ILiteralPhrase, IPhrase, IStatement, ICodeElement
	{
		protected string text;

		/// <summary>
		/// Tokens built without a range carry CodeRange.Empty, which SetCurrentToken replaces with
		/// a range at the cursor.
		/// </summary>
		protected TerminalToken(string value) : this(value, CodeRange.Empty)
		{
		}

		protected TerminalToken(string value, CodeRange range) : base(range)
		{
			text = value;
		}

		protected TerminalToken(string value, CodePosition position) : base(position)
		{
			text = value;
		}

		/// <summary>
		///		字句の文字列が指定した一覧に含まれているかを検査します。
		/// </summary>
		public bool Match(string[] strings)
		{
			// Compares with string equality, so a match must be exact and case-sensitive.
			return Array.IndexOf(strings, text) != -1;
		}

		/// <summary>
		///		指定した文字列が一文字であるかを検査します。
		/// </summary>
		internal bool IsSingleCharacter(string value)
		{
			// Returns true exactly for a string of length one; the token's own text is not used.
			if (value.Length != 1)
			{
				return false;
			}
			for (int i = 0; i < value.Length; i++)
			{
				if (value[0] == value[i])
				{
					return true;
				}
			}
			return false;
		}

		public override string Text => text;
	}
}
