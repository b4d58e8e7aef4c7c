namespace Landero {
	/// <summary>
	/// スコープ。
	/// </summary>
	public interface IScope : IIreServiceContainer {
		/// <summary>
		/// ホスト。
		/// </summary>
		IreHost Host { get; }
	}
}
