using DRADETEC.Net;

namespace Landero.Network.Mail {
	/// <summary>
	/// 受信メールボックスの種類を表す抽象クラスです。
	/// </summary>
	public abstract class 受信メールボックス型 : ILanderoClass {
		#region プロパティ

		/// <summary>
		/// メールボックス内のメールの数を取得します。
		/// </summary>
		public abstract int 件数 { get; }
		#endregion
	}
}
