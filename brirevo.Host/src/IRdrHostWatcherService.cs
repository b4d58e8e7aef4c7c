namespace Landero {
	/// <summary>
	/// 実行Hostを監視するサービスを提供するインターフェイスです。
	/// </summary>
	public interface IRdrHostWatcherService : IIreHostService {
		/// <summary>
		/// エンジンを停止します。
		/// </summary>
		void Close();
	}
}
