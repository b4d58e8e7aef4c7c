using System.Windows.Forms;
using Landero;

namespace Landero.Multimedia {
	/// <summary>
	/// Script-facing wrapper; every member forwards to one CDAudio instance, so a script sees
	/// whatever that instance does and reports.
	/// </summary>
	public class CDプレーヤXX : ILanderoStaticClass
	{
		/// <summary>
		/// Created once in the constructor and never replaced, so drive and track settings persist
		/// for this object's lifetime.
		/// </summary>
		CDAudio cr;
		public CDプレーヤXX() {
			cr = new CDAudio();
		}
		
		/// <summary>
		/// 現在のトラックまたはアータスの先頭から再生します。
		/// </summary>
		public void 再生() {
			cr.Play();
		}
		
		/// <summary>
		/// 再生を現在位置で停止します。
		/// </summary>
		[自分("を")]
		public void 停止() {
			cr.Stop();
		}
		
		/// <summary>
		/// 再生を現在位置で一時停止して、一時停止中であればもとにもどします。
		/// </summary>
		public void 一時停止() {
			// The same call both pauses and resumes, so scripts toggle rather than set pause.
			cr.Pause();
		}
		
		/// <summary>
		/// 次のトラックかアータスの先頭に進みます。
		/// </summary>
		public void 進む() {
			cr.Next();
		}
		
		/// <summary>
		/// 前のトラックかアータスの先頭に戻ります。
		/// </summary>
		public void 戻る() {
			cr.Previous();
		}
		
		/// <summary>
		/// ドライブからディスクを取り出します。
		/// </summary>
		public void 取り出す() {
			cr.Eject();
		}
		
		/// <summary>
		/// 現在のトラックの番号です。
		/// トラックは1から数えます。
		/// </summary>
		public int トラック {
			get { return cr.Track;}
			set { cr.Track = value;}
		}
		
		/// <summary>
		/// ドライブの番号です。1がCドライブです。
		/// </summary>
		public int ドライブ {
			get { return cr.Drive;}
			set { cr.Drive = value;}
		}
		
		/// <summary>
		/// ディスクに含まれるトラックの総数を調べます。
		/// </summary>
		/// <returns>トラックの総数を返します。</returns>
		public int 総トラック数 {
			get { return cr.TrackCount; }
		}
		
		/// <summary>
		/// CDの全長を 00:00:00(時間:分:秒) 形式で返します。
		/// </summary>
		/// <returns>CDの全長を返します。</returns>
		public string トラック時間 {
			get { return cr.TrackLength; }
		}
		
		/// <summary>
		/// 現在の再生位置を 00:00:00(時間:分:秒) 形式で返します。
		/// </summary>
		/// <returns>現在の再生位置を返します。</returns>
		public string トラック位置 {
			get { return cr.TrackPosition; }
		}

		/// <summary>
		/// CDプレーヤXXの状態を返します。
		/// </summary>
		/// <returns>再生中、一時停止、停止のいずれか</returns>
		public string 状態 {
			get {
				string s;
				// Any state other than Playing or Paused, including values added to PlayState
				// later, is reported as 停止, so the property only ever returns one of three
				// strings.
				switch(this.cr.State) {
				case CDAudio.PlayState.Playing: s = "再生中"; break;
				case CDAudio.PlayState.Paused : s = "一時停止"; break;
				default : s = "停止"; break;
				}
				return s;
			}
		}
		
		/// <summary>
		/// ドライブにCDが挿入されていて使用可能の場合は真を、それ以外の場合は偽を返します。
		/// </summary>
		/// <returns>CDが利用可能の場合は真</returns>
		public bool 利用可能 {get { return cr.IsAvailable;}}
	}
}
