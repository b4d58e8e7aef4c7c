/*
 * Holds a MethodInfo that is already resolved and returns it unchanged, with no lookup by name.
 */
using System.Reflection;

namespace Landero.MSIL
{
	/// <summary>
	/// 定義済みメソッド呼び出しに関する操作をするクラスです。
	/// </summary>
	public class 定義済みメソッド呼び出し : メソッド呼び出し, ILanderoClass
	{
		private MethodInfo methodInfo;

		/// <summary>
		/// メソッド情報からメソッド呼び出しオブジェクトを作成します。
		/// </summary>
		public 定義済みメソッド呼び出し(MethodInfo methodInfo)
		{
			this.methodInfo = methodInfo;
		}

		[除外]
		public MethodInfo GetMethodInfo()
		{
			return methodInfo;
		}
	}
}
