using System;

namespace Landero {
	/// <summary>
	/// 可視性の対象。
	/// </summary>
	[Flags]
	public enum VisibilityTarget {
		/// <summary>
		/// なし。
		/// </summary>
		None,
		/// <summary>
		/// フォームデザイナ。
		/// </summary>
		FormDesigner,
		/// <summary>
		/// コードアシスト。
		/// </summary>
		CodeAssist,
		/// <summary>
		/// 全て。
		/// </summary>
		All = FormDesigner | CodeAssist,
	}
}
