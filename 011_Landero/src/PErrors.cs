namespace Landero {
	/// <summary>
	/// Landeroエラー。
	/// </summary>
	public enum PErrors {
		/// <summary>
		/// Numbered error codes; members are not in numeric order, so match by value, not position.
		/// </summary>
		指定してください = 104,
		範囲外 = 103,
		指定できません = 110,
		適した手順が見つからない = 117,
		適した手順が見つからないX = 118,
		ファイルが見つからない = 201,
		フォルダが見つからない = 202,
		関数設定項目が見つからない = 302,
	}
}
