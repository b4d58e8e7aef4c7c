namespace Landero {
	/// <summary>
	/// プログレスバー表示コントロールのインターフェイスです。
	/// </summary>
	public interface IProgressHost {
		/// <summary>
		/// 現在の進捗状況に応じて、プログレスバーを設定します。
		/// </summary>
		/// <param name="current">作業の現在値。</param>
		/// <param name="total">作業の合計値。</param>
		/// <param name="description">作業の説明。</param>
		void Process(int current, int total, string description);
	}
}
