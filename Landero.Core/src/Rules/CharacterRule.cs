/*
 * Base for rules matching one character: a subclass maps characters to indices and builds tokens
 * from them, and this class turns a hit into the cursor's current token.
 */
using System;
using App.Delegates;
using Landero.Model;

namespace Rules
{
	/// <summary>
	///		一文字の記号を字句として解析するクラスの基底。
	/// </summary>
	internal abstract class CharacterRule : IOperandMatcher
	{
		/// <summary>
		///		指定した型の字句を作成できるかを検査します。
		/// </summary>
		public abstract bool CanAccept(ParseCursor cursor, Type condition);

		/// <summary>
		///		記号のインデックスから字句を作成します。
		/// </summary>
		public abstract Token CreateToken(int index);

		/// <summary>
		///		記号のインデックスを取得します。
		/// </summary>
		public abstract int IndexOfChar(char symbol);

		/// <summary>
		///		現在位置の記号を字句として設定します。
		/// </summary>
		public bool Accepts(ParseCursor cursor)
		{
			// The character at the cursor must be in the set; otherwise an ArgumentException
			// carrying that character is thrown.
			char symbol = cursor.Source[cursor.Position()];
			int index = IndexOfChar(symbol);
			if (index == -1)
			{
				throw new ArgumentException(symbol.ToString());
			}
			Token token = CreateToken(index);
			cursor.SetCurrentToken(token);
			return true;
		}

		/// <summary>
		///		現在位置の記号を字句として設定します。
		/// </summary>
		public bool CanAcceptAs(ParseCursor cursor, Type condition)
		{
			// The requested type is ignored, and the same token as Accepts is produced.
			return Accepts(cursor);
		}

		/// <summary>
		///		指定位置の文字が記号であれば 1、そうでなければ 0 を返します。
		/// </summary>
		public int IndexOfOperand(string plain, int position, Type condition)
		{
			// Length is 1 for a symbol and 0 otherwise; condition is not used, and position must
			// be inside plain.
			return IndexOfChar(plain[position]) != -1 ? 1 : 0;
		}
	}
}
