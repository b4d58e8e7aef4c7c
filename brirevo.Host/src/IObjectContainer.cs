namespace Landero {
	/// <summary>
	/// オブジェクトのコンテナのためのインターフェイスです。
	/// </summary>
	[非表示]
	public interface IObjectContainer : IObjectCollection, ILanderoClass {
		/// <summary>
		/// コンテナ名を取得します。
		/// </summary>
		string Name { get; }
	}
}
