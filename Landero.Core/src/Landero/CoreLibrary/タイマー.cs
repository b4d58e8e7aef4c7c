/*
 * Wraps a Windows Forms timer so that a script receives 時間になった each time 間隔 milliseconds pass,
 * between 開始 and 停止.
 */
using System;
using System.Windows.Forms;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 決まった間隔で「時間になった」出来事を起こします。
	/// </summary>
	[種類]
	public class タイマー : IDisposable, ILanderoClass
	{
		readonly Timer timer = new Timer();

		public タイマー()
		{
			// Each tick is passed on with this wrapper as the sender. The null check skips ticks
			// when no script handler is attached.
			timer.Tick += delegate(object sender, EventArgs e)
			{
				if (時間になった != null)
				{
					時間になった(this, e);
				}
			};
		}

		/// <summary>間隔が過ぎるたびに起きます。</summary>
		public event EventHandler 時間になった;

		/// <summary>出来事を起こす間隔（ミリ秒）です。</summary>
		[設定項目]
		public int 間隔
		{
			get { return timer.Interval; }
			// Windows Forms rejects a value of zero or less with an exception.
			set { timer.Interval = value; }
		}

		/// <summary>動いているかどうかを返します。</summary>
		[手順]
		public bool 動作中()
		{
			return timer.Enabled;
		}

		/// <summary>タイマーを動かし始めます。</summary>
		[手順, 自分を]
		public void 開始()
		{
			timer.Start();
		}

		/// <summary>タイマーを止めます。</summary>
		[動詞("停止", "止める"), 自分を]
		public void 停止()
		{
			timer.Stop();
		}

		public void Dispose()
		{
			timer.Dispose();
		}
	}
}
