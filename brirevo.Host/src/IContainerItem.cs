namespace Landero {
	/// <summary>
	/// コンテナ内に置かれるオブジェクトを表すインターフェイスです。
	/// </summary>
	[非表示]
	public interface IContainerItem : ILanderoClass {
		/// <summary>
		/// オブジェクト名を取得します。
		/// </summary>
		string Name { get; }
	}
}
