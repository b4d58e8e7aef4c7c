using System;

namespace Landero {
	/// <summary>
	/// クラスのロード方法。
	/// </summary>
	[Flags]
	public enum ClassLoadMode {
		/// <summary>
		/// 参照アセンブリ内のクラスをロードします。
		/// </summary>
		Public = 0,
		/// <summary>
		/// 非公開クラスをロードします。
		/// </summary>
		IncludeNonPublic = 1,
		/// <summary>
		/// プログラムクラスを含みクラスの実体が一度はロードされます。
		/// </summary>
		Explicit = 2,
	}
}
