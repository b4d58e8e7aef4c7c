namespace Landero {
	/// <summary>
	/// 手順型のインターフェイスです。
	/// </summary>
	public interface IPDriverType {
		/// <summary>
		/// 基準オブジェクトを設定します。
		/// </summary>
		void SetBaseObject(object baseObject);
	}
}
