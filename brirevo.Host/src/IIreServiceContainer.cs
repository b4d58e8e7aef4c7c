namespace Landero {
	/// <summary>
	/// ホストに格納したサービスを取得するメソッドを定義したインターフェイスです。
	/// </summary>
	public interface IIreServiceContainer {
		/// <summary>
		/// 指定の型のIreHostServiceを取得します。
		/// </summary>
		/// <typeparam name="T">サービスの型。</typeparam>
		/// <returns>サービスのオブジェクト。</returns>
		T GetSerivce<T>() where T : IIreHostService ;
	}
}
