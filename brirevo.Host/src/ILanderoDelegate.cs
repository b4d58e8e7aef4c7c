namespace Landero {
	/// <summary>
	/// IreHost上で動くデリゲートを射影するインターフェイスです。
	/// </summary>
	public interface ILanderoDelegate {
		/// <summary>
		/// デリゲートを実行します。
		/// </summary>
		/// <typeparam name="T">戻り値の型。</typeparam>
		/// <param name="scope">デリゲートのスコープ。</param>
		/// <param name="parameters">パラメーター配列。</param>
		/// <returns>戻り値。</returns>
		T Invoke<T>(IScope scope, params object[] parameters);
	}
	/// <summary>
	/// 処理の進行状況表示を担当するデリゲートです。
	/// </summary>
	/// <param name="sender">送信元。</param>
	/// <param name="e">処理の状況情報。</param>
	public delegate void LanderoEventHandler(object sender, LanderoEventArgs e);
}
