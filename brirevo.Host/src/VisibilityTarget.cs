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
		None = 0,
		/// <summary>
		/// フォームデザイナ。
		/// </summary>
		FormDesigner = 1,
		/// <summary>
		/// コードアシスト。
		/// </summary>
		CodeAssist = 2,
		/// <summary>
		/// 全て。
		/// </summary>
		All = FormDesigner | CodeAssist | Method | LanderoEnglish,
		/// <summary>
		/// 手順の一覧。
		/// </summary>
		Method = 4,
		/// <summary>
		/// 英語版の一覧。
		/// </summary>
		LanderoEnglish = 8,
		/// <summary>
		/// エディタ（CodeAssist と同じ）。
		/// </summary>
		Editor = CodeAssist,
	}
}
