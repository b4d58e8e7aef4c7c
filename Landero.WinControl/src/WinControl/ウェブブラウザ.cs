/*
 * Wraps the WinForms browser control (through WebBrowserExt) as a scriptable part, and wraps its
 * current HtmlDocument as a page object for reading and searching elements. Construction writes a
 * per-executable browser emulation value under HKCU, and disposing with disposing=true deletes it
 * again. Most methods and properties forward directly to the base control. The overridden On...
 * methods raise the extra events after (or, for the back button, before) the base handling. A page
 * wrapper is cached in _page and rebuilt on each DocumentCompleted, so element lookups go to the
 * latest document.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices; //DllImport用
using System.Text;
using System.Web;
using System.ComponentModel;
using Microsoft.Win32;
using brirevo;
using Landero;
using ba;

namespace Landero.WinControl
{
	[説明("インターネットエクスプローラと同機能を持つブラウザを表す部品です。")]
	[種類(DocUrl = "/wincontrol/browser.htm")]
	[要求動作(RequireActions.CreateInstance)]
	[ToolboxItem(false), ToolboxBitmap(typeof(WebBrowser))]
	public class ウェブブラウザ : WebBrowserExt, ILanderoClass
	{
		#region IE などで使われている設定のキーやバージョン番号
		// ブラウザのエミュレーション設定のキー
		private const string ieBehaviorNameString = "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Internet Settings\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";
		#endregion

		#region WebBrowser にないイベントを呼ぶための宣言
		/// <summary>
		/// Backing delegates for the events declared near the end of the class; each is combined
		/// and removed by hand in that event's add/remove accessors and invoked from the matching
		/// override.
		/// </summary>
		private EventHandler _戻るボタンが変化;
		private EventHandler _進むボタンが変化;
		private EventHandler _ページが読み込まれた;
		private EventHandler _タイトルが変化;
		private EventHandler _暗号化レベルが変化;
		private EventHandler _ダウンロードが開始された;
		private LanderoEventHandler _表示が開始された;
		private LanderoEventHandler _表示が開始される;
		private LanderoEventHandler _進行状況が変化;
		private EventHandler _状況内容が変化;
		private LanderoEventHandler _別ウィンドウが表示される;


		/// <summary>
		/// Native drawing call used by キャプチャ to render the browser's ActiveX object into a device
		/// context.
		/// </summary>
		[DllImport("ole32.dll")]
		private static extern int OleDraw(
			IntPtr pUnknown,
			int dwAspect,
			IntPtr hdcDraw,
			ref Rectangle lprcBounds);
		#endregion

		#region private フィールド
		/// <summary>
		/// Page wrapper for the current document, created lazily by ページ and replaced in
		/// OnDocumentCompleted.
		/// </summary>
		private ウェブブラウザページ _page = null;

		///<summary>ウェブブラウザコントロールの状態を表す定数</summary>
		[列挙体(typeof(WebBrowserReadyState))]
		public enum 状態enum
		{
			/// <summary>
			/// The numbers match WebBrowserReadyState (Uninitialized=0, Loading=1, Loaded=2,
			/// Interactive=3, Complete=4), so values can be cast between the two enums.
			/// </summary>
			完了 = 4,
			操作可能 = 3,
			読み込み開始 = 2,
			読み込み中 = 1,
			未完 = 0,
		}

		const int dummy = 1;
		#endregion

		#region コンストラクタ & デストラクタ
		public ウェブブラウザ()
		{
			// The value name is only the executable's file name, so every instance in the same
			// process writes, and later deletes, the same registry value.
			string exename = FileUtils.OnlyFileName(FileUtils.GetExecutablePath());
			RegistryKey HKCU1 = Microsoft.Win32.Registry.CurrentUser;
			// CreateSubKey opens the key if it already exists, so repeated construction just
			// overwrites the value.
			RegistryKey rSubKey1 = HKCU1.CreateSubKey(ieBehaviorNameString);
			// IE11 のエッジモードで動かす
			rSubKey1.SetValue(exename, 11001, RegistryValueKind.DWord);

			// BeforeNewWindow comes from WebBrowserExt; this handler turns it into the
			// 別ウィンドウが表示される event.
			this.BeforeNewWindow += new EventHandler<WebBrowserExNavigatingEventArgs>(this.eventBeforeNewWindow);
		}

		/// <summary>
		/// Undoes the constructor's registry change, but only on an explicit dispose;
		/// finalizer-driven disposal leaves the value in place.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Opened writable (true) because DeleteValue needs write access; a missing key or
				// value is simply skipped.
				RegistryKey rSubKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ieBehaviorNameString, true);
				if (rSubKey != null)
				{
					string exename = FileUtils.OnlyFileName(FileUtils.GetExecutablePath());
					if (rSubKey.GetValue(exename) != null)
					{
						rSubKey.DeleteValue(exename);
					}
				}
			}

			base.Dispose (disposing);
		}
		#endregion

		#region メソッド
		///<summary>
		/// 表示しているページを更新(再表示)します
		///</summary>
		[自分をAttribute()]
		[説明("表示しているページを更新(再表示)します")]
		public void 更新()
		{
			this.Refresh();
		}

		///<summary>
		/// ページの読み込みを中止します
		///</summary>
		[自分をAttribute()]
		[説明("ページの読み込みを中止します")]
		public void 中止()
		{
			this.Stop();
		}

		[自分をAttribute()]
		[説明("前に表示したページへ戻ります")]
		public void 戻る()
		{
			this.GoBack();
		}

		[自分をAttribute()]
		[説明("次に表示したページへ進みます")]
		public void 進む()
		{
			this.GoForward();
		}

		///<summary>
		/// ブラウザでのホームページ(起動時に表示されるページ)へ移動します
		///</summary>
		[自分をAttribute()]
		[説明("ホームページ(ブラウザで起動時に表示されるページ)へ移動します。")]
		[手順名("ホームへ", "移動")]
		public void ホームへ移動()
		{
			this.GoHome();
		}

		[自分をAttribute()]
		[説明("検索ページへ移動します。")]
		[手順名("検索ページへ", "移動")]
		public void 検索ページへ移動()
		{
			this.GoSearch();
		}

		/// <summary>
		/// 指定したページへ移動する
		/// </summary>
		/// <param name="アドレス">移動先アドレス</param>
		[自分をAttribute()]
		[動詞("移動")]
		[説明("指定したページへ移動します。\r\n\t\t【対象】にはインターネットアドレスを指定します。")]
		public void 移動( [へAttribute()] string アドレス )
		{
			this.Navigate(アドレス);
		}

		/// <summary>
		/// 表示しているページを印刷する
		/// </summary>
		[自分をAttribute()]
		[説明("表示しているページを印刷します")]
		public void 印刷()
		{
			// Printing goes ahead only for Loaded and Complete; the other three states throw, so
			// callers can retry after the page finishes.
			switch (this.ReadyState)
			{
				case WebBrowserReadyState.Uninitialized:
				case WebBrowserReadyState.Loading:
				case WebBrowserReadyState.Interactive:
					{
						// 表示完了前は印刷しない
						throw new LanderoException("再度お試し下さい。");
					}
			}
			this.Print();
		}

		/// <summary>
		/// 印刷画面を表示する
		/// </summary>
		[自分で()]
		[手順名("印刷画面を", "表示")]
		public void 印刷画面を表示()
		{
			this.ShowPrintDialog();
		}

		/// <summary>
		/// ページ設定を表示する
		/// </summary>
		[自分で()]
		[手順名("ページ設定を", "表示")]
		public void ページ設定を表示()
		{
			this.ShowPageSetupDialog();
		}

		/// <summary>
		/// 印刷プレビューを表示する
		/// </summary>
		[自分で()]
		[手順名("印刷プレビューを", "表示")]
		public void 印刷プレビューを表示()
		{
			this.ShowPrintPreviewDialog();
		}

		[自分で()]
		public void ググる([をAttribute()]string キーワード)
		{
			try
			{
				// The keyword is appended to bl.Bd as-is, without URL encoding; any exception from
				// Navigate is swallowed, so failures are silent.
				this.Navigate(bl.Bd + キーワード);
			}
			catch (Exception)
			{
			}
		}

		[自分で()]
		public void ヤフーする([をAttribute()]string キーワード)
		{
			try
			{
				// The keyword is turned into bytes with the encoding named by bl.BE and then
				// URL-encoded, so multibyte text becomes %XX sequences in that encoding.
				string encString = HttpUtility.UrlEncode(System.Text.Encoding.GetEncoding(bl.BE).GetBytes(キーワード));
				this.Navigate(bl.Be + encString);
			}
			catch (Exception)
			{
			}
		}

		[自分で()]
		public void Bingする([をAttribute()]string キーワード)
		{
			try
			{
				// Same pattern as above but always UTF-8; errors are swallowed here as well.
				string encString = HttpUtility.UrlEncode(System.Text.Encoding.UTF8.GetBytes(キーワード));
				this.Navigate(bl.BF + encString);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// JavaScriptのスクリプトを実行する
		/// </summary>
		[自分で()]
		public object 実行する( [をAttribute()]string スクリプト名 )
		{
			// Returns whatever the named script function returns, as marshalled by
			// HtmlDocument.InvokeScript.
			return this.Document.InvokeScript(スクリプト名);
		}

		/// <summary>
		/// 指定した引数でJavaScriptのスクリプトを実行する
		/// </summary>
		[自分で()]
		public object 実行する( [をAttribute()]string スクリプト名, [としてAttribute()] object[] 引数 )
		{
			return  this.Document.InvokeScript(スクリプト名,引数);
		}

		/// <summary>
		/// Webページ全体のキャプチャを行います
		/// </summary>
		///<returns>Bitmap</returns>
		[自分をAttribute()]
		[説明("表示しているページのスクリーンショットを返します")]
		public Bitmap キャプチャ()
		{
			// Waits for loading to finish: up to 100 one-second rounds, about 100 seconds at most,
			// pumping messages each round so the control can make progress; once the limit is
			// reached it captures anyway.
			for (int i = 1; i <= 100; i++)
			{
				if (!this.IsBusy)
				{
					// ブラウザコントロールが動作中では無い場合終了
					break;
				}

				System.Threading.Thread.Sleep(1000);

				Application.DoEvents();
			}

			// ブラウザのウィンドウ幅をページのサイズまで広げる
			this.Width = this.Document.Body.ScrollRectangle.Width;
			this.Height = this.Document.Body.ScrollRectangle.Height;

			// The control has just been resized to the body's full scroll size, so the bitmap
			// matches the whole page; the control keeps that enlarged size afterwards.
			Bitmap bmp = new Bitmap(this.Width, this.Height);
			Graphics g = Graphics.FromImage(bmp);
			IntPtr hdc = g.GetHdc();
			// OleDraw needs a raw IUnknown pointer; GetIUnknownForObject adds a reference, which
			// Marshal.Release below gives back.
			IntPtr pUnk = Marshal.GetIUnknownForObject(this.ActiveXInstance);
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			// DVASPECT_CONTENT asks the object to draw its normal on-screen content into the
			// bitmap's HDC, scaled to rect.
			OleDraw(pUnk, (int)System.Runtime.InteropServices.ComTypes.DVASPECT.DVASPECT_CONTENT, hdc, ref rect);
			Marshal.Release(pUnk);
			g.Dispose();

			return bmp;
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// 表示されたページから他のページへ移動できるようにするかどうかを指定・取得する
		/// </summary>
		[説明("表示されたページから他のページへ移動できるようにするかどうか")]
		public bool ページ移動
		{
			get { return this.AllowNavigation; }
			set { this.AllowNavigation = value; }
		}

		/// <summary>
		/// ドラッグアンドドロップされたページで作業を行うようにするかどうかを指定・取得する
		/// </summary>
		[説明("ドラッグ＆ドロップされたページに移動できるようにするかどうか")]
		public bool ドラッグドロップ
		{
			get { return this.AllowWebBrowserDrop; }
			set { this.AllowWebBrowserDrop = value; }
		}

		/// <summary>
		/// 前へ戻れるかを取得する
		/// </summary>
		[説明("前に表示したページがあるかどうか")]
		public bool 戻せる
		{
			get { return this.CanGoBack; }
		}

		/// <summary>
		/// 次に進めるかを取得する
		/// </summary>
		[説明("次に表示したページがあるかどうか")]
		public bool 進める
		{
			get { return this.CanGoForward; }
		}

		/// <summary>
		/// 現在表示しているページのHTMLソースを取得する
		/// </summary>
		[非生成]
		[説明("現在表示しているページのHTMLソース")]
		public string ソース
		{
			get 
			{
				// Reads the raw bytes of the loaded document so the text can be decoded with a
				// chosen encoding rather than relying on DocumentText.
				byte[] bytes = FileUtils.ToBytes(this.DocumentStream);
				System.Text.Encoding encode;
				// When the document's reported encoding equals bl.Bf, the encoding is inferred
				// from the bytes; otherwise the reported name is passed to Encoding.GetEncoding.
				if (this.Document.Encoding == bl.Bf)
				{
					// エンコードが指定されてない場合は、その文字コードから判断する
					encode = FileUtils.DetectEncoding(bytes);
				}
				else
				{
					encode = System.Text.Encoding.GetEncoding(this.Document.Encoding);
				}
				return encode.GetString(bytes); 
			}
			// Setting replaces the content through DocumentText, so the getter later reads back
			// the stream of that new document.
			set { this.DocumentText = value; }
		}

		/// <summary>
		/// ウィンドウ(タブ)に表示しているページのタイトルを取得する
		/// </summary>
		[説明("現在表示しているページのタイトルを取得します")]
		public string タイトル
		{
			get { return this.DocumentTitle; }
		}

		/// <summary>
		/// ウィンドウ(タブ)に表示しているページの種類を取得する
		/// </summary>
		[説明("現在表示しているページの種類を取得します")]
		public string 種類
		{
			get { return this.DocumentType; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で作業を行っているかどうかを取得する
		/// </summary>
		[説明("現在処理を行っているかどうかを取得します")]
		public bool 作業中
		{
			get { return this.IsBusy; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で表示しているページがオフラインかどうかを取得する
		/// </summary>
		[説明("ブラウザがオフライン状態かどうかを取得します")]
		public bool オフライン
		{
			get { return this.IsOffline; }
		}

		/// <summary>
		/// 右クリックでメニューを表示するかどうかを指定して取得する
		/// </summary>
		[説明("右クリックでメニューを表示するかどうか")]
		public bool ショートカットメニュー
		{
			get { return this.IsWebBrowserContextMenuEnabled; }
			set { this.IsWebBrowserContextMenuEnabled = value; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で表示しているページの状態を取得する
		/// </summary>
		[説明("ブラウザの現在の状態\r\n\t\t完了・操作可能・読み込み開始・読み込み中・未完")]
		public WebBrowserReadyState 状態
		{
			get { return this.ReadyState; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で表示しているページでスクリプトエラーが発生した時に、
		/// スクリプトのエラーを表示するかどうかを指定して取得する
		/// </summary>
		[説明("スクリプトエラーによるメッセージを表示するかどうか")]
		public bool スクリプトエラー表示
		{
			get { return !this.ScriptErrorsSuppressed; }
			set { this.ScriptErrorsSuppressed = !value; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で表示しているページでいスクロールバーを表示するかどうかを指定して取得する
		/// </summary>
		[説明("スクロールバーを表示するかどうか")]
		public bool スクロールバー
		{
			get { return this.ScrollBarsEnabled; }
			set { this.ScrollBarsEnabled = value; }
		}

		/// <summary>
		/// ウィンドウ(タブ)で表示しているページの状態メッセージを取得する
		/// </summary>
		[説明("ブラウザの状況メッセージを取得します")]
		public string 状態表示
		{
			get { return this.StatusText; }
		}

		///<summary>
		/// インターネットのアドレス(URL)を指定して取得する
		///</summary>
		[説明("インターネットアドレス")]
		public string アドレス
		{
			get
			{
				// With no URL loaded yet, bl.かっこあけ is returned instead of null.
				if( this.Url == null ) {
					return bl.かっこあけ;             
				}
				return this.Url.ToString();
			}
			set
			{
				if( ( value == null ) || ( value.Length == 0 ) ) {
					this.Url = new Uri( bl.BG ); //「ヌル（無効） || 空文字」の時は既定のアドレスに移動 
				} else {
					// new Uri throws UriFormatException for strings that are not absolute URIs,
					// such as a relative path.
					this.Url = new Uri( value );
				}
			}
		}


		/// <summary>
		/// ブラウザのバージョンを取得する
		/// </summary>
		[説明("")]
		public string バージョン
		{
			get { return this.Version.ToString(); }
		}

		/// <summary>
		/// ブラウザのショートカットキーを有効にするかどうかを指定して取得する
		/// </summary>
		[説明("Internet Explorerが持つショートカットキーを有効にするかどうか")]
		public bool ショートカットキー
		{
			get { return this.WebBrowserShortcutsEnabled; }
			set { this.WebBrowserShortcutsEnabled = value; }
		}

		///<summary>
		/// 表示しているページを「名前・ウェブブラウザページ」型で取得する
		///</summary>
		public ウェブブラウザページ ページ 
		{ 
			get 
			{
				// Until the first DocumentCompleted, this builds the wrapper around whatever
				// Document the control holds at the time of the call.
				if( _page == null ) {
					_page = new ウェブブラウザページ(this.Document);
				}
				return _page; 
			}
		}
		#endregion

		#region WebBrowser コントロールにないイベント 一覧
		/// <summary>戻るボタンが変化した時に呼ばれます</summary>
		public event System.EventHandler 戻るボタンが変化した
		{
			add { this._戻るボタンが変化 = (System.EventHandler)System.Delegate.Combine(this._戻るボタンが変化, value); }
			remove { this._戻るボタンが変化 = (System.EventHandler)System.Delegate.Remove(this._戻るボタンが変化, value); }
		}
		/// <summary>
		/// Unlike the other overrides, this one raises the custom event before calling the base
		/// implementation.
		/// </summary>
		protected override void OnCanGoBackChanged(System.EventArgs e)
		{
			if ( _戻るボタンが変化 != null) { this._戻るボタンが変化(this, e); }
			base.OnCanGoBackChanged (e);
		}

		/// <summary>進むボタンが変化した時に呼ばれます</summary>
		public event System.EventHandler 進むボタンが変化した
		{
			add { this._進むボタンが変化 = (System.EventHandler)System.Delegate.Combine(this._進むボタンが変化, value); }
			remove { this._進むボタンが変化 = (System.EventHandler)System.Delegate.Remove(this._進むボタンが変化, value); }
		}
		protected override void OnCanGoForwardChanged(System.EventArgs e)
		{
			base.OnCanGoForwardChanged(e);
			if (_進むボタンが変化 != null) { this._進むボタンが変化( this, e ); }
		}

		/// <summary>ページが読み込まれた時に呼ばれます</summary>
		public event System.EventHandler ページが読み込まれた
		{
			add { this._ページが読み込まれた = (System.EventHandler)System.Delegate.Combine(this._ページが読み込まれた, value); }
			remove { this._ページが読み込まれた = (System.EventHandler)System.Delegate.Remove(this._ページが読み込まれた, value); }
		}
		protected override void OnDocumentCompleted( System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e )
		{
			// The wrapper is rebuilt before the event is raised, so handlers reading ページ see the
			// newly completed document.
			base.OnDocumentCompleted (e);
			//ドキュメンド変更出来無いから作り直しだよね
			this._page = new ウェブブラウザページ(this.Document);

			if( this._ページが読み込まれた != null ) { this._ページが読み込まれた( this, new 読み込みが完了した情報(e) ); }
		}

		/// <summary>ページのタイトルが変化した時に呼ばれます</summary>
		public event System.EventHandler タイトルが変化した
		{
			add { this._タイトルが変化 = (System.EventHandler)System.Delegate.Combine(this._タイトルが変化, value); }
			remove { this._タイトルが変化 = (System.EventHandler)System.Delegate.Remove(this._タイトルが変化, value); }
		}
		protected override void OnDocumentTitleChanged(System.EventArgs e)
		{
			base.OnDocumentTitleChanged (e);
			if ( _タイトルが変化 != null) { this._タイトルが変化(this, e); }
		}

		/// <summary>ページの暗号化レベルが変化した時に呼ばれます</summary>
		public event System.EventHandler 暗号化レベルが変化した
		{
			add { this._暗号化レベルが変化 = (System.EventHandler)System.Delegate.Combine(this._暗号化レベルが変化, value); }
			remove { this._暗号化レベルが変化 = (System.EventHandler)System.Delegate.Remove(this._暗号化レベルが変化, value); }
		}
		protected override void OnEncryptionLevelChanged(System.EventArgs e)
		{
			base.OnEncryptionLevelChanged (e);
			if ( _暗号化レベルが変化 != null) { this._暗号化レベルが変化(this, e); }
		}

		/// <summary>ファイルのダウンロードが開始された時に呼ばれます</summary>
		public event System.EventHandler ダウンロードが開始された
		{
			add { this._ダウンロードが開始された = (System.EventHandler)System.Delegate.Combine(this._ダウンロードが開始された, value); }
			remove { this._ダウンロードが開始された = (System.EventHandler)System.Delegate.Remove(this._ダウンロードが開始された, value); }
		}
		protected override void OnFileDownload(System.EventArgs e)
		{
			base.OnFileDownload (e);
			if ( _ダウンロードが開始された != null) { this._ダウンロードが開始された(this, e); }
		}

		/// <summary>ページの表示が始まった後に呼ばれます</summary>
		public event LanderoEventHandler 表示が開始された
		{
			add { this._表示が開始された = (LanderoEventHandler)System.Delegate.Combine(this._表示が開始された, value);  }
			remove { this._表示が開始された = (LanderoEventHandler)System.Delegate.Remove(this._表示が開始された, value);  }
		}
		/// <summary>
		/// Each Landero event wraps the WinForms arguments in its own 情報 object before passing them
		/// on.
		/// </summary>
		protected override void OnNavigated(WebBrowserNavigatedEventArgs e)
		{
			base.OnNavigated (e);
			if ( _表示が開始された != null ) { this._表示が開始された( this, new 表示が開始された情報(e) ); }
		}

		/// <summary>ページの表示が始まる前に呼ばれます</summary>
		public event LanderoEventHandler 表示が開始される
		{
			add { this._表示が開始される = (LanderoEventHandler)System.Delegate.Combine(this._表示が開始される, value); }
			remove { this._表示が開始される = (LanderoEventHandler)System.Delegate.Remove(this._表示が開始される, value); }
		}
		protected override void OnNavigating(WebBrowserNavigatingEventArgs e)
		{
			base.OnNavigating (e);
			if ( this._表示が開始される != null ) { this._表示が開始される( this, new 表示が開始される情報(e) ); }
		}

		/// <summary>ページの表示状況の進行度が変化した時に呼ばれます</summary>
		public event LanderoEventHandler 進行状況が変化した
		{
			add { this._進行状況が変化 = (LanderoEventHandler)System.Delegate.Combine(this._進行状況が変化, value); }
			remove { this._進行状況が変化 = (LanderoEventHandler)System.Delegate.Remove(this._進行状況が変化, value); }
		}
		protected override void OnProgressChanged( System.Windows.Forms.WebBrowserProgressChangedEventArgs e )
		{
			base.OnProgressChanged (e);
			if ( this._進行状況が変化 != null ) { this._進行状況が変化( this, new 進行状況が変化した情報(e) ); }
		}

		/// <summary>ページの表示状況の内容が変化した時に呼ばれます</summary>
		public event System.EventHandler 状況内容が変化した
		{
			add { this._状況内容が変化 = (System.EventHandler)System.Delegate.Combine(this._状況内容が変化, value); }
			remove { this._状況内容が変化 = (System.EventHandler)System.Delegate.Remove(this._状況内容が変化, value); }
		}
		protected override void OnStatusTextChanged(System.EventArgs e)
		{
			base.OnStatusTextChanged (e);
			if (_状況内容が変化 != null) { this._状況内容が変化(this, e); }
		}

		/// <summary>新しいウィンドウが表示される時に呼ばれます</summary>
		public event LanderoEventHandler 別ウィンドウが表示される
		{
			add { this._別ウィンドウが表示される = (LanderoEventHandler)System.Delegate.Combine(this._別ウィンドウが表示される, value); }
			remove { this._別ウィンドウが表示される = (LanderoEventHandler)System.Delegate.Remove(this._別ウィンドウが表示される, value); }
		}

		/// <summary>
		/// Handler wired in the constructor; the extended event arguments are passed into
		/// 別ウィンドウが表示される情報.
		/// </summary>
		private void eventBeforeNewWindow( object sender, WebBrowserExNavigatingEventArgs e )
		{
			if ( this._別ウィンドウが表示される != null ) { this._別ウィンドウが表示される( this, new 別ウィンドウが表示される情報(e) ); }
		}
		#endregion
	}

	/// <summary>
	/// Holds one HtmlDocument and exposes writing, cookies, the URL and element lookups that return
	/// ウェブブラウザ要素 wrappers via ウェブブラウザ要素.取得.
	/// </summary>
	[種類(DocUrl = "/wincontrol/browser_page.htm")]
	public class ウェブブラウザページ : ILanderoClass
	{
		#region プライベートフィールド
		/// <summary>
		/// The document this wrapper was built for; it does not follow later navigation, so a new
		/// wrapper is needed per page.
		/// </summary>
		private HtmlDocument _doc;
		#endregion

		#region コンストラクタ
		internal ウェブブラウザページ( HtmlDocument doc )
		{
			this._doc = doc;
		}
		#endregion

		#region 手順
		[自分へ()]
		public void 書き込む( [をAttribute()]string 内容 )
		{
			this._doc.Write(内容);
		}

		[自分からAttribute()]
		[手順名("ID要素を", "取得する")]
		public ウェブブラウザ要素 ID要素を取得する( [というAttribute()]string 要素名 )
		{
			return ウェブブラウザ要素.取得( this._doc.GetElementById(要素名) );
		}

		[手順名("要素を", "取得する")]
		public ウェブブラウザ要素 要素を取得する( [自分連体詞("から")]System.Drawing.Point 位置 )
		{
			return ウェブブラウザ要素.取得( this._doc.GetElementFromPoint(位置) );
		}

		[自分からAttribute()]
		[手順名("要素を", "取得する")]
		public ウェブブラウザ要素[] 要素を取得する( [というAttribute()]string 要素名 )
		{
			return 作る( this._doc.GetElementsByTagName(要素名) );
		}

		[自分からAttribute()]
		[手順名("クラス要素を", "取得する")]
		public ウェブブラウザ要素[] クラス要素を取得する( [というAttribute()]string クラス名 )
		{
			System.Windows.Forms.HtmlElementCollection Elements = _doc.All;

			return 作る(クラス名, Elements);
		}

		/// <summary>
		/// Returns elements whose class attribute contains every space-separated name in クラス名, in
		/// any order. Example: searching "a b" matches class="b c a" but not class="a". Elements
		/// with no or empty class attribute are skipped.
		/// </summary>
		internal static ウェブブラウザ要素[] 作る(string クラス名, System.Windows.Forms.HtmlElementCollection Elements)
		{
			System.Collections.Generic.List<ウェブブラウザ要素> list = new System.Collections.Generic.List<ウェブブラウザ要素>();
			// Splitting on single spaces means doubled spaces yield empty tokens, which then must
			// match an empty token in the element's class list.
			string[] cs = クラス名.Split( ' ' ); // クラス名で検索したい文字列が配列に

			foreach (HtmlElement e in Elements)
			{
				string classValue = e.GetAttribute(bl.クラス属性);
				if( !string.IsNullOrEmpty(classValue) )
				{
					string[] htmlCs = classValue.Split(' '); // 取得したHTML要素(e)のクラス名をスペースで区切って文字列の配列に

					//取得したHTML要素(e)が検索したいクラス名を含んでるか確認する
					bool isTrue = true;
					// For each search token, the inner loop looks for an exact, case-sensitive
					// match among the element's tokens; the first missing token rejects the
					// element.
					foreach(string search in cs)
					{
						bool tmpTrue = false;
						foreach(string html in htmlCs)
						{
							if(html == search)
							{
								tmpTrue = true;
								break;
							}
						}

						if(!tmpTrue)
						{
							isTrue = false;
							break;
						}
					}

					if(isTrue)
					{
						list.Add(ウェブブラウザ要素.取得(e));
					}
				}
			}
			
			return list.ToArray();
		}

		/// <summary>
		/// HtmlElementCollection型の配列を
		/// ウェブブラウザ要素型の配列に
		/// </summary>
		internal static ウェブブラウザ要素[] 作る(System.Windows.Forms.HtmlElementCollection Elements)
		{
			// The array is sized from Count up front and filled in enumeration order, one wrapper
			// per element.
			ウェブブラウザ要素[] arr = new ウェブブラウザ要素[Elements.Count];
			int i = 0;

			foreach(HtmlElement e in Elements)
			{
				arr[i++] = ウェブブラウザ要素.取得(e);
			}
			return arr;
		}
		#endregion

		#region プロパティ
		public string クッキー
		{
			get { return this._doc.Cookie; }
			set { this._doc.Cookie = value; }
		}

		public string アドレス
		{
			// Uses the URL of the document captured at construction, not the control's current
			// address.
			get { return this._doc.Url.ToString(); }
		}
		#endregion
	}
}
