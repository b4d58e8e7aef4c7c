using System;
using System.Collections.Generic;
using DRADETEC.Net;
using 種類Attribute = Landero.種類Attribute;

namespace Landero.Network.Mail {
	/// <summary>
	/// IMAP接続用の情報
	/// </summary>
	[種類Attribute(DocUrl = "/network/mail/imap_server.htm")]
	public class IMAPサーバ : 受信サーバ {
		/// <summary>
		/// IMAP用のログオン処理
		/// </summary>
		private class XAuth : IImapLogon {
			#region IImapLogon メンバ

			/// <summary>
			/// This logon sends nothing and reports success at once.
			/// </summary>
			public bool Connection(string Receive, out string Send, out string LogMessage)
			{
				Send = null;
				LogMessage = "";
				return true;
			}

			public bool Exit(string Receive, out string Send)
			{
				Send = "";
				return true;
			}

			public void Initialize() { }

			public bool Logon
			{
				get { return false; }
			}

			#endregion
		}

		/// <summary>サーバ名</summary>
		private string server;
		/// <summary>ポート番号</summary>
		private int serverPort = 143;
		/// <summary>ユーザ名</summary>
		private string user;
		/// <summary>パスワード</summary>
		private string pass;
		/// <summary>IMAP接続用クラス</summary>
		private DRADETEC.Net.ImapClient client;
		/// <summary>トランスポートモード</summary>
		private AuthenticationMode authenticationMode;
		/// <summary>クリアテキストモードで認証するかどうかのフラグ</summary>
		private bool clearTextAuth;
		/// <summary>SSL認証を検証するかどうかのフラグ</summary>
		private bool checkSSLCertificate = true;

		/// <summary>
		/// 初期化
		/// </summary>
		public IMAPサーバ() { }

		/// <summary>
		/// メールボックスをすべて取得
		/// </summary>
		/// <returns></returns>
		[自分からAttribute]
		public override 受信メールボックス型 受信() {
			// Connect only when there is no client yet; an open client kept by 接続 is reused.
			if (client == null) {
				if (!Connect()) { return null; }
			}

			// Connect either returns true or throws, so this is only a defensive check.
			if (client == null) { return null; }
			IMAPメールボックス imapMailBox = new IMAPメールボックス(this, client.DefaultMailbox);
			// Unless 接続 turned on KeepAlive, each call opens and closes its own connection; the
			// mails are read first, as a later connection's new client cannot serve this mail data.
			if (!client.KeepAlive) { _ = imapMailBox.一覧; Disconnect(); }
			return imapMailBox;
		}

		/// <summary>
		/// 受信トレイ名から受信メールボックスを取得します。
		/// </summary>
		/// <param name="受信トレイ名">受信トレイ名を"Inbox"や"Test"のように指定します</param>
		/// <returns>受信トレイ名に対応する受信メールボックス</returns>
		[自分からAttribute]
		public 受信メールボックス型 取得([をAttribute]string 受信トレイ名)
		{
			if (client == null)
			{
				if (!Connect()) { return null; }
			}

			if (client == null) { return null; }
			// A single folder name is searched as a path of one element.
			DRADETEC.Net.Mailbox mailBox = client.FindMailbox(new string[] { 受信トレイ名 });
			IMAPメールボックス imapMailBox = null;

			if (mailBox != null)
			{
				imapMailBox = new IMAPメールボックス(this, mailBox);
			}

			// As in 受信, the mails are read before a connection of this call's own is closed.
			if (!client.KeepAlive) { if (imapMailBox != null) { _ = imapMailBox.一覧; } Disconnect(); }
			return imapMailBox;
		}

		/// <summary>
		/// 受信トレイのパス文字列から受信トレイを取得します
		/// </summary>
		/// <param name="受信トレイパス">受信トレイのパス"Test.folder.folder"のようなものを文字列のリスト型で渡す</param>
		/// <returns>受信トレイパスに対応する受信メールボックス</returns>
		[自分からAttribute]
		public 受信メールボックス型 取得([をAttribute]string[] 受信トレイパス)
		{
			if (client == null)
			{
				if (!Connect()) { return null; }
			}

			if (client == null) { return null; }
			DRADETEC.Net.Mailbox mailBox = client.FindMailbox(受信トレイパス);
			IMAPメールボックス imapMailBox = null;

			if (mailBox != null)
			{
				imapMailBox = new IMAPメールボックス(this, mailBox);
			}

			// As in 受信, the mails are read before a connection of this call's own is closed.
			if (!client.KeepAlive) { if (imapMailBox != null) { _ = imapMailBox.一覧; } Disconnect(); }
			return imapMailBox;
		}

		/// <summary>
		/// 受信ボックスをすべて取得する
		/// </summary>
		/// <returns>取得したメールボックス</returns>
		[自分からAttribute]
		[手順名Attribute("受信トレイを", "すべて取得")]
		public 受信メールボックス型[] 受信トレイをすべて取得() {
			if (client == null) {
				if (!Connect()) { return null; }
			}

			if (client == null) { return null; }
			// A null result from the server gives null, not an empty array.
			DRADETEC.Net.Mailbox[] mailBox = client.GetMailBox();
			IMAPメールボックス[] imapMailBox;
			if (mailBox != null) {
				List<IMAPメールボックス> list = new List<IMAPメールボックス>();
				foreach (DRADETEC.Net.Mailbox mailbox in mailBox) {
					list.Add(new IMAPメールボックス(this, mailbox));
					if (!client.KeepAlive) { _ = list[list.Count - 1].一覧; }
				}
				imapMailBox = list.ToArray();
			} else {
				imapMailBox = null;
			}

			if (!client.KeepAlive) {
				Disconnect();
			}
			return imapMailBox;
		}

		/// <summary>
		/// IMAPサーバへ接続します
		/// </summary>
		/// <returns>接続に成功すればtrue</returns>
		[自分Attribute("へ")]
		public bool 接続() {
			// Connect throws on failure instead of returning false, so flag is true whenever this
			// line is passed.
			bool flag = Connect();
			if (flag) {
				// KeepAlive keeps the connection open across later calls until 切断.
				client.KeepAlive = true;
			}
			return flag;
		}

		/// <summary>
		/// IMAPサーバから切断します
		/// </summary>
		/// <returns>切断完了すればtrue</returns>
		[自分からAttribute]
		public bool 切断() {
			Disconnect();
			return true;
		}

		/// <summary>
		/// サーバ名を取得したり設定したりします。
		/// </summary>
		public string サーバ名 {
			get { return server; }
			set { server = value; }
		}

		/// <summary>
		/// ポート番号を取得したり設定したりします。
		/// </summary>
		/// <value>デフォルトは143です</value>
		public int ポート番号 {
			get { return serverPort; }
			set { serverPort = value; }
		}

		/// <summary>
		/// ユーザ名を取得したり設定したりします。
		/// </summary>
		public string ユーザ名 {
			get { return user; }
			set { user = value; }
		}

		/// <summary>
		/// パスワードを取得したり設定したりします。
		/// </summary>
		public string パスワード {
			get { return pass; }
			set { pass = value; }
		}

		/// <summary>
		/// クリアテキスト認証を取得したり設定したりします。
		/// </summary>
		public bool クリアテキスト認証 {
			get { return clearTextAuth; }
			set { clearTextAuth = value; }
		}

		/// <summary>
		/// 認証方法
		/// </summary>
		public AuthenticationMode 暗号化方式 {
			get { return authenticationMode; }
			set { authenticationMode = value; }
		}

		/// <summary>
		/// 暗号化されているかどうかを取得します
		/// </summary>
		public bool 暗号化通信 {
			// False while no client exists, so this is only meaningful during a connection.
			get { return client != null && client.IsEncrypted; }
		}

		/// <summary>
		/// 接続中かどうかを判定します
		/// </summary>
		public bool 接続中 {
			get { return client != null && client.Connected; }
		}

		/// <summary>
		/// 接続のタイムアウト時間(ms)
		/// </summary>
		public int タイムアウト時間 {
			// With no client the timeout reads 0 and writes are dropped; set it only after 接続.
			get { return client != null ? client.TimeOutInterval : 0; }
			set { if (client != null) { client.TimeOutInterval = value; } }
		}

		/// <summary>
		/// SSL認証を検証するかどうか
		/// </summary>
		public bool 証明書検証 {
			get { return checkSSLCertificate; }
			set { checkSSLCertificate = value; }
		}

		/// <summary>
		/// IMAPサーバへ接続します
		/// </summary>
		/// <returns>接続に成功した場合にtrue、それ以外の場合にfalseを</returns>
		/// <exception cref="LanderoException">接続に失敗した場合に発生する例外</exception>
		private bool Connect() {
			IImapLogon logon;
			if (clearTextAuth) {
				logon = new AuthPlainImapLogon(user, pass);
			} else {
				logon = new BasicImapLogon(user, pass);
			}

			// Each call builds a new client; the caller drops the previous one without closing it.
			client = new ImapClient(logon, server, serverPort);
			client.CertificateValidation += new CertificateValidationHandler(this.Client_CertificateValidation);

			// 暗号化方式
			switch (authenticationMode) {
				case AuthenticationMode.SSL:
					client.AuthenticationProtocol = AuthenticationProtocols.Ssl;
					break;
				case AuthenticationMode.TLS:
					client.AuthenticationProtocol = AuthenticationProtocols.StartTLS;
					break;
				case AuthenticationMode.自動:
					client.AuthenticationProtocol = AuthenticationProtocols.Auto;
					break;
			}

			string err;
			try {
				if (!client.Connect()) {
					client.Close();
					err = null;
					// Gather the library's log into one error text, one line per entry.
					while (!client.MessageLog.Eof()) {
						err += client.MessageLog.Dequeue().Message.TrimEnd() + "\r\n";
					}
					client = null;
				} else {
					err = null;
				}
			} catch (Exception ex) {
				client = null;
				err = ex.Message;
			}

			// Both failure paths leave client null, so one throw reports either case.
			if (client == null) {
				throw new LanderoException("メールサーバへ接続できませんでした\n" + err);
			}
			return true;
		}

		/// <summary>
		/// IMAPサーバから切断します
		/// </summary>
		private void Disconnect() {
			if (client == null) { return; }
			client.Close();
			client = null;
		}

		/// <summary>
		/// SSL証明書の検証処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Client_CertificateValidation(object sender, CertificateValidationArgs e) {
			if (checkSSLCertificate) {
				// With checking on, any SSL policy error cancels the connection.
				e.Cancel = (e.SslPolicyErrors != System.Net.Security.SslPolicyErrors.None);
			} else {
				e.Cancel = false;
			}
		}
	}
}
