using System;

namespace Landero.Compiler {
	/// <summary>
	/// Explicit values keep the numbering stable if members are reordered or stored as integers.
	/// </summary>
	public enum FullCompileMode {
		/// <summary>
		/// 从源代码编译为可执行文件。
		/// </summary>
		Executable = 0,
		/// <summary>
		/// 从源代码编译为程序库。
		/// </summary>
		Library = 1,
		/// <summary>
		/// 从源代码编译为命令行实行文件。
		/// </summary>
		Console = 2,
		/// <summary>
		/// 立即实行文件。
		/// </summary>
		Test = 3
	}
}
