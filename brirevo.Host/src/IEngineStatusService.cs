namespace Landero {
	/// <summary>
	/// エンジンの状態を取得するサービスを提供するインターフェイスです。
	/// </summary>
	public interface IEngineStatusService : IIreHostService {
		/// <summary>
		/// エンジンが中断したかどうかを取得します。
		/// </summary>
		bool IsStoped { get;}
	}
}
