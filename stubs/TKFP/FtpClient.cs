// Stand-in for TKFP.Net.FtpClient (FTP library not in the repo and served by no registry).
// Written from the caller, 013 FTPクライアント: a plain FTP client over sockets (RFC 959, TLS as in
// RFC 4217) that keeps one control connection open, as the caller's Connected / events / keep-alive
// / MDTM-setting members need; FtpWebRequest opens a connection per request and can't set times.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;

namespace TKFP.Net
{
	public class FtpClient
	{
		readonly BasicFtpLogon logon;
		readonly string server;
		readonly int port;
		readonly object sync = new object();
		Encoding encoding;
		string fileNameCharset;
		TcpClient control;
		Stream controlStream;
		Timer keepAliveTimer;
		DateTime lastActivity;
		readonly Dictionary<string, KeyValuePair<DateTime, List<RemoteEntry>>> listCache =
			new Dictionary<string, KeyValuePair<DateTime, List<RemoteEntry>>>();
		readonly Dictionary<string, KeyValuePair<DateTime, object>> fileCache =
			new Dictionary<string, KeyValuePair<DateTime, object>>();

		/// <summary>
		/// File names go over the wire in Shift_JIS until FileNameCharset says otherwise; the
		/// code page is looked up here (Mono needs its CJK encodings for it).
		/// </summary>
		public FtpClient(BasicFtpLogon logon, string server, int port)
		{
			this.logon = logon;
			this.server = server;
			this.port = port;
			FileNameCharset = "shift_jis";
			ConnectionMode = ConnectionModes.Passive;
			ListType = ListType.LIST;
			ListDataLoader = new UnixListDataLoader();
			KeepAliveInterval = 30;
			ListCacheValidityInterval = 60;
			FileSystemCacheValidityInterval = 60;
		}

		public event EventHandler ConnectionOpened;

		public event EventHandler ConnectionClosed;

		public ConnectionModes ConnectionMode { get; set; }

		public ListType ListType { get; set; }

		public ListDataLoader ListDataLoader { get; set; }

		/// <summary>Seconds a directory listing is reused; 0 lists anew every time.</summary>
		public int ListCacheValidityInterval { get; set; }

		/// <summary>Seconds a file's size and time are reused; 0 asks anew every time.</summary>
		public int FileSystemCacheValidityInterval { get; set; }

		/// <summary>Whether a NOOP is sent after KeepAliveInterval idle seconds.</summary>
		public bool KeepAlive { get; set; }

		public int KeepAliveInterval { get; set; }

		public AuthenticationProtocols AuthenticationProtocol { get; set; }

		/// <summary>Whether file data goes through TLS (PROT P) when the control connection uses TLS.</summary>
		public bool IsFileTransferEncrypted { get; set; }

		/// <summary>Whether listings go through TLS (PROT P) when the control connection uses TLS.</summary>
		public bool IsListTransferEncrypted { get; set; }

		/// <summary>File the commands and replies are written to; null or empty writes none.</summary>
		public string DebugLogFileName { get; set; }

		/// <summary>Name of the encoding of file names and commands.</summary>
		public string FileNameCharset
		{
			get { return fileNameCharset; }
			set
			{
				encoding = Encoding.GetEncoding(value);
				fileNameCharset = value;
			}
		}

		public bool Connected { get; private set; }

		/// <summary>
		/// Opens the control connection and logs on; true when logged on (also when already
		/// connected), false when the server refuses (the connection too, e.g. a closed port).
		/// </summary>
		public bool Connect()
		{
			lock (sync)
			{
				if (Connected)
				{
					return true;
				}
				try
				{
					control = new TcpClient(server, port);
					controlStream = control.GetStream();
					if (AuthenticationProtocol == AuthenticationProtocols.Implicit)
					{
						controlStream = StartTls(controlStream);
					}
					if (ReadReply().Code / 100 != 2)
					{
						DropConnection();
						return false;
					}
					if (AuthenticationProtocol == AuthenticationProtocols.ExplicitSsl
						|| AuthenticationProtocol == AuthenticationProtocols.ExplicitTls)
					{
						string kind = AuthenticationProtocol == AuthenticationProtocols.ExplicitSsl ? "SSL" : "TLS";
						if (Send("AUTH " + kind).Code / 100 != 2)
						{
							DropConnection();
							return false;
						}
						controlStream = StartTls(controlStream);
					}
					string user = string.IsNullOrEmpty(logon.UserName) ? "anonymous" : logon.UserName;
					FtpReply reply = Send("USER " + user);
					if (reply.Code / 100 == 3)
					{
						reply = Send("PASS " + (logon.Password ?? string.Empty));
					}
					if (reply.Code / 100 != 2)
					{
						DropConnection();
						return false;
					}
					if (AuthenticationProtocol != AuthenticationProtocols.None)
					{
						Send("PBSZ 0");
					}
				}
				catch (SocketException)
				{
					DropConnection();
					return false;
				}
				catch
				{
					DropConnection();
					throw;
				}
				Connected = true;
				lastActivity = DateTime.Now;
				keepAliveTimer = new Timer(OnKeepAliveTimer, null, 1000, 1000);
			}
			if (ConnectionOpened != null)
			{
				ConnectionOpened(this, EventArgs.Empty);
			}
			return true;
		}

		/// <summary>Says QUIT and closes the connection; the settings stay for a later Connect.</summary>
		public void Close()
		{
			lock (sync)
			{
				if (!Connected)
				{
					DropConnection();
					return;
				}
				try
				{
					Send("QUIT");
				}
				catch (IOException)
				{
				}
				catch (SocketException)
				{
				}
			}
			Disconnected();
		}

		void OnKeepAliveTimer(object state)
		{
			if (!KeepAlive || !Monitor.TryEnter(sync))
			{
				return;
			}
			try
			{
				if (!Connected || (DateTime.Now - lastActivity).TotalSeconds < KeepAliveInterval)
				{
					return;
				}
				Send("NOOP");
			}
			catch (Exception)
			{
				// Send has already closed the connection and raised ConnectionClosed.
			}
			finally
			{
				Monitor.Exit(sync);
			}
		}

		void Disconnected()
		{
			bool was;
			lock (sync)
			{
				was = Connected;
				Connected = false;
				DropConnection();
				listCache.Clear();
				fileCache.Clear();
			}
			if (was && ConnectionClosed != null)
			{
				ConnectionClosed(this, EventArgs.Empty);
			}
		}

		void DropConnection()
		{
			if (keepAliveTimer != null)
			{
				keepAliveTimer.Dispose();
				keepAliveTimer = null;
			}
			if (controlStream != null)
			{
				controlStream.Dispose();
				controlStream = null;
			}
			if (control != null)
			{
				control.Close();
				control = null;
			}
		}

		#region control connection

		internal struct FtpReply
		{
			internal int Code;
			internal string Text;
		}

		/// <summary>Sends a command and reads its reply; a broken connection closes the client.</summary>
		internal FtpReply Send(string command)
		{
			lock (sync)
			{
				if (controlStream == null)
				{
					throw new InvalidOperationException("Not connected.");
				}
				try
				{
					Log("> " + (command.StartsWith("PASS ", StringComparison.Ordinal) ? "PASS ****" : command));
					byte[] bytes = encoding.GetBytes(command + "\r\n");
					controlStream.Write(bytes, 0, bytes.Length);
					controlStream.Flush();
					lastActivity = DateTime.Now;
					return ReadReply();
				}
				catch (Exception e)
				{
					if (e is IOException || e is SocketException || e is ObjectDisposedException)
					{
						Disconnected();
					}
					throw;
				}
			}
		}

		/// <summary>Sends a command whose reply must be 2xx (or 3xx); otherwise throws with the server's text.</summary>
		internal FtpReply Expect(string command)
		{
			FtpReply reply = Send(command);
			if (reply.Code / 100 != 2 && reply.Code / 100 != 3)
			{
				throw new WebException(reply.Text);
			}
			return reply;
		}

		FtpReply ReadReply()
		{
			string line = ReadLine();
			var text = new StringBuilder(line);
			int code;
			if (line.Length < 3 || !int.TryParse(line.Substring(0, 3), out code))
			{
				throw new IOException("Bad FTP reply: " + line);
			}
			if (line.Length > 3 && line[3] == '-')
			{
				string end = line.Substring(0, 3) + " ";
				do
				{
					line = ReadLine();
					text.Append('\n').Append(line);
				}
				while (!line.StartsWith(end, StringComparison.Ordinal));
			}
			Log("< " + text);
			return new FtpReply { Code = code, Text = text.ToString() };
		}

		string ReadLine()
		{
			var bytes = new List<byte>();
			while (true)
			{
				int b = controlStream.ReadByte();
				if (b < 0)
				{
					throw new IOException("The FTP server closed the connection.");
				}
				if (b == '\n')
				{
					break;
				}
				bytes.Add((byte)b);
			}
			return encoding.GetString(bytes.ToArray()).TrimEnd('\r');
		}

		Stream StartTls(Stream inner)
		{
			var ssl = new SslStream(inner, false, ValidateCertificate);
			ssl.AuthenticateAsClient(server, null, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
			return ssl;
		}

		/// <summary>The process's own certificate check (ServicePointManager) decides when set; else only a valid certificate passes.</summary>
		bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
		{
			RemoteCertificateValidationCallback check = ServicePointManager.ServerCertificateValidationCallback;
			if (check != null)
			{
				return check(sender, certificate, chain, errors);
			}
			return errors == SslPolicyErrors.None;
		}

		void Log(string line)
		{
			if (string.IsNullOrEmpty(DebugLogFileName))
			{
				return;
			}
			File.AppendAllText(DebugLogFileName,
				DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss ", CultureInfo.InvariantCulture) + line + Environment.NewLine);
		}

		#endregion

		#region data connection

		/// <summary>
		/// Runs a command that sends or receives data (RETR, STOR, LIST ...) and hands the data
		/// connection to work.
		/// </summary>
		internal void Transfer(string command, TransferTypes type, bool encrypted, Action<Stream> work)
		{
			lock (sync)
			{
				Expect(type == TransferTypes.Ascii ? "TYPE A" : "TYPE I");
				if (AuthenticationProtocol != AuthenticationProtocols.None)
				{
					Expect(encrypted ? "PROT P" : "PROT C");
				}
				else
				{
					encrypted = false;
				}
				TcpClient data = null;
				TcpListener listener = null;
				try
				{
					if (ConnectionMode == ConnectionModes.Passive)
					{
						FtpReply pasv = Expect("PASV");
						int open = pasv.Text.IndexOf('('), close = pasv.Text.IndexOf(')');
						string[] parts = pasv.Text.Substring(open + 1, close - open - 1).Split(',');
						int dataPort = int.Parse(parts[4]) * 256 + int.Parse(parts[5]);
						// The data connection goes to the host the control connection reaches;
						// the address in the reply may be one the server only knows inside.
						data = new TcpClient();
						data.Connect(((IPEndPoint)control.Client.RemoteEndPoint).Address, dataPort);
					}
					else
					{
						IPAddress local = ((IPEndPoint)control.Client.LocalEndPoint).Address;
						listener = new TcpListener(local, 0);
						listener.Start();
						int p = ((IPEndPoint)listener.LocalEndpoint).Port;
						Expect("PORT " + local.ToString().Replace('.', ',') + "," + (p / 256) + "," + (p % 256));
					}
					FtpReply start = Send(command);
					if (start.Code / 100 != 1 && start.Code / 100 != 2)
					{
						throw new WebException(start.Text);
					}
					if (listener != null)
					{
						data = listener.AcceptTcpClient();
					}
					using (Stream raw = data.GetStream())
					{
						Stream stream = encrypted ? StartTls(raw) : raw;
						work(stream);
						stream.Flush();
						if (encrypted)
						{
							// The server reads a TLS close as the end of an upload.
							((SslStream)stream).ShutdownAsync().Wait();
						}
						stream.Dispose();
					}
					data.Close();
					data = null;
					if (start.Code / 100 == 1)
					{
						FtpReply done = ReadReply();
						if (done.Code / 100 != 2)
						{
							throw new WebException(done.Text);
						}
					}
					lastActivity = DateTime.Now;
				}
				finally
				{
					if (data != null)
					{
						data.Close();
					}
					if (listener != null)
					{
						listener.Stop();
					}
				}
			}
		}

		#endregion

		#region listings and file facts

		/// <summary>Entries of a directory ("." and ".." left out), from the cache while it is valid.</summary>
		internal List<RemoteEntry> List(string directory)
		{
			lock (sync)
			{
				KeyValuePair<DateTime, List<RemoteEntry>> cached;
				if (listCache.TryGetValue(directory, out cached)
					&& (DateTime.Now - cached.Key).TotalSeconds < ListCacheValidityInterval)
				{
					return cached.Value;
				}
				var lines = new List<string>();
				string command = directory.Length == 0 ? "LIST" : "LIST " + directory;
				Transfer(command, TransferTypes.Ascii, IsListTransferEncrypted, stream =>
				{
					using (var reader = new StreamReader(stream, encoding, false, 1024, true))
					{
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							lines.Add(line);
						}
					}
				});
				var entries = new List<RemoteEntry>();
				foreach (string line in lines)
				{
					RemoteEntry entry = ListDataLoader.Parse(line);
					if (entry != null && entry.Name != "." && entry.Name != "..")
					{
						entries.Add(entry);
					}
				}
				listCache[directory] = new KeyValuePair<DateTime, List<RemoteEntry>>(DateTime.Now, entries);
				return entries;
			}
		}

		/// <summary>A fact about a path (size, time) from the cache while it is valid, else from ask.</summary>
		internal T FileFact<T>(string key, Func<T> ask)
		{
			lock (sync)
			{
				KeyValuePair<DateTime, object> cached;
				if (fileCache.TryGetValue(key, out cached)
					&& (DateTime.Now - cached.Key).TotalSeconds < FileSystemCacheValidityInterval)
				{
					return (T)cached.Value;
				}
				T value = ask();
				fileCache[key] = new KeyValuePair<DateTime, object>(DateTime.Now, value);
				return value;
			}
		}

		/// <summary>Forgets what was read after a path changed: one path has many spellings ("a", "./a", a full path...).</summary>
		internal void Changed(string path)
		{
			lock (sync)
			{
				listCache.Clear();
				fileCache.Clear();
			}
		}

		internal static string ParentOf(string path)
		{
			string trimmed = path.TrimEnd('/');
			int slash = trimmed.LastIndexOf('/');
			if (slash < 0)
			{
				return string.Empty;
			}
			return slash == 0 ? "/" : trimmed.Substring(0, slash);
		}

		internal static string NameOf(string path)
		{
			string trimmed = path.TrimEnd('/');
			return trimmed.Substring(trimmed.LastIndexOf('/') + 1);
		}

		#endregion
	}
}
