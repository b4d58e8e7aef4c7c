namespace Internals
{
	/// <summary>
	/// Reads one kind of token. TryResolve measures the match at a position without moving;
	/// Resolve reads the same span, moves the position past it and counts the lines it crosses.
	/// </summary>
	internal interface IResolver
	{
		Token Resolve(string text, ref int position, ref int line);

		bool TryResolve(string text, int position, out int length);
	}
}
