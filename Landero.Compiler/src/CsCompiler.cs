/*
 * Enumerations of compile output kinds and plugin packaging plans, each with fixed integer values.
 */
using System;

namespace Landero.Compiler
{
	/// <summary>
	/// コンパイルをする種別
	/// </summary>
	public enum CompileKind
	{
		Executable = 0,
		Library = 1,
		Console = 2,
		Test = 3,
	}

	/// <summary>
	/// パッケージの配布プラン
	/// </summary>
	public enum PluginPackaging
	{
		None = 0,
		All = 1,
		IncludeRequiredOnly = 2,
		CopyFileRequiredOnly = 3,
	}
}
