/*
 * Event data for transfer progress: the length of the latest chunk and the running total, both
 * fixed when the object is built.
 */
using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// 送受信をモニタリングされている時に  ハンドルされる  イベントデータ を提供します。
	/// </summary>
	public class DataForwardArgs : EventArgs
	{
		/// <summary>送受信されたデータの長さ</summary>
		public readonly int DataLength;
		/// <summary>総送受信データ長</summary>
		public readonly int TotalLength;

		internal DataForwardArgs(int DataLength, int TotalLength)
		{
			this.DataLength = DataLength;
			this.TotalLength = TotalLength;
		}
	}
}
