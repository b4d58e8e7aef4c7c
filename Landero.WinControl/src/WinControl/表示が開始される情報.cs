/*
 * Wraps WinForms WebBrowser event arguments, and WebBrowserExNavigatingEventArgs, in
 * LanderoEventArgs subclasses that expose progress, address, frame and cancel values under
 * script-friendly names. Each constructor passes its arguments to the base, and every property
 * reads or writes the stored e.
 */
using System.Windows.Forms;

namespace Landero.WinControl
{
	/// <summary>
	/// 進行状況が変化した情報を保持するクラス
	/// </summary>
	public class 進行状況が変化した情報 : LanderoEventArgs<System.Windows.Forms.WebBrowserProgressChangedEventArgs>
	{
		public 進行状況が変化した情報( System.Windows.Forms.WebBrowserProgressChangedEventArgs e ) : base( e ) { }

		/// <summary>
		/// Both counts come straight from the progress event, so 取得済みバイト数 divided by 総バイト数 gives
		/// the loaded fraction; for example, 512 of 2048 is a quarter.
		/// </summary>
		public long 取得済みバイト数 { get => e.CurrentProgress; }
		public long 総バイト数 { get => e.MaximumProgress; }
	}

	/// <summary>
	/// 表示タスクが開始される前に発生するイベントの情報を保持するクラス
	/// </summary>
	public class 表示が開始される情報 : LanderoEventArgs<System.Windows.Forms.WebBrowserNavigatingEventArgs>
	{
		public 表示が開始される情報( System.Windows.Forms.WebBrowserNavigatingEventArgs e ) : base( e ) { }

		/// <summary>キャンセル</summary>
		public void キャンセルする() {
			// Setting Cancel to true stops the navigation that raised this event; the キャンセル
			// property exposes the same flag for reading and writing.
			e.Cancel = true;
		}

		/// <summary>キャンセル</summary>
		public bool キャンセル { get => e.Cancel; set => e.Cancel = value; }

		/// <summary>アドレス</summary>
		/// <remarks>ユーザーが選択または要求した URL。</remarks>
		public string アドレス { get => e.Url.ToString(); }

		/// <summary>フレーム</summary>
		/// <remarks>表示タスクが指定されているフレームの名前。</remarks>
		public string フレーム { get => e.TargetFrameName; }
	}

	/// <summary>
	/// 表示タスクが開始された時に発生するイベントの情報を保持するクラス
	/// </summary>
	public class 表示が開始された情報 : LanderoEventArgs<System.Windows.Forms.WebBrowserNavigatedEventArgs>
	{
		public 表示が開始された情報( System.Windows.Forms.WebBrowserNavigatedEventArgs e ) : base( e ) { }

		/// <summary>アドレス</summary>
		public string アドレス { get => e.Url.ToString(); }
	}

	/// <summary>
	/// ドキュメントと画像が読み込まれたときに発生するイベントの情報を保持するクラス
	/// </summary>
	public class 読み込みが完了した情報 : LanderoEventArgs<System.Windows.Forms.WebBrowserDocumentCompletedEventArgs>
	{
		public 読み込みが完了した情報( System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e ) : base( e ) { }

		/// <summary>アドレス</summary>
		public string アドレス { get => e.Url.ToString(); }
	}

	/// <summary>
	/// 新しいウィンドウで表示タスクが開始される前に発生するイベントの情報を保持するクラス
	/// </summary>
	public class 別ウィンドウが表示される情報 : LanderoEventArgs<WebBrowserExNavigatingEventArgs>
	{
		/// <summary>
		/// Here the address is already a string, and 処理済み maps onto the arguments' Cancel flag, so
		/// setting 処理済み to true sets Cancel.
		/// </summary>
		public 別ウィンドウが表示される情報( WebBrowserExNavigatingEventArgs e ) : base( e ) { }

		/// <summary>表示の開始処理が行われたことを示す取得および設定値</summary>
		public bool 処理済み { get => e.Cancel; set => e.Cancel = value; }

		/// <summary>アドレス</summary>
		/// <remarks>表示要求がされた URL を取得する。</remarks>
		public string アドレス { get => e.Url; }

		/// <summary>フレーム先のフレーム名</summary>
		public string フレーム { get => e.TargetFrameName; }
	}
}
