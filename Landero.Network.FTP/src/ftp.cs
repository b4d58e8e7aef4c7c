/*
 * Wraps a TKFP.Net.FtpClient as a scriptable FTP client. Server, port, credentials and file system
 * are held in fields until the first call that needs the client; EnsureClient then builds it once,
 * with passive mode, LIST listings, 60-second caches and a list parser chosen by the file system
 * setting. Because EnsureClient returns early once the client exists, later changes to server,
 * port, credentials or file system do not reach it. ダウンロード connects by itself, but every other
 * remote operation goes through CheckClient and throws unless a connection is open. Settings
 * stored on the client create it when set, and report fixed defaults while it is still null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TKFP.Net;
using TKFP.IO;

namespace Landero.Network.FTP
{
	/// <summary>
	/// FTPクライアント。
	/// </summary>
	[種類(DocUrl="/network/ftpclient.htm")]
	public class FTPクライアント : ILanderoClass
	{
		/// <summary>
		/// Stays null until EnsureClient runs and is never set back to null, not even by 切断, so
		/// settings applied to it survive a disconnect and reconnect.
		/// </summary>
		TKFP.Net.FtpClient ftpClient;
		string server;
		string username, password;
		/// <summary>
		/// Defaults to Unix, the first enum member, so the Unix list parser is used unless this is
		/// changed before the client is built.
		/// </summary>
		サーバファイルシステム fileSystem;
		int port = 21;
		/// <summary>
		/// Read on each transfer rather than stored on the client, so a change applies to the next
		/// download or upload without rebuilding anything.
		/// </summary>
		bool useBinary = true;

		/// <summary>
		/// 接続されたイベント。
		/// </summary>
		public event EventHandler 接続された;
		/// <summary>
		/// 切断されたイベント。
		/// </summary>
		public event EventHandler 切断された;
		
		public FTPクライアント()
		{
		}

		/// <summary>
		/// Only sets credentials; サーバ名 must still be assigned before connecting, or EnsureClient
		/// throws.
		/// </summary>
		public FTPクライアント(string username, string password) : this()
		{
			this.username = username;
			this.password = password;
		}

		//メソッド・プロパティ・イベント
		
		#region FTPの操作

		#region ファイルの取得関連

		/// <summary>
		/// ダウンロードします。
		/// </summary>
		[自分("で")]
		public void ダウンロード([を]string リモートパス, [へ]string ローカルパス)
		{
			// Connects on its own, unlike the other operations. 接続 returns false instead of
			// throwing, so a failed connection surfaces as the CheckClient error on the next line.
			接続();
			CheckClient();

			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			remoteInfo.TransferType = useBinary ? TransferTypes.Binary : TransferTypes.Ascii;
			// The true argument replaces an existing local file.
			remoteInfo.CopyTo(ローカルパス, true);
			// Copies the server's write time onto the local copy, so both sides show the same
			// timestamp.
			System.IO.File.SetLastWriteTime(ローカルパス, remoteInfo.LastWriteTime);
		}
		#endregion
		#region ファイルの転送関連

		/// <summary>
		/// アップロードします。
		/// </summary>
		[自分("で")]
		public void アップロード([を]string ローカルパス, [へ]string リモートパス)
		{
			CheckClient();

			//パスの最後にファイル名がなければ、ローカルのファイル名を付ける
			string localFileName = System.IO.Path.GetFileName(ローカルパス);
			string remoteFileName = System.IO.Path.GetFileName(リモートパス);
			// GetFileName returns an empty string when the path ends in a separator. For example,
			// ローカルパス "C:\data\a.txt" with リモートパス "/pub/" uploads to "/pub/a.txt".
			if (remoteFileName.Length == 0)
			{
				リモートパス += localFileName;
			}
			
			System.IO.FileInfo localInfo = new System.IO.FileInfo(ローカルパス);
			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			remoteInfo.TransferType = useBinary ? TransferTypes.Binary : TransferTypes.Ascii;
			remoteInfo.ReadFrom(localInfo.FullName);
			// Assigned after ReadFrom, so the remote entry receives the local file's write time
			// once the content has been sent.
			remoteInfo.LastWriteTime = localInfo.LastWriteTime;
		}
		
		/// <summary>
		/// 変更を行います。
		/// </summary>
		[自分("で")]
		public void 変更([を]string リモートパス, [へ]string 新しいファイル名)
		{
			CheckClient();
			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			// 新しいファイル名 is passed through unchanged.
			remoteInfo.ReName(新しいファイル名);
		}
		#endregion
		
		#region ファイルの削除関連

		/// <summary>
		/// 削除を行います。
		/// </summary>
		[自分("で")]
		public void 削除([を]string リモートパス)
		{
			CheckClient();

			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			remoteInfo.Delete();
		}

		/// <summary>
		/// ディレクトリを削除を行います。
		/// </summary>
		[自分("で")][補語("ディレクトリを")][手順("削除")]
		public void ディレクトリを削除([という]string リモートパス)
		{
			CheckClient();

			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			remoteInfo.Delete(true);
		}
		#endregion
		#region ファイルの作成関連

		/// <summary>
		/// ディレクトリを作成します。
		/// </summary>
		[自分("で")][補語("ディレクトリを")][手順("作成")]
		public void ディレクトリを作成([という]string リモートパス)
		{
			CheckClient();

			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			remoteInfo.Create();
		}
		#endregion
		#region ファイルのプロパティの取得/設定

		/// <summary>
		/// ファイルサイズを取得します。
		/// </summary>
		[自分("で")][補語("ファイルサイズを")][手順("取得")]
		public long ファイルサイズを取得([から]string リモートパス)
		{
			CheckClient();

			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			return remoteInfo.Length;
		}

		/// <summary>
		/// 更新日時を取得します。
		/// </summary>
		[自分("で")][補語("更新日時を")][手順("取得")]
		public DateTime 更新日時を取得([から]string リモートパス)
		{
			CheckClient();

			TKFP.IO.FileInfo remoteInfo = new TKFP.IO.FileInfo(ftpClient, リモートパス);
			return remoteInfo.LastWriteTime;
		}
		#endregion
		#region ファイル一覧の取得

		/// <summary>
		/// ファイル詳細一覧を取得します。
		/// </summary>
		[自分("で")][補語("ファイル詳細一覧を")][手順("取得")]
		public object[][] ファイル詳細一覧を取得([から]string リモートパス)
		{
			CheckClient();

			List<object[]> files = new List<object[]>();
			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			// Lists files only; subdirectories do not appear. Each row has five entries: name,
			// length, creation time, last write time and permission code.
			foreach (TKFP.IO.FileInfo fileInfo in remoteInfo.GetFiles())
			{
				object[] file = new object[5];
				file[0] = fileInfo.Name;
				file[1] = fileInfo.Length;
				file[2] = fileInfo.CreationTime;//作成した日付
				file[3] = fileInfo.LastWriteTime;//書き込まれた日付
				//パーミッション情報。
				file[4] = fileInfo.Permission.PermissionCode;
				files.Add(file);
			}
			return files.ToArray();
		}

		/// <summary>
		/// ファイル一覧を取得します。
		/// </summary>
		[自分("で")][補語("ファイル一覧を")][手順("取得")]
		public string[] ファイル一覧を取得([から]string リモートパス)
		{
			CheckClient();

			// Same enumeration as the detailed listing, but keeps only the names.
			List<string> files = new List<string>();
			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			foreach (TKFP.IO.FileInfo fileInfo in remoteInfo.GetFiles())
			{
				files.Add(fileInfo.Name);
			}
			return files.ToArray();
		}

		/// <summary>
		/// ディレクトリ一覧を取得します。
		/// </summary>
		[自分("で")][補語("ディレクトリ一覧を")][手順("取得")]
		public string[] ディレクトリ一覧を取得([から]string リモートパス)
		{
			CheckClient();

			List<string> dirs = new List<string>();
			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			foreach (TKFP.IO.DirectoryInfo dirInfo in remoteInfo.GetDirectories())
			{
				dirs.Add(dirInfo.Name);
			}
			return dirs.ToArray();
		}
		#endregion
		#region ファイルのチェック

		/// <summary>
		/// 存在を確認します。
		/// </summary>
		[自分("で")][動詞("存在")]
		public bool 存在([へ]string リモートパス, [が]string パターン)
		{
			CheckClient();

			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			bool exist = false;
			// Stops at the first match, so only existence is checked. A pattern matching nothing
			// returns false. Pattern syntax is handled by the library.
			foreach (TKFP.IO.FileInfo fileInfo in remoteInfo.GetFiles(パターン))
			{
				exist = true;
				break;
			}
			return exist;
		}

		/// <summary>
		/// ディレクトリが存在を確認します。
		/// </summary>
		[自分("で")][補語("ディレクトリが")][動詞("存在")]
		public bool ディレクトリが存在([へ]string リモートパス, [という]string パターン)
		{
			CheckClient();

			TKFP.IO.DirectoryInfo remoteInfo = new TKFP.IO.DirectoryInfo(ftpClient, リモートパス);
			bool exist = false;
			// Same first-match check as 存在, applied to subdirectories instead of files.
			foreach (TKFP.IO.DirectoryInfo dirInfo in remoteInfo.GetDirectories(パターン))
			{
				exist = true;
				break;
			}
			return exist;
		}
		#endregion
		
		#region 接続/切断

		/// <summary>
		/// 接続を行います。
		/// </summary>
		[自分("を")]
		public bool 接続()
		{
			// Builds the client on the first call. That step throws if サーバ名 is empty.
			EnsureClient();

			if (ftpClient.Connect())
			{
				return true;
			}
			else
			{
				// On failure the client is closed but kept, so a later 接続 reuses the same object
				// and its settings.
				ftpClient.Close();
				return false;
			}
		}

		void EnsureClient()
		{
			if (ftpClient != null)
			{
				return;
			}

			BasicFtpLogon login = new BasicFtpLogon(username, password);
			if (String.IsNullOrEmpty(server))
			{
				throw new ArgumentNullException("サーバ名を指定してください。");
			}
			
			//FtpClient生成時点でsystem.globalization.EncodingTable.InternalGetCodePageFromNameがNotSupportedExceptionを投げる。
			//mono-locale-extrasが必要です。
			try
			{
				// Port and server are captured here and cannot change for this client afterwards.
				// The NotSupportedException is rethrown as a LanderoException, with the original
				// kept as the inner exception.
				ftpClient = new FtpClient(login, server, port);
			}
			catch (NotSupportedException ex)
			{
				throw new LanderoException("mono-locale-extrasが必要です。", ex);
			}
			// These four values match what the property getters report while ftpClient is null, so
			// reading a property gives the same value before and after creation.
			ftpClient.ConnectionMode = ConnectionModes.Passive;
			ftpClient.ListType = TKFP.Net.ListType.LIST;
			ftpClient.ListCacheValidityInterval = 60;
			ftpClient.FileSystemCacheValidityInterval = 60;

			// Forwards the library's events to 接続された and 切断された. The sender passed on is the
			// FtpClient, not this wrapper.
			ftpClient.ConnectionClosed += new EventHandler(FtpClient_ConnectionClosed);
			ftpClient.ConnectionOpened += new EventHandler(FtpClient_ConnectionOpened);
			
			// Windows, or any value other than Unix, selects the MS-DOS style list parser.
			if (fileSystem == サーバファイルシステム.Unix)
			{
				ftpClient.ListDataLoader = new UnixListDataLoader();
			}
			else
			{
				ftpClient.ListDataLoader = new MsdosListDataLoader();
			}
		}

		void FtpClient_ConnectionOpened(object sender, EventArgs e)
		{
			if (接続された != null)
			{
				接続された(sender, e);
			}
		}

		void FtpClient_ConnectionClosed(object sender, EventArgs e)
		{
			if (切断された != null)
			{
				切断された(sender, e);
			}
		}

		/// <summary>
		/// 切断を行います。
		/// </summary>
		[自分("を")]
		public void 切断()
		{
			// Does nothing if the client was never created; it does not create one just to close
			// it.
			if (ftpClient == null)
			{
				return;
			}

			ftpClient.Close();
		}

		void CheckClient()
		{
			// Guards every operation except ダウンロード and 接続. A client that exists but has dropped
			// its connection is rejected the same way as a missing one.
			if (ftpClient == null || ftpClient.Connected == false)
			{
				throw new LanderoException("接続してください");
			}
		}
		#endregion
		#endregion

		#region  プロパティ

		/// <summary>
		/// サーバ名を取得/設定します。
		/// </summary>
		public string サーバ名
		{
			get { return this.server; }
			set { this.server = value; }
		}

		/// <summary>
		/// ポート番号を取得/設定します。
		/// </summary>
		public int ポート番号
		{
			get { return this.port; }
			set { this.port = value; }
		}

		/// <summary>
		/// ユーザ名を取得/設定します。
		/// </summary>
		public string ユーザ名
		{
			get { return this.username; }
			set { this.username = value; }
		}

		/// <summary>
		/// パスワードを取得/設定します。
		/// </summary>
		public string パスワード
		{
			get { return this.password; }
			set { this.password = value; }
		}

		/// <summary>
		/// サーバファイルシステムを取得/設定します。
		/// </summary>
		public サーバファイルシステム ファイルシステム
		{
			get { return this.fileSystem; }
			set { this.fileSystem = value; }
		}

		/// <summary>
		/// 接続中かどうかを取得します。
		/// </summary>
		public bool 接続中
		{
			// Reports false without creating the client.
			get { return ftpClient == null ? false : ftpClient.Connected; }
		}

		/// <summary>
		/// 接続を維持するかどうかを取得/設定します。
		/// </summary>
		public bool 接続維持
		{
			get { return ftpClient == null ? false : ftpClient.KeepAlive; }
			set
			{
				// Setting this creates the client, so サーバ名 must already be set or the setter
				// throws.
				EnsureClient();
				ftpClient.KeepAlive = value;
			}
		}

		/// <summary>
		/// 接続を維持する間隔(秒)を取得/設定します。
		/// </summary>
		public int 接続維持間隔
		{
			// Before the client exists, reports 30 without creating it.
			get { return ftpClient == null ? 30 : ftpClient.KeepAliveInterval; }
			set
			{
				EnsureClient();
				ftpClient.KeepAliveInterval = value;
			}
		}

		/// <summary>
		/// リストの有効時間(秒)を取得/設定します。
		/// </summary>
		public int リスト有効時間
		{
			get { return ftpClient == null ? 60 : ftpClient.ListCacheValidityInterval; }
			set
			{
				EnsureClient();
				ftpClient.ListCacheValidityInterval = value;
			}
		}

		/// <summary>
		/// ファイルの有効時間(秒)を取得/設定します。
		/// </summary>
		public int ファイル有効時間
		{
			get { return ftpClient == null ? 60 : ftpClient.FileSystemCacheValidityInterval; }
			set
			{
				EnsureClient();
				ftpClient.FileSystemCacheValidityInterval = value;
			}
		}

		/// <summary>
		/// ファイルの転送を暗号化するかどうかを取得/設定します。
		/// </summary>
		public bool ファイル転送暗号化
		{
			get { return ftpClient == null ? false : ftpClient.IsFileTransferEncrypted; }
			set
			{
				EnsureClient();
				ftpClient.IsFileTransferEncrypted = value;
			}
		}

		/// <summary>
		/// リストの転送を暗号化するかどうかを取得/設定します。
		/// </summary>
		public bool リスト転送暗号化
		{
			get { return ftpClient == null ? false : ftpClient.IsListTransferEncrypted; }
			set
			{
				EnsureClient();
				ftpClient.IsListTransferEncrypted = value;
			}
		}

		/// <summary>
		/// ファイル名解析の文字コードを取得/設定します。
		/// </summary>
		public Encoding 文字コード
		{
			// Returns null before creation. Otherwise it rebuilds an Encoding from the charset
			// name the setter stored.
			get { return ftpClient == null ? null : Encoding.GetEncoding(ftpClient.FileNameCharset); }
			set
			{
				EnsureClient();
				// Only the encoding's BodyName is stored, so the getter returns the encoding
				// looked up by that name.
				ftpClient.FileNameCharset = value.BodyName;
			}
		}
		/// <summary>
		/// バイナリモードを取得/設定します。
		/// </summary>
		public bool バイナリモード
		{
			get { return useBinary; }
			set
			{
				useBinary = value;
			}
		}

		/// <summary>
		/// パッシブモードかどうかを取得/設定します。
		/// </summary>
		public bool パッシブモード
		{
			// true selects passive mode and false selects active mode. Before creation it reports
			// true, matching what EnsureClient sets.
			get { return ftpClient == null ? true : (ftpClient.ConnectionMode == ConnectionModes.Passive); }
			set
			{
				EnsureClient();
				ftpClient.ConnectionMode = value ? ConnectionModes.Passive : ConnectionModes.Active;
			}
		}

		/// <summary>
		/// 認証方法を取得/設定します。
		/// </summary>
		public AuthenticationProtocols 認証方法
		{
			// Reports None before creation.
			get { return ftpClient == null ? AuthenticationProtocols.None : ftpClient.AuthenticationProtocol; }
			set
			{
				EnsureClient();
				ftpClient.AuthenticationProtocol = value;
			}
		}

		/// <summary>
		/// ログファイル名を取得/設定します。
		/// </summary>
		public string ログファイル
		{
			// Returns null before creation; setting it creates the client like the other
			// client-backed properties.
			get { return ftpClient == null ? null : ftpClient.DebugLogFileName; }
			set
			{
				EnsureClient();
				ftpClient.DebugLogFileName = value;
			}
		}
		#endregion
	}

	/// <summary>
	/// サーバファイルシステム
	/// </summary>
	public enum サーバファイルシステム
	{
		/// <summary>
		/// Unix selects UnixListDataLoader in EnsureClient.
		/// </summary>
		Unix,
		Windows
	}

	/// <summary>
	/// リストコマンド
	/// </summary>
	[列挙体(typeof(ListType))]
	public enum リストコマンドタイプ
	{
		/// <summary>
		/// The 列挙体 attribute names ListType. EnsureClient itself always sets ListType.LIST,
		/// whatever this enum holds.
		/// </summary>
		LIST,
		NLST,
		拡張NLST
	}

	/// <summary>
	/// 認証モード
	/// </summary>
	[列挙体(typeof(AuthenticationProtocols))]
	public enum AuthenticationMode
	{
		/// <summary>
		/// The 列挙体 attribute names AuthenticationProtocols. The 認証方法 property takes
		/// AuthenticationProtocols values directly rather than this enum.
		/// </summary>
		なし,
		暗黙,
		明示的なSSL,
		明示的なTLS
	}
}
