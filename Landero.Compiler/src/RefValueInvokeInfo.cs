using System.Reflection.Emit;

namespace Landero.Compiler {
	/// <summary>
	/// 参照呼出情報。
	/// </summary>
	public struct RefValueInvokeInfo {
		/// <summary>
		/// 本地变量「参照演算用参数数组」。
		/// </summary>
		public LocalBuilder ArgsLocal;
		/// <summary>
		/// 本地变量「所引继用变量名数组」。
		/// </summary>
		public LocalBuilder NamesLocal;
		/// <summary>
		/// Despite its name this is a field, not a local.
		/// </summary>
		public FieldBuilder ParticlesLocal;
	}
}
