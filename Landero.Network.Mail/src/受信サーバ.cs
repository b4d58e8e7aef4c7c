using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// 受信サーバの抽象クラス
	/// </summary>
	public abstract class 受信サーバ : ILanderoClass {
		/// <summary>
		/// メールボックスをすべて取得
		/// </summary>
		/// <returns>取得したメールボックス</returns>
		/// <exception cref="LanderoException">メールボックス取得に失敗した場合に発生する例外</exception>
		[自分からAttribute]
		public abstract 受信メールボックス型 受信();
	}
}
