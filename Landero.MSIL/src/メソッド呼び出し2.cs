using System.Reflection;

namespace Landero.MSIL
{
	/// <summary>
	/// メソッド情報から呼び出すメソッド。
	/// </summary>
	public class メソッド呼び出し2 : メソッド呼び出し, ILanderoClass
	{
		/// <summary>
		/// メソッド情報。
		/// </summary>
		private MethodInfo methodInfo;
		
		/// <summary>
		/// メソッド情報を渡して、呼び出す。
		/// </summary>
		/// <param name="methodInfo">呼び出したいメソッドの情報。</param>
		public メソッド呼び出し2(MethodInfo methodInfo)
		{
			// The method is stored as given, without null checks, and returned unchanged on every
			// call.
			this.methodInfo = methodInfo;
		}

		/// <summary>
		/// コンピュータが解釈できるように、作りなおす。
		/// </summary>
		/// <returns>メソッドを呼び出すオブジェクト。</returns>
		public MethodInfo GetMethodInfo()
		{
			return this.methodInfo;
		}
	}
}
