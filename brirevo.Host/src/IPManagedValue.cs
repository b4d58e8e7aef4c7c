namespace Landero {
	/// <summary>
	/// マネージドな値をもつオブジェクトのためのインターフェイスです。
	/// </summary>
	public interface IPManagedValue {
		/// <summary>
		/// マネージドオブジェクトにアクセスします。
		/// </summary>
		object ManagedObject { get; }
	}
}
