/*
 * Fixes the generic dictionary to script values for both keys and values, forwarding each
 * constructor to its base.
 */
using System.Collections;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// キーと値の組み合わせを管理する辞書。キーも値もスクリプトの値です。
	/// </summary>
	[種類(ClassLoadMode.Type)]
	[変換器(typeof(辞書変換器))]
	public class 辞書 : 辞書<ILanderoValue, ILanderoValue>
	{
		public 辞書() { }

		public 辞書(string value) : base(value) { }

		internal 辞書(IDictionary c) : base(c) { }
	}
}
