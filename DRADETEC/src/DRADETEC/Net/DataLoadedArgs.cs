using System;

namespace DRADETEC.Net
{
	/// <summary>
	/// データの読み込みが終わった時の イベントデータ を提供します。
	/// </summary>
	public class DataLoadedArgs : EventArgs
	{
		/// <summary>エラーが発生したか</summary>
		public readonly bool Error;

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="Error">エラーが発生したか</param>
		public DataLoadedArgs(bool Error)
		{
			// True when loading ended with an error.
			this.Error = Error;
		}
	}
}
