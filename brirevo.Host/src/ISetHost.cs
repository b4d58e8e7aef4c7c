namespace Landero {
	/// <summary>
	/// ホストを格納するインターフェイスです。
	/// </summary>
	public interface ISetHost {
		/// <summary>
		/// ホストを格納します。
		/// </summary>
		void SetHost(IreHost host);
	}
}
