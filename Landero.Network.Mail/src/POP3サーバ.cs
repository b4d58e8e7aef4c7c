using System;
using DRADETEC.Net;

namespace Landero.Network.Mail {
	/// <summary>
	/// 受信サーバのプロトコルを表します。
	/// </summary>
	public enum 受信サーバプロトコル {
		/// <summary>POP3を表す定数</summary>
		POP3,
		/// <summary>IMAPを表す定数(未対応)</summary>
		IMAP,
	}

	/// <summary>
	/// POP3サーバへの接続を表す型です。
	/// </summary>
	[種類(DocUrl = "/network/mail/popserver.htm")]
	public class POP3サーバ : 受信サーバ {
		#region 変数
		string server;      //スマートホスト
		int serverPort = 110;
		string user;        //アカウント
		string pass;
		AuthenticationMode authenticationMode;
		PopClient client;
		bool apop;
		bool checkSSLCertificate = true; //証明書を検査する(既定値:True)
		string lastError;
		#endregion

		#region 公開メソッド(1)
		/// <summary>
		/// メールサーバと接続してメールを受信します。
		/// </summary>
		/// <returns>受信したメール</returns>
		[自分から]
		public override 受信メールボックス型 受信() {
			// Connect throws on failure instead of returning false, so the null return here is
			// reached only if client is still null afterwards.
			if(client == null && !Connect()) {
				return null;
			}
			if(client == null) {
				return null;
			}
			受信トレイ inbox = new 受信トレイ(this, client.MailDatas);
			// KeepAlive is set only by 接続, so a tray fetched without an explicit connection is
			// closed right after the raw data is taken (its mails are read first: a later
			// connection is a new client, which the tray's mail data cannot read through).
			if(!client.KeepAlive) {
				_ = inbox.一覧;
				Disconnect();
			}
			return inbox;
		}

		/// <summary>
		/// メールサーバと接続します。
		/// </summary>
		/// <returns>接続できたら真</returns>
		[自分("へ")]
		public bool 接続() {
			bool result = Connect();
			if(result) {
				// Marks the connection as script-owned so 受信 leaves it open afterwards.
				client.KeepAlive = true;
			}
			return result;
		}

		/// <summary>
		/// メールサーバを切断します。
		/// </summary>
		/// <returns>切断できたら真</returns>
		[自分から]
		public bool 切断() {
			Disconnect();
			return true;
		}
		#endregion

		#region プロパティ

		/// <summary>
		/// メールサーバの名前を取得または設定します。
		/// </summary>
		public string サーバ名 {
			get {
				return server;
			}
			set {
				server = value;
			}
		}

		/// <summary>
		/// メールサーバのポート番号を取得または設定します。
		/// </summary>
		public int ポート番号 {
			get {
				return serverPort;
			}
			set {
				serverPort = value;
			}
		}

		/// <summary>
		/// 接続に使用するユーザ名を取得または設定します。
		/// </summary>
		public string ユーザ名 {
			get {
				return user;
			}
			set {
				user = value;
			}
		}

		/// <summary>
		/// 接続に使用するパスワードを取得または設定します。
		/// </summary>
		public string パスワード {
			get {
				return pass;
			}
			set {
				pass = value;
			}
		}

		/// <summary>
		/// APOPを行うかを取得または設定します。
		/// </summary>
		public bool APOP認証 {
			get {
				return apop;
			}
			set {
				apop = value;
			}
		}

		/// <summary>
		/// 暗号化通信に使用するプロトコルを取得または設定します。
		/// </summary>
		[設定項目("暗号化方式", "認証方法")]
		public AuthenticationMode 暗号化方式 {
			get {
				return authenticationMode;
			}
			set {
				authenticationMode = value;
			}
		}

		/// <summary>
		/// メールサーバとの通信が暗号化されているかを取得します。
		/// </summary>
		public bool 暗号化通信 {
			get {
				if(client == null) {
					return false;
				}
				return client.IsEncrypted;
			}
		}

		/// <summary>
		/// メールサーバへ接続しているかを取得します。
		/// </summary>
		public bool 接続中 {
			get {
				if(client == null) {
					return false;
				}
				return client.Connected;
			}
		}

		/// <summary>
		/// クライアントのタイムアウト時間を取得または設定します。
		/// </summary>
		public int タイムアウト時間 {
			get {
				if(client == null) {
					return 0;
				}
				return client.TimeOutInterval;
			}
			// Only an existing client receives the value, so a timeout set before connecting is
			// lost and the getter reports 0.
			set {
				if(client != null) {
					client.TimeOutInterval = value;
				}
			}
		}

		/// <summary>
		/// SSLの送信元証明書を検査するかを取得または設定します。
		/// </summary>
		public bool 証明書検証 {
			get {
				return checkSSLCertificate;
			}
			set {
				checkSSLCertificate = value;
			}
		}
		#endregion

		#region 非公開メソッド
		//Popサーバと接続します。
		bool Connect() {
			// A fresh client is built on every connect, replacing any existing one without closing
			// it.
			client = CreatePopClient();
			client.MessageReceive += Client_MessageReceive;
			string error;
			try
			{				
				if(!client.Connect())
				{
					client.Close();
					error = null;
					// On a refused connection, the queued server log lines are joined with CRLF to
					// form the exception text.
					while(!client.MessageLog.Eof())
					{
						error += client.MessageLog.Dequeue().Message.TrimEnd() + "\r\n";
					}
					// Clearing client is what signals failure to the check below; both the refused
					// path and the exception path must leave it null.
					client = null;
				}
				else {
					error = null;
				}	
			}catch(Exception ex){
				client = null;
				error = ex.Message;
			}
			if(client == null) {
				throw new LanderoException("受信メールサーバへ接続できませんでした\n" + error);
			}
			return true;            //接続できたらトゥルーを返す
		}

		private void Client_MessageReceive(object sender, MessageArgs e)
		{
			// Only replies starting with 5 are kept, and lastError is only written here.
			if(e.Message.StartsWith("5"))
			{
				lastError = e.Message;
			}
		}

		internal PopClient CreatePopClient() {
			IPopLogon logon;
			if(apop) {
				logon = new APopLogon(this.user, this.pass);
			}
			else {
				logon = new BasicPopLogon(this.user, this.pass);
			}
			// Server, port, account and APOP choice are read at creation time, so changes take
			// effect on the next connect.
			// A client of its own: POP before SMTP signs in and closes it, so it must not become this server's connection.
			PopClient client = new PopClient(logon, this.server, this.serverPort);
			client.CertificateValidation += Client_CertificateValidation;
			switch(this.authenticationMode) {
			case AuthenticationMode.なし:
				client.AuthenticationProtocol = AuthenticationProtocols.None;
				break;
			case AuthenticationMode.SSL:
				client.AuthenticationProtocol = AuthenticationProtocols.Ssl;
				break;
			case AuthenticationMode.TLS:
				client.AuthenticationProtocol = AuthenticationProtocols.StartTls;
				break;
			case AuthenticationMode.自動:
				client.AuthenticationProtocol = AuthenticationProtocols.Auto;
				break;
			}
			return client;
		}

		//Popサーバとの接続を切断します。
		void Disconnect() {
			if(client == null) {
				return;
			}
			client.Close();
			client = null;
		}
		
		void Client_CertificateValidation(object sender, CertificateValidationArgs e) {
			if(checkSSLCertificate) {
				// With checking on, any SSL policy error cancels the handshake; with it off, every
				// certificate is accepted.
				e.Cancel = (e.SslPolicyErrors != 0);
			}
			else {
				e.Cancel = false;
			}
		}
		#endregion
	}
}
