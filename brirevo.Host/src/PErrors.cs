/*
 * Error codes for the host, where many names are aliases of a few base values, so different names
 * can convert to the same integer.
 */
namespace Landero {
	/// <summary>
	/// Landeroエラー。
	/// </summary>
	public enum PErrors {
		指定してください = 104,
		範囲外 = 103,
		指定できません = 110,
		適した手順が見つからない = 117,
		適した手順が見つからないX = 118,
		ファイルが見つからない = 201,
		フォルダが見つからない = 202,
		関数設定項目が見つからない = 302,
		Pi00103 = 範囲外,
		Pi00123 = 123,
		Pi00132 = 132,
		/// <summary>
		/// Every name from here through NotFound equals 範囲外 (103), so Enum.ToString on that value
		/// may return any of these names.
		/// </summary>
		IndexInRange = 範囲外,
		IndexOutOfRange = 範囲外,
		PBGetPItemOutOfIndex = 範囲外,
		n範囲外の数値 = 範囲外,
		色のレベルが範囲外 = 範囲外,
		配列添字が範囲外 = 範囲外,
		配列添字範囲エラー = 範囲外,
		配列添字範囲外 = 範囲外,
		Number減未満 = 範囲外,
		NotFound = 範囲外,
		RequireNonEmpty = 指定してください,
		ArgumentEmpty = 指定してください,
		配列の添字要素なし = 指定してください,
		RequirePositiveNumber = 指定できません,
		式への代入はできない = 指定できません,
		CantFindFile = ファイルが見つからない,
		存在しない場所のファイルが操作された = フォルダが見つからない,
		VariableNotDeclare = 301,
	}
}
