namespace Landero {
	/// <summary>
	/// セキュリティ設定を取得するサービスを提供するインターフェイスです。
	/// </summary>
	public interface IPSecurityService : IIreHostService {
		/// <summary>
		/// コード要求の可否を判定します。
		/// </summary>
		/// <param name="requireAction">動作の種類。</param>
		void Demand(RequireActions requireAction);
		/// <summary>
		/// ファイル操作要求の可否を判定します。
		/// </summary>
		/// <param name="path">扱うファイルのパス。</param>
		/// <param name="access">扱うファイルのアクセス方法。</param>
		void Demand(string path, System.IO.FileAccess access);
	}
}
