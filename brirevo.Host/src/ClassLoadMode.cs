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
		/// <summary>
		/// 既定の読み込み（Public と同じ）。
		/// </summary>
		Default = Public,
		/// <summary>
		/// 標準の読み込み（Public と同じ）。
		/// </summary>
		Standard = Public,
		/// <summary>
		/// 読み込まない。
		/// </summary>
		Disable = 4,
		/// <summary>
		/// 起動時に読み込みます。
		/// </summary>
		Eager = 8,
		/// <summary>
		/// 初めて使うときに読み込みます。
		/// </summary>
		Lazy = 16,
		/// <summary>
		/// 静的な手順を読み込みません。
		/// </summary>
		DoesNotLoadWithStaticMethods = 32,
		/// <summary>
		/// オブジェクトとしてのみ読み込みます。
		/// </summary>
		ObjectOnly = 64,
		/// <summary>
		/// 内部の種類として読み込みます。
		/// </summary>
		Internal = 128,
		/// <summary>
		/// 内部の静的な種類として読み込みます。
		/// </summary>
		InternalStatic = Internal | DoesNotLoadWithStaticMethods,
		/// <summary>
		/// マネージド型を基にした種類として読み込みます。
		/// </summary>
		ManagedBase = 256,
		/// <summary>
		/// 型そのものを種類として読み込みます。
		/// </summary>
		Type = 512,
		/// <summary>
		/// 配列の種類として読み込みます。
		/// </summary>
		Array = 1024,
		/// <summary>
		/// 定数値の種類として読み込みます。
		/// </summary>
		ConstValue = 2048,
		/// <summary>
		/// モデルの種類として読み込みます。
		/// </summary>
		ModelClass = 4096,
		/// <summary>
		/// 独自の方法で読み込みます。
		/// </summary>
		Custom = 8192,
		/// <summary>
		/// 開発者向けの種類としてのみ読み込みます。
		/// </summary>
		DevelopersOnly = 16384,
		/// <summary>
		/// 開発者向け（DevelopersOnly と同じ）。
		/// </summary>
		Developer = DevelopersOnly,
		/// <summary>
		/// 実行中には読み込みません。
		/// </summary>
		NonRealtime = 32768,
		/// <summary>
		/// プラグインからのみ読み込みます。
		/// </summary>
		プラグインのみ = 65536,
		/// <summary>
		/// ユーザ定義の序数詞補語として読み込みます。
		/// </summary>
		ユーザ序数詞補語 = 131072,
	}
}
