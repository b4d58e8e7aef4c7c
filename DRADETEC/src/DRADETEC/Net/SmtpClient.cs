/*
 * Sends mail to an SMTP server through a MailConnection. Connect resets the ISmtpLogon, then
 * checks for a 220 greeting and sends EHLO. When required or offered, it upgrades with STARTTLS
 * and repeats EHLO. Last it runs the logon's authentication. SendMail then issues MAIL FROM, one
 * RCPT TO per address and DATA. Each of these commands goes through Run, which resets the
 * transaction and throws on the first rejection. The connection field and isConnected are shared
 * state: Connect refuses while either is set, SendMail needs a finished Connect, and each failed
 * Connect step calls Disconnect. Server messages are relayed through MessageReceive, and
 * certificate errors go to CertificateValidation.
 */
using System;
using System.Security.Authentication;
using DRADETEC.Smtp;
using DRADETEC.Smtp.Command;
using DRADETEC.Writer;
using Mail.Transport;

namespace DRADETEC.Net
{
	/// <summary>
	/// SMTPサーバーへメールを送信するクライアントです。
	/// </summary>
	public class SmtpClient : IClient
	{
		/// <summary>認証インターフェイスです</summary>
		private ISmtpLogon logon;
		/// <summary>接続先のホスト名</summary>
		private string hostname;
		/// <summary>接続先のポート番号</summary>
		private int port;
		/// <summary>送受信時のタイムアウト秒数</summary>
		private int timeoutInterval;
		/// <summary>接続中か</summary>
		private bool isConnected;
		/// <summary>送受信のログ</summary>
		private MessageLog messageLog;
		/// <summary>
		/// Read only inside Connect: SSL encrypts from the start, TLS always issues STARTTLS,
		/// TryTLS only when EHLO advertises it, and None stays in clear text.
		/// </summary>
		private AuthenticationProtocols authenticationProtocol;
		/// <summary>通信を行うオブジェクト</summary>
		private MailConnection<SmtpCommand> connection;

		/// <summary>サーバーからメッセージを受信した時に発生します</summary>
		public event MessageReceiveHandler MessageReceive;
		/// <summary></summary>
		protected virtual void OnMessageReceive(MessageArgs e)
		{
			if (MessageReceive != null)
			{
				MessageReceive(this, e);
			}
		}

		/// <summary>サーバー証明書に誤りがあった時に発生します。Cancel を偽にすると受け入れます</summary>
		public event CertificateValidationHandler CertificateValidation;

		/// <summary>
		/// A certificate without policy errors is accepted without raising the event.
		/// </summary>
		private bool ServerCertificateValidation(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certificate, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
		{
			if (sslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
			{
				return true;
			}
			CertificateValidationArgs arg = new CertificateValidationArgs(certificate, chain, sslPolicyErrors);
			if (CertificateValidation != null)
			{
				CertificateValidation(this, arg);
			}
			// The inverse of Cancel after any handler ran; false rejects the certificate.
			return !arg.Cancel;
		}

		/// <summary>
		/// 認証を行わずに送信するクライアントを作ります。
		/// </summary>
		public SmtpClient(string HostName, int Port)
			: this(HostName, Port, new NoAuthLogon())
		{
		}

		/// <summary>
		/// <paramref name="SmtpLogon"/>で認証して送信するクライアントを作ります。
		/// </summary>
		public SmtpClient(string HostName, int Port, ISmtpLogon SmtpLogon)
		{
			this.logon = SmtpLogon;
			this.hostname = HostName;
			this.port = Port;
			// The 20 seconds are copied into each new connection by Connect.
			this.timeoutInterval = 20;
			this.authenticationProtocol = AuthenticationProtocols.None;
			this.messageLog = new MessageLog();
		}

		/// <summary>
		/// 送受信時のタイムアウト秒数を設定／取得します。初期値は 20 秒です。
		/// </summary>
		public int TimeOutInterval
		{
			get { return timeoutInterval; }
			set
			{
				timeoutInterval = value;
				// Only an open connection is updated; otherwise the value applies at the next
				// Connect.
				if (connection != null)
				{
					connection.TimeoutSeconds = value;
				}
			}
		}

		/// <summary>通信時に暗号化を行うかの値を取得／設定します。</summary>
		public AuthenticationProtocols AuthenticationProtocol
		{
			get { return authenticationProtocol; }
			set { authenticationProtocol = value; }
		}

		/// <summary>暗号化されているかを返します</summary>
		public bool IsEncrypted
		{
			get { return connection != null && connection.IsSecure; }
		}

		/// <summary>
		/// サーバーに接続し、EHLO、必要なら STARTTLS と認証を行います。
		/// </summary>
		/// <returns>送信できる状態になったら true が返ります</returns>
		public bool Connect()
		{
			// Refuses a second Connect while a connection object still exists.
			if (isConnected || connection != null)
			{
				return false;
			}

			// POP before SMTP signs in to the POP server here, before the SMTP connection opens.
			logon.Initialize();
			ReadGreetingCommand greeting = new ReadGreetingCommand();
			connection = new MailConnection<SmtpCommand>(hostname, port, messageLog, greeting);
			connection.Tag = "ＳＭＴＰプロトコル通信スレッド";
			connection.TimeoutSeconds = timeoutInterval;
			connection.PollInterval = 30;
			// Removed again in Disconnect, so a dropped connection stops relaying messages.
			connection.MessageReceived += MessageReceiveEvent;

			try
			{
				if (authenticationProtocol == AuthenticationProtocols.SSL)
				{
					connection.ConnectSecure(ServerCertificateValidation);
				}
				else
				{
					connection.Connect();
				}
			}
			catch (AuthenticationException)
			{
				// Handshake failures give false; other exceptions are rethrown after cleanup.
				Disconnect();
				return false;
			}
			catch
			{
				Disconnect();
				throw;
			}
			// A missing reply or one such as "554 ..." aborts; only a reply starting with 220
			// continues.
			if (greeting.ServerResponse == null || !greeting.ServerResponse.StartsWith("220"))
			{
				Disconnect();
				return false;
			}

			EhloSmtpCommand ehlo = new EhloSmtpCommand(logon, hostname);
			connection.Send(ehlo);
			if (ehlo._IsError)
			{
				Disconnect();
				return false;
			}

			// TLS requires STARTTLS; TryTLS uses it only when the EHLO reply offers it. EHLO is
			// sent again over the encrypted connection, as the server forgets the first one.
			if (authenticationProtocol == AuthenticationProtocols.TLS
				|| authenticationProtocol == AuthenticationProtocols.TryTLS && ehlo.StartTlsAdvertised)
			{
				StartTlsCommand startTls = new StartTlsCommand();
				connection.Send(startTls);
				// The STARTTLS reply must also start with 220; for example, a 454 reply ends the
				// connection with false.
				if (startTls._IsError || !startTls._Param._Response.StartsWith("220"))
				{
					Disconnect();
					return false;
				}
				try
				{
					connection.StartTls(ServerCertificateValidation);
				}
				catch (AuthenticationException)
				{
					Disconnect();
					return false;
				}
				// The authentication step below receives this newer EHLO command, not the one sent
				// in clear text.
				ehlo = new EhloSmtpCommand(logon, hostname);
				connection.Send(ehlo);
				if (ehlo._IsError)
				{
					Disconnect();
					return false;
				}
			}

			ConnectCommand authenticate = new ConnectCommand(logon, ehlo);
			connection.Send(authenticate);
			// Both must hold; for example, a PopBeforeSMTP whose POP logon failed in Initialize
			// leaves Logon false, so Connect returns false even though its command sent nothing.
			if (authenticate._IsError || !logon.Logon)
			{
				Disconnect();
				return false;
			}

			// Set only here, so SendMail and Close treat a half-finished session as not connected.
			isConnected = true;
			return true;
		}

		/// <summary>
		/// QUIT を送って接続を切断します。
		/// </summary>
		public void Close()
		{
			if (isConnected)
			{
				// QUIT only for a fully connected session; Disconnect runs either way.
				connection.Send(new QuitCommand());
			}
			Disconnect();
		}

		/// <summary>
		/// メールを送信します (MAIL FROM, RCPT TO, DATA)。
		/// </summary>
		/// <exception cref="CommandResponseException">サーバーがコマンドを受け付けなかった時</exception>
		public void SendMail(MailWriter mail)
		{
			// Throws instead of returning false, unlike Connect.
			if (!isConnected)
			{
				throw new InvalidOperationException("SMTPサーバーに接続していません。");
			}

			// The first rejected command throws, so later steps are skipped; for example, if the
			// second of three recipients is refused, the third is never sent and DATA never runs.
			Run(new MailFromCommand(mail.FromAddress));
			foreach (string address in mail.ToAddressList)
			{
				Run(new RcptToCommand(address));
			}
			Run(new DataCommand(mail.GetData()));
		}

		/// <summary>
		/// Sends one command; on failure the transaction is reset (RSET) and the reason thrown.
		/// </summary>
		private void Run(SmtpCommand command)
		{
			connection.Send(command);
			if (command._IsError)
			{
				// The transaction is reset before throwing so the session can take another
				// SendMail; the result of RSET itself is not checked.
				connection.Send(new ResetCommand());
				throw new CommandResponseException(command._Detail);
			}
		}

		/// <summary>
		/// Drops the network connection without QUIT.
		/// </summary>
		private void Disconnect()
		{
			// Calling this twice does no more than the first call, because of the null check.
			isConnected = false;
			if (connection != null)
			{
				connection.MessageReceived -= MessageReceiveEvent;
				connection.Disconnect();
				// Clearing the field lets Connect run again.
				connection = null;
			}
		}

		/// <summary>
		/// サーバーからデータを受信した
		/// </summary>
		private void MessageReceiveEvent(object caller, MessageArgs e)
		{
			// Re-raised with this client as the sender.
			OnMessageReceive(e);
		}
	}
}
