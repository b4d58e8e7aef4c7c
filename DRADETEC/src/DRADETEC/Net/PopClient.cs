/*
 * Receives mail from a POP3 server through a MailConnection. Connect resets the IPopLogon, opens
 * the connection in clear text, over SSL from the start, or upgraded by STLS, then runs the logon
 * and a LIST whose ids, UIDLs and sizes become the MailDatas array. Connect, Close and Disconnect
 * share m_popqueue and isConnected: Connect refuses while either is set, and every failed step
 * calls Disconnect so a later Connect can start over. Server messages are relayed through
 * MessageReceive, and certificate errors are passed to CertificateValidation.
 */
using System;
using System.Security.Authentication;
using DRADETEC.Pop.Command;
using Mail.Transport;

namespace DRADETEC.Net
{
	/// <summary>
	/// POP3サーバーからメールを受信するクライアントです。
	/// </summary>
	public class PopClient : IReceiveClient, IClient
	{
		/// <summary>ログオンインターフェイスです</summary>
		private IPopLogon logon;
		/// <summary>接続先のホスト名</summary>
		private string hostname;
		/// <summary>接続先のポート番号</summary>
		private int port;
		/// <summary>送受信時のタイムアウト秒数</summary>
		private int timeoutInterval;
		/// <summary>接続中か</summary>
		private bool isConnected;
		/// <summary>接続を保つか</summary>
		private bool isKeepalive;
		/// <summary>送受信のログ</summary>
		private MessageLog messageLog;
		/// <summary>
		/// Read only inside Connect: SSL encrypts from the first byte, TLS and TryTLS send STLS
		/// after the greeting, and None leaves the session in clear text.
		/// </summary>
		private AuthenticationProtocols authenticationProtocol;
		/// <summary>ログオン時に受け取ったメールの一覧</summary>
		private MailData[] mailDatas;

		/// <summary>通信を行うオブジェクト</summary>
		internal MailConnection<PopCommand> m_popqueue;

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
		/// A certificate with no policy errors is accepted without raising CertificateValidation.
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
			// The result is the inverse of Cancel after any handler has run; false rejects the
			// certificate.
			return !arg.Cancel;
		}

		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public PopClient(IPopLogon PopLogon, string HostName, int Port)
		{
			this.logon = PopLogon;
			this.hostname = HostName;
			this.port = Port;
			// The 20 seconds are copied into each new connection by Connect.
			this.timeoutInterval = 20;
			this.authenticationProtocol = AuthenticationProtocols.None;
			this.messageLog = new MessageLog();
			// An empty array keeps MailDatas non-null before the first successful Connect.
			this.mailDatas = new MailData[0];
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
				// Only an open connection is updated; otherwise the value takes effect at the next
				// Connect.
				if (m_popqueue != null)
				{
					m_popqueue.TimeoutSeconds = value;
				}
			}
		}

		/// <summary>
		/// 接続を保つかを設定／取得します。
		/// </summary>
		public bool KeepAlive
		{
			get { return isKeepalive; }
			set { isKeepalive = value; }
		}

		/// <summary>接続中かを取得します</summary>
		public bool Connected
		{
			get { return isConnected; }
		}

		/// <summary>暗号化されているかを返します</summary>
		public bool IsEncrypted
		{
			get { return m_popqueue != null && m_popqueue.IsSecure; }
		}

		/// <summary>送受信のログを取得します</summary>
		public MessageLog MessageLog
		{
			get { return messageLog; }
		}

		/// <summary>通信時に暗号化を行うかの値を取得／設定します。</summary>
		public AuthenticationProtocols AuthenticationProtocol
		{
			get { return authenticationProtocol; }
			set { authenticationProtocol = value; }
		}

		/// <summary>
		/// ログオン時にサーバーにあったメールを取得します。
		/// </summary>
		public MailData[] MailDatas
		{
			get { return mailDatas; }
		}

		/// <summary>
		/// サーバーに接続してログオンし、メールの一覧を受け取ります。
		/// </summary>
		/// <returns>ログオン出来たら true が返ります</returns>
		public bool Connect()
		{
			// A second Connect while a connection object exists returns false instead of opening
			// another one.
			if (isConnected || m_popqueue != null)
			{
				return false;
			}

			// Resetting the logon first lets one IPopLogon be reused across connections.
			logon.Initialize();
			PopGreetingCommand greeting = new PopGreetingCommand();
			m_popqueue = new MailConnection<PopCommand>(hostname, port, messageLog, greeting);
			m_popqueue.Tag = "ＰＯＰ３プロトコル通信スレッド";
			m_popqueue.TimeoutSeconds = timeoutInterval;
			m_popqueue.PollInterval = 30;
			// Unsubscribed in Disconnect, so a dropped connection stops relaying messages.
			m_popqueue.MessageReceived += MessageReceiveEvent;

			string response;
			try
			{
				if (authenticationProtocol == AuthenticationProtocols.SSL)
				{
					// The connect response is kept because the logon command below takes it.
					response = m_popqueue.ConnectSecure(ServerCertificateValidation);
				}
				else
				{
					response = m_popqueue.Connect();
				}
			}
			catch (AuthenticationException)
			{
				// Handshake failures, such as a rejected certificate, give false; any other
				// exception is rethrown after cleanup.
				Disconnect();
				return false;
			}
			catch
			{
				Disconnect();
				throw;
			}
			if (greeting.IsErr)
			{
				Disconnect();
				return false;
			}

			// TLS requires STLS; TryTLS goes on in clear text when the server refuses it.
			if (authenticationProtocol == AuthenticationProtocols.TLS || authenticationProtocol == AuthenticationProtocols.TryTLS)
			{
				PopStlsCommand stls = new PopStlsCommand();
				m_popqueue.Send(stls);
				if (!stls.IsErr)
				{
					try
					{
						m_popqueue.StartTls(ServerCertificateValidation);
					}
					catch (AuthenticationException)
					{
						Disconnect();
						return false;
					}
				}
				else if (authenticationProtocol == AuthenticationProtocols.TLS)
				{
					Disconnect();
					return false;
				}
			}

			// Only reached when the session is in the encryption state the chosen protocol
			// demands.
			PopLogonCommand logonCommand = new PopLogonCommand(logon, response);
			m_popqueue.Send(logonCommand);
			if (logonCommand.IsErr)
			{
				Disconnect();
				return false;
			}

			PopListCommand list = new PopListCommand();
			m_popqueue.Send(list);
			if (list.IsErr)
			{
				Disconnect();
				return false;
			}
			// The three LIST arrays are read at the same index, so they must be equally long; for
			// example, 3 ids give 3 MailData objects, each bound to this client.
			mailDatas = new MailData[list.Ids.Length];
			for (int i = 0; i < mailDatas.Length; i++)
			{
				mailDatas[i] = new MailData(list.Ids[i], list.Uidls[i], list.Sizes[i], this);
			}

			// Set only after every step succeeded, so Close sends QUIT only for a logged-on
			// session.
			isConnected = true;
			return true;
		}

		/// <summary>
		/// ログオフ (QUIT) して接続を切断します。削除を指定したメールはこの時に削除されます。
		/// </summary>
		public void Close()
		{
			if (isConnected)
			{
				// QUIT is sent only when logged on, but Disconnect always runs.
				m_popqueue.Send(new PopQuitCommand(logon));
			}
			Disconnect();
		}

		/// <summary>
		/// Drops the network connection without logging off.
		/// </summary>
		private void Disconnect()
		{
			// Calling this twice does no more than the first call, because of the null check.
			isConnected = false;
			if (m_popqueue != null)
			{
				m_popqueue.MessageReceived -= MessageReceiveEvent;
				m_popqueue.Disconnect();
				// Clearing the field is what lets Connect run again.
				m_popqueue = null;
			}
		}

		/// <summary>
		/// サーバーからデータを受信した
		/// </summary>
		private void MessageReceiveEvent(object caller, MessageArgs e)
		{
			OnMessageReceive(e);
		}
	}
}
