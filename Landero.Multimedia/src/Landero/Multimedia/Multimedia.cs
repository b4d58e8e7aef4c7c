/*
 * Exposes CD audio playback through one CdAudioController that each instance holds. Every method
 * and property forwards to that controller, so playback, track, drive and state all come from it.
 */
using System.Management;
using System.Windows.Forms;

namespace Landero.Multimedia
{
    [非表示]
    public class 標準CDプレーヤ : ILanderoStaticClass, ILanderoClass
    {
        private CdAudioController controller;

        #region コンストラクタ
		public 標準CDプレーヤ()
		{
			// The controller is created here, so it exists before any forwarding member can use
			// it.
			controller = new CdAudioController();
		}
        #endregion
		#region 関数
		public void 再生(){ controller.Play(); }
		[自分("を")]
		public void 停止(){ controller.Stop(); }
		public void 一時停止(){ controller.Pause(); }
		public void 進む(){ controller.Next(); }
		public void 戻る(){ controller.Previous(); }
		public void 取り出す(){ controller.Eject(); }
		#endregion
		#region プロパティ
		public int トラック{ get => controller.Track; set => controller.Track = value; }
		public int ドライブ{ get => controller.Drive; set => controller.Drive = value; }
		public int 総トラック数 => controller.TrackCount;
		public string トラック時間 => controller.TrackLength;
		public string トラック位置 => controller.TrackPosition;
		/// <summary>
		/// Playing and Paused each get their own text, while Stopped and any other state fall
		/// through to "停止".
		/// </summary>
		public string 状態 { get { switch(controller.State){ case CdAudioController.PlayState.Playing : return"再生中"; case CdAudioController.PlayState.Paused : return"一時停止"; case CdAudioController.PlayState.Stopped : default : return"停止"; } } }
		public bool 利用可能 => controller.Available;
		#endregion
	}
}
