namespace Landero.CoreLibrary
{
	/// <summary>
	/// The kind of a .NET type named in a script (「ネット型 System.Text.StringBuilder」): the parser gives
	/// such a name phrase (ネット型名句) this type; the value itself is the System.Type, held by a PObjectManaged.
	/// </summary>
	public sealed class ドットネット型
	{
	}
}
