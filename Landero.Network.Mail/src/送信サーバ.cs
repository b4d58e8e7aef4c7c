/*
 * Sends a 送信メール over SMTP. Send turns the mail into a MailWriter holding envelope recipients, body
 * parts and headers. It then uses the client opened by 接続 when keepAlive is set, or else creates,
 * connects and closes a client around this one mail. Settings such as サーバ名, 暗号化方式 and the sign-in
 * options are read only when a client is created, so changes made after 接続 apply from the next
 * connection. A connection failure becomes a LanderoException carrying the last reply that started
 * with '5', or the exception's message.
 */
using System;
using System.Reflection;
using DRADETEC.Net;
using 種類Attribute = Landero.種類Attribute;
using System.Collections.Generic;
using DRADETEC.Writer;

namespace Landero.Network.Mail {
	/// <summary>
	/// 送信サーバークラス
	/// </summary>
	[要求動作Attribute(RequireActions.インターネットアクセス)]
	[種類Attribute(DocUrl="/network/mail/smtpserver.htm")]
	public class 送信サーバ : ILanderoClass {
		/// <summary>サーバ名</summary>
		private string server;
		/// <summary>ポート番号</summary>
		private int serverPort = 25;
		/// <summary>送信者名</summary>
		internal string fromAddress;
		/// <summary>SMTP認証を行うかどうか</summary>
		private bool isSmtpAuth;
		/// <summary>POP Before SMTP認証を行うかどうか</summary>
		private bool isPopBeforeSMTP;
		/// <summary>ユーザ名</summary>
		private string user;
		/// <summary>パスワード</summary>
		private string pass;
		/// <summary>SMTPサーバへの認証モード</summary>
		private AuthenticationMode authenticationMode;
		/// <summary>SMTPクライアント</summary>
		private DRADETEC.Net.SmtpClient client;
		/// <summary>接続待機</summary>
		private bool keepAlive;
		/// <summary>送信時の名前(X-Mailer)</summary>
		private string agent;
		/// <summary>最後に受信したSMTPのエラーメッセージ</summary>
		private string lastError;

		/// <summary>SSL認証時のオプション</summary>
		private bool checkSSLCertificate = true;

		/// <summary>
		/// 初期化
		/// </summary>
		public 送信サーバ() {
			// The version comes from the assembly that holds SmtpClient and is fixed when this
			// object is built; メーラ名 can overwrite it.
			Assembly asm = typeof(DRADETEC.Net.SmtpClient).Assembly;

			object[] objs = asm.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
			if (objs.Length > 0) {
				// AssemblyFileVersionAttribute を取得できた時
				AssemblyFileVersionAttribute afvAttr = (AssemblyFileVersionAttribute)objs[0];
				// The X-Mailer value includes the DRADETEC file version when the assembly carries one.
				this.agent = "DRADETEC Version " + afvAttr.Version + " (Landero)";
			} else {
				// 取得できない時
				this.agent = "DRADETEC (Landero)";
			}
		}

		/// <summary>
		/// 与えられた文字列からメールアドレスのみを取り出す
		/// </summary>
		/// <param name="fulladdress">"Taro Hanako &lt;taro@example.com&gt;"</param>
		/// <returns>taro@example.com</returns>
		private string GetMailAddress(string fulladdress)
		{
			int start = fulladdress.IndexOf("<");
			if (start != -1)
			{
				int end = fulladdress.IndexOf(">", start);
				if (end != -1)
				{
					return fulladdress.Substring(start + 1, end - start - 1);
				}
			}
			return fulladdress;
		}

		/// <summary>
		/// メールを送信する
		/// </summary>
		/// <param name="mailMessage">直接メール送信に使われることはなくmessageに引き継がれて使われる</param>
		/// <returns>成功すればtrue</returns>
		internal bool Send(送信メール mailMessage) { return Send(mailMessage, null); }

		/// <summary>
		/// POP Before SMTPを用いてメールを送信する
		/// </summary>
		/// <param name="mailMessage">直接メール送信に使われることはなくmessageに引き継がれて使われる</param>
		/// <param name="pop3">PopBeforeSMTPだった時必要になる</param>
		/// <returns>成功すればtrue</returns>
		internal bool Send(送信メール mailMessage, POP3サーバ pop3) {
			string[] toMailAddresses = mailMessage.宛先;
			string[] toMailAddressesCC = mailMessage.CC宛先;
			string[] toMailAddressesBCC = mailMessage.BCC宛先;

			List<string> toMailAddressesList = new List<string>();

			// A null entry in any of the three lists makes GetMailAddress throw, and the error is
			// reported here as a bad address.
			try {
				if (toMailAddresses != null) {
					for (int i = 0; i < toMailAddresses.Length; ++i) {
						string mailAddress = GetMailAddress(toMailAddresses[i]);
						// Duplicates are dropped by exact, case-sensitive comparison after the
						// reduction. So To "A <a@x>" and Cc "a@x" become one recipient, while
						// "A@x" and "a@x" stay two.
						if (!toMailAddressesList.Contains(mailAddress)) {
							toMailAddressesList.Add(mailAddress);
						}
					}
				}
				if (toMailAddressesCC != null) {
					for (int i = 0; i < toMailAddressesCC.Length; ++i) {
						string mailAddress = GetMailAddress(toMailAddressesCC[i]);
						if (!toMailAddressesList.Contains(mailAddress)) {
							toMailAddressesList.Add(mailAddress);
						}
					}
				}
				if (toMailAddressesBCC != null) {
					for (int i = 0; i < toMailAddressesBCC.Length; ++i) {
						string mailAddress = GetMailAddress(toMailAddressesBCC[i]);
						if (!toMailAddressesList.Contains(mailAddress)) {
							toMailAddressesList.Add(mailAddress);
						}
					}
				}
			} catch (Exception ex) {
				throw new LanderoException("メールアドレスの指定が正しくありません。", ex);
			}

			// Reached when all three lists are null or empty.
			if (toMailAddressesList.Count == 0) {
				throw new LanderoException("宛先,CC,BCCメールアドレスの指定が正しくありません。");
			}

			MailWriter writer = new MailWriter();
			// The mail's 差出人 goes before the server's 送信者名; with neither, null throws here.
			string from = mailMessage.差出人 ?? fromAddress;
			// The envelope sender is the bare address, while the From header below keeps the full
			// text with any display name.
			writer.FromAddress = GetMailAddress(from);
			// Bcc addresses go only into this envelope list; the standard headers below name only
			// To and Cc.
			writer.ToAddressList.AddRange(toMailAddressesList.ToArray());

			List<IPart> parts = new List<IPart>();
			if (mailMessage.本文 != null) {
				TextPart part = new TextPart(mailMessage.本文);

				// ContentType is applied only to the plain body part, and only when it is
				// non-empty.
				if (!string.IsNullOrEmpty(mailMessage.ContentType)) {
					part.Headers.Add("Content-Type", mailMessage.ContentType);
				}

				parts.Add(part);
			}

			if (mailMessage.HTML本文 != null) {
				TextPart part = new TextPart(mailMessage.HTML本文);
				// The HTML part always carries this fixed Content-Type; the mail's ContentType
				// does not affect it.
				part.Headers.Add("Content-Type", "text/html; charset=iso-2022-jp");
				parts.Add(part);
			}

			string[] attachments = mailMessage.attachments;
			// Paths were checked to exist when 添付ファイル一覧 was set. A file removed since then is
			// first met here, by FilePart.
			if (attachments != null && attachments.Length != 0) {
				for (int i = 0; i < attachments.Length; ++i) {
					parts.Add(new FilePart(attachments[i]));
				}
			}

			// Exactly one part becomes the whole body. None, or two or more, go into a MultiPart,
			// so body plus HTML, or body plus one attachment, sends a multipart mail.
			if (parts.Count == 1) {
				writer.MainPart = parts[0];
			} else {
				MultiPart part = new MultiPart(parts.ToArray());
				writer.MainPart = part;
			}

			DRADETEC.Writer.Header.HeaderCollection headerCollection = writer.Headers;
			headerCollection.Add("From", from);

			if (toMailAddresses != null && toMailAddresses.Length != 0) {
				// The header lists keep the strings as given, joined by comma and space: {"A
				// <a@x>", "b@y"} becomes "A <a@x>, b@y".
				headerCollection.Add("To", string.Join(", ", toMailAddresses));
			}
			if (toMailAddressesCC != null && toMailAddressesCC.Length != 0) {
				headerCollection.Add("Cc", string.Join(", ", toMailAddressesCC));
			}

			// The mail's 送信日 replaces the writer's Date of now, in the writer's form.
			System.DateTime date = mailMessage.送信日;
			// Day and month names come from the invariant culture, so they stay English on any
			// locale. The zzz offset, such as +09:00, loses its colon and becomes +0900.
			headerCollection.Add("Date", date.ToString("ddd, dd MMM yyyy HH:mm:ss ", System.Globalization.CultureInfo.InvariantCulture) + date.ToString("zzz").Replace(":", ""));
			// A null subject still writes an empty Subject header.
			headerCollection.Add("Subject", mailMessage.件名 ?? string.Empty);
			headerCollection.Add("X-Mailer", agent);

			// ヘッダ情報を追加する
			System.Collections.Specialized.NameValueCollection headerHolder = mailMessage.header;
			// Custom headers are added after the standard ones. A name given several times arrives
			// as one value joined by commas, as NameValueCollection reads it.
			if (headerHolder.Count != 0) {
				string[] keys = headerHolder.AllKeys;
				for (int i = 0; i < keys.Length; ++i) {
					writer.Headers.Add(keys[i], headerHolder[keys[i]]);
				}
			}

			// With keepAlive set, the client from 接続 is reused and pop3 is ignored, because that
			// client signed in at 接続 with no POP3 server passed.
			if (!keepAlive) {
				CreateClient(pop3);
				if (!Connect()) { return false; }
			}

			client.SendMail(writer);

			if (!keepAlive) { Disconnect(); }

			return true;
		}

		/// <summary>
		/// クライアントを生成
		/// </summary>
		private void CreateClient(POP3サーバ pop3) {
			ISmtpLogon logon;
			// Sign-in order is POP before SMTP, then 認証, then any non-empty user name or password.
			// With none of these, the client connects without signing in.
			if (isPopBeforeSMTP) {
				// POP before SMTP signs in to the account's POP3 server; 送信 and 接続 pass none, so
				// they sign in to POP3 on this server's host with this server's user name and password.
				logon = new PopBeforeSMTP((pop3 ?? new POP3サーバ { サーバ名 = server, ユーザ名 = user, パスワード = pass }).CreatePopClient());
			} else if (isSmtpAuth) {
				// AuthLogin is used with the stored user name and password even when they are
				// empty.
				logon = new AuthLogin(user, pass);
			} else if (!string.IsNullOrEmpty(user) || !string.IsNullOrEmpty(pass)) {
				// Either value alone is enough to choose AuthAuto, for example a user name with no
				// password.
				logon = new AuthAuto(user, pass);
			} else {
				logon = null;
			}
			if (logon != null) {
				client = new SmtpClient(server, serverPort, logon);
			} else {
				client = new SmtpClient(server, serverPort);
			}
			// The certificate handler applies the 証明書検証 setting when sending.
			client.CertificateValidation += Client_CertificateValidation;
			// Replies are watched so that Connect can report the last one that started with '5'.
			client.MessageReceive += new MessageReceiveHandler(Client_MessageReceive);
		}

		/// <summary>
		/// SMTPサーバへ接続します
		/// </summary>
		/// <returns>成功すればtrue</returns>
		/// <exception cref="LanderoException">送信サーバへの接続に失敗した時に発生します。</exception>
		private bool Connect() {
			string err;
			try {
				// This is the same mapping as the IMAP server, plus なし for a clear connection. A
				// value outside these leaves the client's own default.
				switch (authenticationMode) {
					case AuthenticationMode.なし:
						client.AuthenticationProtocol = AuthenticationProtocols.Clear;
						break;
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
				if (!client.Connect()) {
					client.Close();
					client = null;
					// lastError holds the latest reply starting with '5' that this object has
					// seen, which may come from an earlier exchange. If none was seen it is null,
					// and the message ends after the heading.
					err = lastError;
				} else {
					err = null;
				}
			} catch (Exception ex) {
				client = null;
				// Any exception while setting the protocol or connecting becomes the detail text.
				err = ex.Message;
			}

			if (client == null) {
				throw new LanderoException("送信メールサーバへ接続できませんでした。\n" + err);
			}
			return true;
		}

		/// <summary>
		/// SMTP送信中に受信した送信応答のメッセージ取得時に使われるイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Client_MessageReceive(object sender, MessageArgs e) {
			// Only replies that begin with '5', such as a 550 rejection, are kept; 4xx replies
			// leave lastError unchanged.
			if (e.Message.StartsWith("5")) {
				lastError = e.Message;
			}
		}

		/// <summary>
		/// SMTPサーバから切断します
		/// </summary>
		private void Disconnect() {
			if (client == null) { return; }
			client.Close();
			client = null;
		}

		/// <summary>
		/// サーバへメールを送信します。
		/// </summary>
		/// <param name="メール">メール情報＋メール本文を指定してください</param>
		/// <returns>送信に成功した場合にはTrue、それ以外の場合にはFalseを返します。</returns>
		/// <exception cref="LanderoException">送信に失敗した場合に発生する例外</exception>
		[動詞Attribute("送信", "送る")]
		[自分Attribute("へ")]
		public bool 送信([をAttribute]送信メール メール) {
			try {
				// Only the library's command error is rewrapped, with its response number and
				// received text; a LanderoException from Send passes through.
				return Send(メール);
			} catch (DRADETEC.Smtp.CommandResponseException ex) {
				throw new LanderoException(ex.Message + Environment.NewLine + ex.ResponseNumber + ":" + ex.ReceiveMessage);
			}
		}

		/// <summary>
		/// SMTPサーバへ接続します
		/// </summary>
		/// <returns>接続に成功すればtrue</returns>
		[自分Attribute("へ")]
		public bool 接続() {
			if (keepAlive) {
				// A kept connection is closed first, so the new client picks up the current
				// settings.
				切断();
			}
			// No POP3 server is passed, so POP before SMTP signs in with this server's host, user
			// name and password.
			CreateClient(null);
			bool flag = Connect();
			if (flag) {
				// keepAlive turns on only after a successful connect; Connect throws otherwise.
				keepAlive = true;
			}
			return flag;
		}

		/// <summary>
		/// SMTPサーバから切断します
		/// </summary>
		/// <returns>切断完了すればtrue</returns>
		[自分からAttribute]
		public bool 切断() {
			Disconnect();
			// Clearing keepAlive makes later sends open their own connection again. This returns
			// true even when nothing was connected.
			keepAlive = false;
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
		/// <value>初期値は25です</value>
		public int ポート番号 {
			get { return serverPort; }
			set { serverPort = value; }
		}

		/// <summary>
		/// 送信者名を取得したり設定したりします。
		/// </summary>
		public string 送信者名 {
			get { return fromAddress; }
			set { fromAddress = value; }
		}

		/// <summary>
		/// SMTP認証を行うかどうかを取得したり設定したりします。
		/// </summary>
		public bool 認証 {
			get { return isSmtpAuth; }
			set { isSmtpAuth = value; }
		}

		/// <summary>
		/// POP Before SMTP認証を行うかどうかを取得したり設定したりします。
		/// </summary>
		public bool PopBeforeSMTP {
			get { return isPopBeforeSMTP; }
			set { isPopBeforeSMTP = value; }
		}

		/// <summary>
		/// 認証時のユーザ名を取得したり設定したりします。
		/// </summary>
		public string ユーザ名 {
			get { return user; }
			set { user = value; }
		}

		/// <summary>
		/// 認証時のパスワードを取得したり設定したりします。
		/// </summary>
		public string パスワード {
			get { return pass; }
			set { pass = value; }
		}

		/// <summary>
		/// 認証時の認証方法を取得したり設定したりします。
		/// </summary>
		[設定項目Attribute("暗号化方式", "認証方法")]
		public AuthenticationMode 暗号化方式 {
			get { return authenticationMode; }
			set { authenticationMode = value; }
		}

		/// <summary>
		/// 暗号化されているかどうかを取得します。
		/// </summary>
		public bool 暗号化通信 {
			get {
				if (client == null) { return false; }
				return client.IsEncrypted;
			}
		}

		/// <summary>
		/// 接続のタイムアウト時間を(ms単位)を取得したり、設定したりします。
		/// </summary>
		public int タイムアウト時間 {
			get { return client != null ? client.TimeOutInterval : 0; }
			// Without a client the value is dropped. A client made later by Send or 接続 does not
			// get it, so set this after 接続.
			set { if (client != null) { client.TimeOutInterval = value; } }
		}

		/// <summary>
		/// SSL認証を検証するかどうかを取得したり設定したりします。
		/// </summary>
		public bool 証明書検証 {
			get {
				return checkSSLCertificate;
			}
			set {
				checkSSLCertificate = value;
			}
		}

		/// <summary>
		/// 送信時の名前(X-Mailer)を取得したり設定したりします。
		/// </summary>
		public string メーラ名 {
			get { return agent; }
			set { agent = value; }
		}

		/// <summary>
		/// SSL証明書の検証処理
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Client_CertificateValidation(object sender, CertificateValidationArgs e) {
			// With 証明書検証 on, any SSL policy error, such as a name mismatch or an untrusted chain,
			// rejects the certificate. With it off, every certificate is accepted.
			if (checkSSLCertificate) {
				e.Cancel = (e.SslPolicyErrors != System.Net.Security.SslPolicyErrors.None);
			} else {
				e.Cancel = false;
			}
		}
	}
}
