namespace Landero.TypeModel
{
	/// <summary>
	/// メッソド照合レベルを表す列挙値です。
	/// </summary>
	public enum MatchLevels
	{
		/// <summary>
		/// 合格を表します。
		/// </summary>
		Passed ,
		/// <summary>
		/// 被補語の合格を表します。
		/// </summary>
		ReceiverPassed ,
		/// <summary>
		/// 完全照合を表します。
		/// </summary>
		Perfect ,
		/// <summary>
		/// 照合を表します。
		/// </summary>
		Matched ,
		/// <summary>
		/// 正当性を表します。
		/// </summary>
		Positive ,
		/// <summary>
		/// 不一致を表します。
		/// </summary>
		Mismatched ,
		/// <summary>
		/// 不足を表します。
		/// </summary>
		Missing
	}
}
