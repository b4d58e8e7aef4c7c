using Landero.Model;

namespace Landero.Compiler {
	/// <summary>
	/// Holds per-build options read by the compiler; a fresh instance leaves every flag false and
	/// Packaging at its zero value.
	/// </summary>
	public class CompileParameter {
		/// <summary>
		/// アセンブリをX86専用モードでコンパイルします。
		/// </summary>
		public bool X86ModeOnly;
		/// <summary>
		/// コンパイルした実行可能ファイルを、管理者として実行するように設定します。
		/// </summary>
		public bool RunAsAdmin;
		/// <summary>
		/// プラグインの梱包方法。
		/// </summary>
		public PluginPackaging Packaging;

		public string DreamerPhrase;
	}
}
