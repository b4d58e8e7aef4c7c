/*
 * Carries unevaluated text. Converting a null PLiteral to string gives null instead of throwing.
 */
namespace Landero
{
	/// <summary>
	/// 手順へ書かれたままの文字列（評価しない語）を渡す値です。文字列として読めます。
	/// </summary>
	public class PLiteral
	{
		private readonly string text;

		public PLiteral(string text)
		{
			this.text = text;
		}

		public static implicit operator string(PLiteral literal)
		{
			return literal == null ? null : literal.text;
		}

		public override string ToString()
		{
			return text;
		}
	}
}
