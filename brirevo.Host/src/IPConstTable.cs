namespace Landero {
	///<summary>
	///定数表のインターフェイスです。
	///</summary>
	public interface IPConstTable {
		/// <summary>
		/// Returns the names of the constants in this table.
		/// </summary>
		string[] GetNames();
	}
}
