namespace Landero {
	/// <summary>
	/// プロデール内部エラーを示す例外を定義します。
	/// このクラスはプロデールが作った例外を受け取るためにのみ使用されます。 
	/// </summary>
	public class LanderoInternalException : LanderoException {

		/// <summary>
		/// 指定したエラー番号による例外クラスのインスタンスを初期設定で作成します。 
		/// </summary>
		/// <param name="errorNumber"></param>
		/// <param name="arguments"></param>
		public LanderoInternalException(PErrors errorNumber, params object[] arguments)
			: this((int)errorNumber, arguments) { }

		/// <summary>
		/// 指定したエラー番号による例外クラスのインスタンスを初期設定で作成します。 
		/// </summary>
		/// <param name="errorNumber"></param>
		/// <param name="arguments"></param>
		public LanderoInternalException(int errorNumber, params object[] arguments)
			: base(ScriptEngine.A(errorNumber, arguments)) {
			// The message is built by the base constructor from the number and arguments; both are
			// also kept here so handlers can read the raw error data.
			this.errorNumber = errorNumber;
			this.arguments = arguments;
		}
	}
}
