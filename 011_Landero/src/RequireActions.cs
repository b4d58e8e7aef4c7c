using System;

namespace Landero {
	/// <summary>
	/// 最低限必要な危険レベルする。
	/// </summary>
	[Flags]
	public enum RequireActions {
		/// <summary>
		/// 規制なし。
		/// </summary>
		None = 0,
		/// <summary>
		/// システムファイルの読み書き。
		/// </summary>
		SystemFileAccess = 1,
		/// <summary>
		/// システムリソースの乗っ取り。
		/// </summary>
		SystemControl = 2,
		/// <summary>
		/// 外部拡張式の利用。
		/// </summary>
		UseExtention = 4,
		/// <summary>
		/// インターネット接続。
		/// </summary>
		NetworkAccess = 8,
		/// <summary>
		/// 外部プログラムの実行。
		/// </summary>
		LaunchProgram = 16,
		/// <summary>
		/// 全ての操作。
		/// </summary>
		All = SystemFileAccess | SystemControl | UseExtention | NetworkAccess | LaunchProgram,
	}
}
