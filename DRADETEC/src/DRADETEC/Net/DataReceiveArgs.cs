using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// データ受信中の イベントデータ を提供します。
	/// </summary>
	public class DataReceiveArgs : EventArgs
	{
		/// <summary>これまでに受信したデータの長さ</summary>
		public readonly int ReadLength;

		internal DataReceiveArgs(int ReadLength)
		{
			this.ReadLength = ReadLength;
		}
	}
}
