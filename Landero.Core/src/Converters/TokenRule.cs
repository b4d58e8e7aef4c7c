/*
 * Matches one symbol character: the symbol's position in the symbols string is its index, and the
 * matched character becomes a TToken built from that index.
 */
using System;

using App.Delegates;
using Landero.Model;

namespace Converters
{
	/// <summary>
	///		記号をパースするクラスのひな形。
	/// </summary>
	internal class TokenRule<TToken> : global::Rules.CharacterRule where TToken : Token
	{
		/// <summary>
		///		記号の一覧を指定して <see cref="TokenRule{TToken}"/> クラスのインスタンスを構築します。
		/// </summary>
		/// <param name="symbols">
		///		記号の一覧。
		/// </param>
		internal TokenRule(string symbols)
		{
			// IndexOfChar looks symbols up here, so each character's index is its first position
			// in this string.
			this.symbols = symbols;
		}

		/// <summary>
		///		指定した型の字句を作成できるかを検査します。
		/// </summary>
		public override bool CanAccept(ParseCursor cursor, Type condition)
		{ return condition.IsAssignableFrom(typeof(TToken)); }

		/// <summary>
		/// The token is built by reflection through a constructor that takes one int, public or
		/// not; a TToken without such a constructor makes CreateInstance throw.
		/// </summary>
		public override Token CreateToken(int symbol)
		{
			var classInfo = typeof(TToken);
			var parameter = new object[] { symbol };
			var result = System.Activator.CreateInstance(classInfo, System.Reflection.BindingFlags.Public| System.Reflection.BindingFlags.NonPublic| System.Reflection.BindingFlags.Instance, null, parameter, null);
			return  (Token)result;
		}

		/// <summary>
		///		記号のインデックスを取得します。
		/// </summary>
		public override int IndexOfChar(char symbol)
		{ return symbols.IndexOf(symbol); }

		private string symbols;
	}
}
