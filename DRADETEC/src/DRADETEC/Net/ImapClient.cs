/*
 * Opens an IMAP connection through a MailConnection, secures it with SSL or STARTTLS when asked,
 * logs on through an IImapLogon and keeps a lazily loaded list of the server's mailboxes. Connect
 * must come first. It builds imapThread, sends the first probe session and, when required, the
 * startTls session, runs the logon session and reads the hierarchy separator from a list reply.
 * After that, every command goes through SendCommand, which sends only while isConnected and
 * serializes on _lock. The mailbox list stays in mailboxList until Refresh, CreateMailbox or a
 * Mailbox operation clears it; sub-mailboxes are then found by name prefix. Close and CloseAnsync
 * send a close and a logout, and imapThread is dropped when the logout session raises its
 * ReceiveEvent.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using DRADETEC.Net;
using Caching;
using Imap.FlagCommands;
using Mail.Transport;

namespace DRADETEC.Net
{
	public partial class ImapClient : IReceiveClient, IClient
	{
		/// <summary>
		/// ログオンインターフェイスです
		/// </summary>
		private IImapLogon logon;

		/// <summary>接続先のホスト名</summary>
		private string hostname;
		/// <summary>接続先のポート番号</summary>
		private int port;
		/// <summary>通信を行うオブジェクト</summary>
		private MailConnection<ImapSessionBase> imapThread = null;
		/// <summary>コマンドのタグを生成するオブジェクト</summary>
		private TagGenerator tagGenerator = null;
		/// <summary>接続中か</summary>
		private bool isConnected = false;
		/// <summary>送受信時のタイムアウト秒数</summary>
		private int timeoutInterval;
		/// <summary>キープアライブ用の時間</summary>
		private int keepaliveInterval;
		/// <summary>キープアライブを行うか</summary>
		private bool isKeepalive = false;
		/// <summary>送受信のログ</summary>
		private MessageLog messageLog;
		/// <summary>
		/// Guards connection state and command sending; SendCommand locks it again from inside
		/// Connect, Close and LoadMailboxes, which works because Monitor locks are re-entrant.
		/// </summary>
		private readonly object _lock = new object();
		/// <summary>
		/// Picks the ClientConnect path: SSL secures the stream from the start, TLS always sends
		/// the startTls session, TryTLS sends it only when the probe reports support, and None does
		/// neither.
		/// </summary>
		private AuthenticationProtocols authenticationProtocol;
		/// <summary>
		/// Passed to Mailbox.Parse; it is replaced at the start of Connect and again after the
		/// separator is read, so the temporary Mailbox built there is not kept.
		/// </summary>
		private MailboxCache mailboxCache;
		/// <summary>
		/// Supplies, through HaveMailbox, the session that each Mailbox operation sends ahead of
		/// its own command.
		/// </summary>
		private SessionState commands;
		private Mailbox defaultMailbox;
		/// <summary>
		/// Null means not loaded yet; once loaded it holds only parsed, non-null mailboxes, ordered
		/// by decoded full-name length.
		/// </summary>
		private Mailbox[] mailboxList;
		private char separator;

		/// <summary></summary>
		public event MessageReceiveHandler MessageReceive;
		/// <summary></summary>
		protected virtual void OnMessageReceive(MessageArgs e)
		{
			if (MessageReceive != null)
			{
				MessageReceive(this, e);
			}
		}

		/// <summary></summary>
		public event MessageSendHandler MessageSend;
		/// <summary></summary>
		protected virtual void OnMessageSend(MessageArgs e)
		{
			if (MessageSend != null)
			{
				MessageSend(this, e);
			}
		}

		/// <summary>SSL証明書チェック用イベントハンドラ</summary>
		public event CertificateValidationHandler CertificateValidation;
		/// <summary></summary>
		protected virtual void OnCertificateValidation(CertificateValidationArgs e)
		{
			if (CertificateValidation != null)
			{
				CertificateValidation(this, e);
			}
		}

		/// <summary>
		/// 送受信時のタイムアウト秒数を設定／取得します。
		/// </summary>
		/// <remarks>
		/// 初期値は 20 秒です。
		/// </remarks>
		public int TimeOutInterval
		{
			get { return this.timeoutInterval; }
			set
			{
				this.timeoutInterval = value;
				// imapThread exists only between a connect and its teardown, so a live connection
				// gets the new value at once; otherwise the value is applied by the next
				// ClientConnect.
				if (this.imapThread != null)
				{
					this.imapThread.TimeoutSeconds = this.timeoutInterval;
				}
			}
		}

		/// <summary>
		/// キープアライブ用の時間を設定／取得します。
		/// </summary>
		/// <remarks>
		/// この時間ごとに、サーバーへコマンドを送受信する事によって、タイムアウトを防ぎます。
		/// 初期値は 30 秒です。
		/// </remarks>
		public int KeepAliveInterval
		{
			get { return this.keepaliveInterval; }
			set
			{
				this.keepaliveInterval = value;
				// Same rule as TimeOutInterval: pushed to a live connection, otherwise used when
				// the next connection is built.
				if (this.imapThread != null)
				{
					this.imapThread.PollInterval = this.keepaliveInterval;
				}
			}
		}

		/// <summary>
		/// キープアライブ時の処理を有効にするかを設定／取得します
		/// </summary>
		public bool KeepAlive
		{
			get { return isKeepalive; }
			set { isKeepalive = value; }
		}

		/// <summary>
		/// 接続中かを取得します
		/// </summary>
		public bool Connected
		{
			get { return isConnected; }
		}

		/// <summary>
		/// 送受信のログを取得します
		/// </summary>
		public MessageLog MessageLog
		{
			get { return messageLog; }
		}

		internal SessionState Commands
		{
			get { return this.commands; }
			private set { this.commands = value; }
		}
		
		/// <summary>
		/// 通信時に暗号化を行うかの値を取得／設定します。
		/// </summary>
		public AuthenticationProtocols AuthenticationProtocol
		{
			get { return authenticationProtocol; }
			set { authenticationProtocol = value; }
		}

		/// <summary>
		/// 暗号化されているかを返します
		/// </summary>
		public bool IsEncrypted
		{
			get
			{
				// False whenever there is no connection object, for example before Connect or
				// after the logout reply has torn it down.
				if (imapThread != null && imapThread.IsSecure)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 接続先のホスト名
		/// </summary>
		public string HostName
		{
			get { return hostname; }
		}

		/// <summary>
		/// 初期設定のメールボックスを取得、設定します。
		/// </summary>
		public Mailbox DefaultMailbox
		{
			get
			{
				// The first read lists the top-level mailboxes, which may send a list command, and
				// keeps the one whose encoded name is exactly INBOX; a null result is looked up
				// again on the next read.
				if (defaultMailbox == null)
				{
					defaultMailbox = Array.Find(GetMailBox(), a => a.EncodeName == "INBOX");
				}

				return defaultMailbox;
			}
			set
			{
				// Because && binds tighter than ||, any value is accepted while nothing is set;
				// after that only a non-null mailbox with the same Client replaces it, and null is
				// ignored.
				if (defaultMailbox == null || value != null && defaultMailbox.Client == value.Client)
				{ 
				 	defaultMailbox = value;
				}
			}
		}
		
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		/// <param name="ImapLogon"></param>
		/// <param name="Address"></param>
		/// <param name="Port"></param>
		public ImapClient(IImapLogon ImapLogon, IPAddress Address, int Port)
			: this(ImapLogon, Address.ToString(), Port)
		{
		}
		///<summary>
		///コンストラクタです
		///</summary>
		public ImapClient(IImapLogon ImapLogon, string HostName, int Port)
		{
			this.logon = ImapLogon;
			this.hostname = HostName;
			this.port = Port;

			//デフォルトタイムアウト時間
			this.timeoutInterval = 20;
			// Default seconds between keepalive checks; keepalive itself stays off until KeepAlive
			// is set.
			this.keepaliveInterval = 30;
			this.isKeepalive = false;
			this.isConnected = false;
			this.authenticationProtocol = AuthenticationProtocols.None;
			this.messageLog = new MessageLog();
			this.Commands = new SessionState();
			this.mailboxCache = new MailboxCache();
		}

		/// <summary>
		/// サーバーに接続し、必要であれば通信を暗号化します
		/// </summary>
		/// <param name="ResponseMessage">接続時のサーバーからの応答</param>
		/// <returns>接続出来たら true が返ります</returns>
		private bool ClientConnect(out string ResponseMessage)
		{
			// Callers receive an empty greeting on every early failure path.
			ResponseMessage = string.Empty;

			// A second call while connected, or while an old imapThread is still waiting for its
			// logout reply, fails without touching the existing connection.
			if (isConnected || imapThread != null)
			{
				return false;
			}

			isConnected = false;
			imapThread = new MailConnection<ImapSessionBase>(hostname, port, messageLog, new ImapProbeSession());
			imapThread.Tag = "ＩＭＡＰプロトコル通信スレッド";
			imapThread.TimeoutSeconds = timeoutInterval;
			imapThread.PollInterval = keepaliveInterval;
			imapThread.MessageSent += MessageSendEvent;
			imapThread.MessageReceived += MessageReciveEvent;
			// The keepalive handler is wired to Disconnected; it is unwired again in
			// close_ReceiveEvent and AbortConnect.
			imapThread.Disconnected += HereText;
			// Each command reported as completed is given this connection's TagGenerator.
			imapThread.CommandCompleted += ResponseReceive;
			// A new generator for each connection, so tags start afresh after reconnecting.
			tagGenerator = new TagGenerator();

			try
			{
				if (authenticationProtocol == AuthenticationProtocols.SSL)
				{
					ResponseMessage = imapThread.ConnectSecure(new RemoteCertificateValidationCallback(imapThread_ServerCertificateValidationEvent));
				}
				else
				{
					ResponseMessage = imapThread.Connect();
				}
			}
			catch (AuthenticationException)
			{
				// A failed SSL handshake returns false and tears the connection down.
				AbortConnect();
				return false;
			}

			// The first session is sent on the plain or SSL stream; if it reports an error, the
			// connection is torn down.
			ImapSearchSession capability = new ImapSearchSession();
			imapThread.Send(capability);

			if (capability.Error)
			{
				AbortConnect();
				return false;
			}

			ImapFetchSession startTls = new ImapFetchSession();

			// Read as TLS || (TryTLS && supported): TLS upgrades even if the server did not
			// advertise support, while SSL and None never reach the upgrade.
			if (authenticationProtocol == AuthenticationProtocols.TLS
				|| authenticationProtocol == AuthenticationProtocols.TryTLS && capability.CheckSupport(startTls) == CommandSupport.Supported)
			{
				imapThread.Send(startTls);

				if (startTls.Error)
				{
					AbortConnect();
					return false;
				}

				try
				{
					// The stream is upgraded only after the startTls session has succeeded; a
					// handshake failure tears the connection down as in the SSL case.
					imapThread.StartTls(new RemoteCertificateValidationCallback(imapThread_ServerCertificateValidationEvent));
				}
				catch (AuthenticationException)
				{
					AbortConnect();
					return false;
				}
			}

			isConnected = true;
			return true;
		}

		/// <summary>
		/// サーバーに接続し、logonオブジェクトの設定に従って ログオンします。
		/// </summary>
		/// <returns>ログオン出来たら true が返ります</returns>
		public bool Connect()
		{
			lock (_lock)
			{
				// Fresh cache for this connection, so Mailbox objects parsed on an earlier
				// connection are not reused.
				mailboxCache = new MailboxCache();
				string ResponseMessage;
				if (!ClientConnect(out ResponseMessage))
				{
					return false;
				}

				// Resets the logon object's phase and flag, so the same object can log on again
				// after a reconnect.
				logon.Initialize();

				// The server greeting from ClientConnect is handed to the logon session as its
				// first input.
				ImapLogonSession lc = new ImapLogonSession(logon, ResponseMessage);

				foreach (ImapSessionBase e in new ImapSessionBase[] { lc })
				{
					SendCommand(e);
					if (e.Error)
					{
						// Close runs while isConnected is still true, so it actually sends the
						// close and logout before the flag is cleared.
						Close();
						isConnected = false;
						return false;
					}
				}

				// Only the first returned name is parsed, and only to learn the separator
				// character that later name joins and prefix tests use.
				ImapListSession list = new ImapListSession(true);
				SendCommand(list);
				Mailbox mail = Mailbox.Parse(list.Names[0], mailboxCache);
				Separator = mail.Separator;
				mailboxCache = new MailboxCache();
				return true;
			}
		}

		/// <summary>
		/// サーバーからログアウトし、接続を切断します
		/// </summary>
		public void Close()
		{
			lock (_lock)
			{
				// Does nothing when not connected, so repeated calls are harmless.
				if (isConnected)
				{
					ImapCloseSession closecms = new ImapCloseSession();
					ImapLogoutSession close = new ImapLogoutSession(logon, false);
					((ISessionEvents)close).ReceiveEvent += close_ReceiveEvent;
					imapThread.Flush();
					SendCommand(closecms);
					SendCommand(close);
					isConnected = false;
				}
			}
		}

		/// <summary>
		/// サーバーからログアウトし、接続を切断します。
		/// サーバーからの応答を受け取らない為、安全ではありません。
		/// </summary>
		public void CloseAnsync()
		{
			lock (_lock)
			{
				if (isConnected)
				{
					ImapCloseSession closecms = new ImapCloseSession();
					// Differs from Close only in passing true to the logout session and in not
					// flushing imapThread first.
					ImapLogoutSession close = new ImapLogoutSession(logon, true);
					((ISessionEvents)close).ReceiveEvent += close_ReceiveEvent;
					SendCommand(closecms);
					SendCommand(close);
					// Cleared right after sending, so SendCommand drops any later command even
					// before the logout reply arrives.
					isConnected = false;
				}
			}
		}

		/// <summary>
		/// フォルダーとフォルダーの間に挟む文字です
		/// </summary>
		public char Separator
		{
			get { return separator; }
			private set { separator = value; }
		}

		/// <summary>
		/// 名前を変更したメールボックスの配下のメールボックスの名前を変更します
		/// </summary>
		internal void RenameChildMailboxes(Mailbox Mail, string Path)
		{
			if (mailboxList == null)
			{
				return;
			}

			// The separator is appended so that a sibling such as Work2 does not match Work. With
			// Mail "A", separator '/' and Path "B", the entry "A/x" becomes "B" + "/x" = "B/x".
			string name = Mail.EncodeName + Separator.ToString();

			foreach (Mailbox e in mailboxList)
			{
				if (e.EncodeName.StartsWith(name))
				{
					e.EncodeName = Path + e.EncodeName.Substring(Mail.EncodeName.Length);
				}
			}
		}

		/// <summary>
		/// 存在するメールボックスを探し、格納します
		/// </summary>
		internal void LoadMailboxes()
		{
			lock (_lock)
			{
				// Loads only once per connection; Refresh or CreateMailbox must clear mailboxList
				// to force a new list.
				if (isConnected && mailboxList == null)
				{
					ImapListSession list = new ImapListSession(false);
					SendCommand(list);
					Mailbox[] mail = Array.ConvertAll(list.Names, new Converter<string, Mailbox>(Maker));
					// Names that Mailbox.Parse could not turn into a mailbox come back null and
					// are dropped here.
					mailboxList = Array.FindAll(mail, m => m != null);
					Array.ForEach(mailboxList, new Action<Mailbox>(InitializeMailbox));
					// A parent's name is a prefix of its children's names, so this length order
					// puts parents ahead of their children.
					Array.Sort(mailboxList, delegate(Mailbox e, Mailbox g) { return e.FullName.Length.CompareTo(g.FullName.Length); });
				}
			}
		}

		/// <summary>
		/// メールボックスが購読されているかを返します
		/// </summary>
		/// <returns></returns>
		internal bool IsSubscribed(Mailbox mailbox)
		{
			lock (_lock)
			{
				if (isConnected)
				{
					ImapSubscribedListSession flag = new ImapSubscribedListSession();
					SendCommand(flag);
					// Subscribed names are parsed without the cache and matched on the encoded
					// name, so a new list is fetched on every call.
					return Array.Exists(Array.ConvertAll<string, Mailbox>(flag.SubscribedNames, e => Mailbox.Parse(e, null)), a => a != null && a.EncodeName == mailbox.EncodeName);
				}
			}

			// When not connected, the mailbox is reported as subscribed.
			return true;
		}

		/// <summary>
		/// このメールボックスの 直下の Mailboxを取得して返します
		/// </summary>
		/// <returns></returns>
		internal Mailbox[] GetSubMailboxes(Mailbox ownerMail)
		{
			if (mailboxList == null)
			{
				LoadMailboxes();

				// Still null means LoadMailboxes could not run, because the client is not
				// connected.
				if (mailboxList == null)
				{
					return new Mailbox[0];
				}
			}

			//前置文字列
			string prefix;

			if (ownerMail == null)
			{
				// An empty prefix selects every name that contains no separator, which gives the
				// top-level mailboxes.
				prefix = "";
			}
			else
			{
				prefix = ownerMail.EncodeName + Separator.ToString();
			}

			List<Mailbox> matchlist = new List<Mailbox>();

			foreach (Mailbox e in mailboxList)
			{
				// With prefix "A/", "A/b" is a direct child because "b" has no separator, while
				// "A/b/c" is skipped because "b/c" has one.
				if (e.EncodeName.StartsWith(prefix) && e.EncodeName != prefix)
				{
					if (!e.EncodeName.Substring(prefix.Length).Contains(Separator.ToString()))
					{
						matchlist.Add(e);
					}
				}
			}

			return matchlist.ToArray();
		}

		/// <summary>
		/// 最上位の Mailbox を取得して返します
		/// </summary>
		public Mailbox[] GetMailBox()
		{
			return GetSubMailboxes(null);
		}

		/// <summary>
		/// 指定名で Mailboxを探し出します
		/// </summary>
		public Mailbox FindMailbox(params string[] names)
		{
			if (mailboxList == null)
			{
				GetMailBox();
			}

			if (mailboxList == null)
			{
				return null;
			}

			// The names are given decoded and compared with FullName. With '/' as the separator,
			// ("A", "b") looks for "A/b".
			string encodeName = string.Join(Separator.ToString(), names);

			return Array.Find<Mailbox>(mailboxList, a => a.FullName == encodeName);
		}

		/// <summary>
		/// 新規フォルダーを作成します
		/// </summary>
		/// <param name="names"></param>
		/// <returns></returns>
		public bool CreateMailbox(params string[] names)
		{
			lock (_lock)
			{
				if (!isConnected)
				{
					return false;
				}

				// The parts are joined with the separator and then encoded as a whole, so
				// non-ASCII names are sent in IMAP modified UTF-7.
				ImapMailboxSession create = new ImapMailboxSession(Mailbox.EncodeUtf7(string.Join(Separator.ToString(), names)));
				SendCommand(create);

				if (create.NO || create.Error)
				{
					return false;
				}

				// Cleared so the next query lists the mailboxes again and includes the new one.
				mailboxList = null;
				return true;
			}
		}

		/// <summary>
		/// ImapClientオブジェクトを更新します
		/// </summary>
		public void Refresh()
		{
			// Only drops the cached list; nothing is sent, and DefaultMailbox keeps its current
			// value.
			mailboxList = null;
		}

		/// <summary>
		/// 送受信を排他制御しつつ送信します
		/// </summary>
		internal void SendCommand(ImapSessionBase cmd, MailConnection<ImapSessionBase>.CommandCallback processcb)
		{
			lock (_lock)
			{
				// When not connected, the command is not sent and nothing is raised.
				if (isConnected)
				{
					imapThread.Send(cmd, processcb);
				}
			}
		}

		/// <summary>
		/// 送受信を排他制御しつつ送信します
		/// </summary>
		internal void SendCommand(ImapSessionBase cmd)
		{
			SendCommand(cmd, null);
		}

		public IMailData[] GetMailList()
		{
			// Reading the property may trigger the INBOX lookup; MailDatas then refreshes the
			// mailbox and fetches mail data if needed.
			if (DefaultMailbox == null)
			{
				return null;
			}

			IMailData[] list = defaultMailbox.MailDatas;

			return list;
		}

		//********** private メソッド *****************

		/// <summary>
		/// メッセージを送信した
		/// </summary>
		private void MessageSendEvent(object caller, MessageArgs e)
		{
			OnMessageSend(e);
		}

		/// <summary>
		/// サーバーからデータを受信した
		/// </summary>
		private void MessageReciveEvent(object caller, MessageArgs e)
		{
			OnMessageReceive(e);
		}

		/// <summary>
		/// ハートビータイムが来た通知
		/// </summary>
		private void HereText(object sender, EventArgs e)
		{
			//ハートビート処理
			if (isKeepalive && isConnected)
			{
				// Sent through SendCommand, so it waits on _lock for any command in progress.
				ImapNoopSession command = new ImapNoopSession();
				SendCommand(command);
			}
		}

		/// <summary>
		/// コマンドにタグ生成オブジェクトを設定します
		/// </summary>
		private void ResponseReceive(object sender, MailConnection<ImapSessionBase>.CommandArgs e)
		{
			e.Command.tagGenerator = tagGenerator;
		}

		/// <summary>
		/// Unsubscribes itself first so it runs once. It then disconnects and clears imapThread,
		/// which lets ClientConnect build a new connection.
		/// </summary>
		private void close_ReceiveEvent(object sender, EventArgs e)
		{
			((ISessionEvents)sender).ReceiveEvent -= close_ReceiveEvent;
			imapThread.Disconnect();
			imapThread.Disconnected -= HereText;
			imapThread = null;
		}

		/// <summary>
		/// Shared teardown for the failure paths in ClientConnect; clearing imapThread and
		/// isConnected lets a later Connect try again.
		/// </summary>
		private void AbortConnect()
		{
			imapThread.Disconnect();
			imapThread.Disconnected -= HereText;
			imapThread = null;
			isConnected = false;
		}

		private bool imapThread_ServerCertificateValidationEvent(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			// A certificate with no policy errors is accepted without raising the event; otherwise
			// any subscriber that sets Cancel rejects it.
			if (sslPolicyErrors == SslPolicyErrors.None)
			{
				return true;
			}

			CertificateValidationArgs arg = new CertificateValidationArgs(certificate, chain, sslPolicyErrors);
			OnCertificateValidation(arg);
			return !arg.Cancel;
		}

		/// <summary>
		/// 指定名のメールボックスを作って返します
		/// </summary>
		/// <param name="Text"></param>
		private Mailbox Maker(string Text)
		{
			// May return null; LoadMailboxes filters those out.
			return Mailbox.Parse(Text, mailboxCache);
		}
	}
}
