/*
 * Wraps an SSH.NET SftpClient so that scripts can connect to an SFTP server and download, upload,
 * rename and delete files, create and delete directories, and read file sizes, times and listings.
 * The client comes from one of the two connection constructors, or is built by 接続 from the host,
 * port, user and password properties. Every operation runs on that one shared client, so 接続 must
 * be called before any transfer. Most methods turn the library's path-not-found error into a
 * LanderoException with a fixed message.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO;

using Renci.SshNet;
using Renci.SshNet.Common;

namespace Landero.Network.SSH
{
	[種類(DocUrl = "html/network/ftpsimpleclient.htm")]
	[要求動作(RequireActions.Action)]
	public class SFTPクライアント : ILanderoClass
	{
		/// <summary>
		/// Stays null after the parameterless constructor until 接続 creates it. Members that read it
		/// directly, such as 切断 or 接続中, need it to exist first.
		/// </summary>
		SftpClient client = null;

		/// <summary>
		/// These fields are read only when 接続 builds the client. The key-file constructor leaves
		/// them unset, so サーバ名 and ユーザ名 read null after it.
		/// </summary>
		string host = null;
		string username = null;
		string password;
		int port = 22;

		public SFTPクライアント()
		{
		}
		public SFTPクライアント(string ホスト名, int ポート, string ユーザ名, string パスワード)
			: this()
		{
			host = ホスト名;
			port = ポート;
			username = ユーザ名;
			password = パスワード;
			client = new SftpClient(ホスト名, ポート, ユーザ名, パスワード);
		}
		/// <summary>
		/// The password is used as the passphrase of the key file. No port is given, so the
		/// library's default applies.
		/// </summary>
		public SFTPクライアント(string ホスト名, string ユーザ名, string パスワード, string キーファイル)
			: this()
		{
			var keyFile = new PrivateKeyFile(キーファイル, パスワード);
			client = new SftpClient(ホスト名, ユーザ名, keyFile);
		}
		#region シンプルメソッド
		[自分("で")]
		public void ダウンロード([を]string リモートパス, [へ]string ローカルパス)
		{
			// FileMode.Create makes the local file or overwrites an existing one. The stream is
			// closed even if the download throws.
			using (var file = new FileStream(ローカルパス, FileMode.Create, FileAccess.Write))
				client.DownloadFile(リモートパス, file);
		}
		[自分("で")]
		public void アップロード([を]string ローカルパス, [へ]string リモートパス)
		{
			// A remote path ending in a separator has an empty file name, so the local name is
			// appended. For example, C:\data\a.txt sent to /upload/ becomes /upload/a.txt.
			var fn = Path.GetFileName(ローカルパス);
			var fn2 = Path.GetFileName(リモートパス);
			if(fn2.Length == 0) {
				リモートパス += fn;
			}
			using (var file = new FileStream(ローカルパス, FileMode.Open, FileAccess.Read))
				client.UploadFile(file, リモートパス);
		}

		[自分("で")]
		public void 変更([を]string リモートパス, [へ]string 新しいファイル名)
		{
			try {
				client.RenameFile(リモートパス, 新しいファイル名);
			}
			catch (SftpPathNotFoundException) {
				// The library exception becomes a LanderoException so that scripts receive a
				// plain message.
				throw new LanderoException("パスが見つかりません。");
			}
		}

		[自分("で")]
		public void 削除([を]string リモートパス)
		{
			try {
				client.Delete(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
		}

		[自分("で")]
		[補語("ディレクトリを"), 手順("削除")]
		public void ディレクトリを削除([というAttribute]string リモートパス)
		{
			try {
				client.DeleteDirectory(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
		}

		[補語("ディレクトリを"), 手順("作成")]
		[自分("で")]
		public void ディレクトリを作成([というAttribute]string リモートパス)
		{
			client.CreateDirectory(リモートパス);
		}

		[補語("ファイルサイズを")]
		[自分("で"), 手順("取得")]
		public long ファイルサイズを取得([からAttribute]string リモートパス)
		{
			try {
				var at = client.GetAttributes(リモートパス);
				return at.Size;
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
		}

		[補語("更新日時を")]
		[自分("で"), 手順("取得")]
		public DateTime 更新日時を取得([からAttribute]string リモートパス)
		{
			try {
				return client.GetLastWriteTime(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
		}
		[補語("ファイル詳細一覧を")]
		[自分("で"), 手順("取得")]
		public object[][] ファイル詳細一覧を取得([からAttribute]string リモートパス)
		{
			IEnumerable<Renci.SshNet.Sftp.SftpFile> list;
			try {
				list = client.ListDirectory(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
			var list2 = new List<object[]>();
			// The permission code reads like octal digits written in decimal. Owner rw, group r
			// and others r give 6*100 + 4*10 + 4 = 644.
			foreach (Renci.SshNet.Sftp.SftpFile at in list) {
				// Directories, links and other non-regular entries are skipped, so rows describe
				// plain files only.
				if (!at.IsRegularFile) {
					continue;
				}
				// One row per file, as FTPクライアント gives: name, size, creation time, last write time,
				// permission code. SFTP keeps no creation time, so the last write time stands for it.
				list2.Add(new object[] { at.Name, at.Length, at.LastWriteTime, at.LastWriteTime,
					((at.OwnerCanRead ? 4 : 0) + (at.OwnerCanWrite ? 2 : 0) + (at.OwnerCanExecute ? 1 : 0)) * 100
					+ ((at.GroupCanRead ? 4 : 0) + (at.GroupCanWrite ? 2 : 0) + (at.GroupCanExecute ? 1 : 0)) * 10
					+ (at.OthersCanRead ? 4 : 0) + (at.OthersCanWrite ? 2 : 0) + (at.OthersCanExecute ? 1 : 0) });
			}
			return list2.ToArray();
		}

		[補語("ファイル一覧を"), 手順("取得")]
		[自分("で")]
		public string[] ファイル一覧を取得([からAttribute]string リモートパス)
		{
			IEnumerable<Renci.SshNet.Sftp.SftpFile> list;
			try {
				list = client.ListDirectory(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
			var list2 = new List<string>();
			foreach (Renci.SshNet.Sftp.SftpFile at in list) {
				// Only regular files are kept, giving bare names in listing order.
				if (at.IsRegularFile) {
					list2.Add(at.Name);
				}
			}
			return list2.ToArray();
		}
		[手順("取得")]
		[自分("で")]
		[補語("ディレクトリ一覧を")]
		public string[] ディレクトリ一覧を取得([からAttribute]string リモートパス)
		{
			IEnumerable<Renci.SshNet.Sftp.SftpFile> list;
			try {
				list = client.ListDirectory(リモートパス);
			}
			catch (SftpPathNotFoundException) {
				throw new LanderoException("パスが見つかりません。");
			}
			var list2 = new List<string>();
			foreach (Renci.SshNet.Sftp.SftpFile at in list) {
				// Only directory entries are kept. Names are returned as the server lists them,
				// without the parent path; . and .. are left out, as FTPクライアント leaves them out.
				if (at.IsDirectory && at.Name != "." && at.Name != "..") {
					list2.Add(at.Name);
				}
			}
			return list2.ToArray();
		}
		#endregion


		[自分("を")]
		public void 接続()
		{
			// A client is built from the properties only when none exists yet. A client made by a
			// constructor is reused, so property changes made after it was built have no effect.
			if (client == null) {
				client = new SftpClient(host, port, username, password);
			}
			client.Connect();
		}
		[自分("を")]
		public void 切断()
		{
			client.Disconnect();
		}
		/// <summary>
		/// Changing this after the client has been created does not affect the connection (see 接続).
		/// </summary>
		public string サーバ名 {
			get {
				return host;
			}
			set {
				host = value;
			}
		}
		public int ポート {
			get {
				return port;
			}
			set {
				port = value;
			}
		}
		public string ユーザ名 {
			get {
				return username;
			}
			set {
				username = value;
			}
		}
		public string パスワード {
			get {
				return password;
			}
			set {
				password = value;
			}
		}
		/// <summary>
		/// This and the members below read from or write to the client directly. They need a client
		/// from a constructor or from 接続.
		/// </summary>
		public string 現在ディレクトリ {
			get {
				return client.WorkingDirectory;
			}
		}
		public bool 接続中 {
			get {
				return client.IsConnected;
			}
		}
		public int プロトコルバージョン {
			get {
				return client.ProtocolVersion;
			}
		}
		/// <summary>
		/// Keep-alive, timeout and buffer settings go straight to the SftpClient. The library
		/// applies them to its own connection.
		/// </summary>
		public TimeSpan 接続保持間隔 {
			get {
				return client.KeepAliveInterval;
			}
			set {
				client.KeepAliveInterval = value;
			}
		}
		public TimeSpan 操作タイムアウト時間 {
			get {
				return client.OperationTimeout;
			}
			set {
				client.OperationTimeout = value;
			}
		}
		public uint バッファサイズ {
			get {
				return client.BufferSize;
			}
			set {
				client.BufferSize = value;
			}
		}
	}
}
