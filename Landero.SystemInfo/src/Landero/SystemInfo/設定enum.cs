/*
 * Maps registry value kinds to members whose integers match RegistryValueKind.
 */
using Microsoft.Win32;

namespace Landero.SystemInfo
{
	/// <summary>
	/// レジストリ値の種類
	/// </summary>
	[列挙体(typeof(RegistryValueKind))]
	public enum 設定enum : int
	{
		文字列 = 1,
		バイナリ = 3,
		数値 = 4,
		長数値 = 11,
		複数行文字列 = 7,
		展開可能な文字列 = 2,
	}
}
