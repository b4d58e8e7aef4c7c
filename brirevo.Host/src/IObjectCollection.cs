namespace Landero {
	/// <summary>
	/// オブジェクトのコンテナのためのインターフェイスです。
	/// </summary>
	[非表示]
	public interface IObjectCollection : ILanderoClass {
		/// <summary>
		/// 子部品一覧を取得します。
		/// </summary>
		object[] 子部品一覧 { get; }

		/// <summary>
		/// Marked 除外; looks up a child object by key without throwing.
		/// </summary>
		[除外]
		bool TryGeyValue(string key, out ILanderoClass value);
	}
}
