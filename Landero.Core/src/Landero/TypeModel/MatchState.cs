namespace Landero.TypeModel
{
	/// <summary>
	/// メソッド照合状態を表す列挙値です。
	/// </summary>
	public enum MatchState
	{
		/// <summary>
		/// 未設定
		/// </summary>
		None ,
		/// <summary>
		/// 完全照合
		/// </summary>
		PerfectMatch ,
		/// <summary>
		/// 照合
		/// </summary>
		Match ,
		/// <summary>
		/// 不適合
		/// </summary>
		Mismatch ,
		/// <summary>
		/// 一つ不足
		/// </summary>
		MissingOne
	}
}
