// Stand-in for TKFP.IO.FileInfo (FTP library not in the repo and served by no registry). Written
// from the caller, 013 FTPクライアント: a file on the FTP server, reached through a connected
// TKFP.Net.FtpClient.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using TKFP.Net;

namespace TKFP.IO
{
	public class FileInfo
	{
		readonly FtpClient client;
		readonly string path;
		readonly RemoteEntry listed;

		public FileInfo(FtpClient client, string path)
		{
			this.client = client;
			this.path = path;
			TransferType = TransferTypes.Binary;
		}

		internal FileInfo(FtpClient client, string path, RemoteEntry listed) : this(client, path)
		{
			this.listed = listed;
		}

		public TransferTypes TransferType { get; set; }

		public string Name
		{
			get { return FtpClient.NameOf(path); }
		}

		/// <summary>Size in bytes (SIZE, else the directory listing).</summary>
		public long Length
		{
			get
			{
				if (listed != null)
				{
					return listed.Length;
				}
				return client.FileFact("SIZE " + path, () =>
				{
					FtpClient.FtpReply reply = client.Send("SIZE " + path);
					long size;
					if (reply.Code == 213 && long.TryParse(reply.Text.Substring(4).Trim(), out size))
					{
						return size;
					}
					return Entry().Length;
				});
			}
		}

		/// <summary>FTP keeps no creation time: the time the directory listing shows.</summary>
		public DateTime CreationTime
		{
			get { return (listed ?? Entry()).Time; }
		}

		/// <summary>Modification time in local time (MDTM, else the directory listing); setting it uses MFMT or MDTM with a time.</summary>
		public DateTime LastWriteTime
		{
			get
			{
				if (listed != null)
				{
					return listed.Time;
				}
				return client.FileFact("MDTM " + path, () =>
				{
					FtpClient.FtpReply reply = client.Send("MDTM " + path);
					DateTime time;
					if (reply.Code == 213 && DateTime.TryParseExact(reply.Text.Substring(4, 14), "yyyyMMddHHmmss",
						CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time))
					{
						return DateTime.SpecifyKind(time, DateTimeKind.Utc).ToLocalTime();
					}
					return Entry().Time;
				});
			}
			set
			{
				string stamp = value.ToUniversalTime().ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
				FtpClient.FtpReply reply = client.Send("MFMT " + stamp + " " + path);
				if (reply.Code / 100 != 2)
				{
					client.Expect("MDTM " + stamp + " " + path);
				}
				client.Changed(path);
			}
		}

		public FilePermission Permission
		{
			get { return new FilePermission((listed ?? Entry()).Permission); }
		}

		/// <summary>Downloads the file to a local path.</summary>
		public void CopyTo(string localPath, bool overwrite)
		{
			using (var file = new FileStream(localPath, overwrite ? FileMode.Create : FileMode.CreateNew))
			{
				client.Transfer("RETR " + path, TransferType, client.IsFileTransferEncrypted, data => data.CopyTo(file));
			}
		}

		/// <summary>Uploads a local file to this path.</summary>
		public void ReadFrom(string localPath)
		{
			using (var file = File.OpenRead(localPath))
			{
				client.Transfer("STOR " + path, TransferType, client.IsFileTransferEncrypted, data => file.CopyTo(data));
			}
			client.Changed(path);
		}

		/// <summary>Renames the file; a name without a directory keeps it in its directory.</summary>
		public void ReName(string newName)
		{
			string target = newName;
			if (newName.IndexOf('/') < 0)
			{
				string parent = FtpClient.ParentOf(path);
				target = parent.Length == 0 ? newName : parent.TrimEnd('/') + "/" + newName;
			}
			client.Expect("RNFR " + path);
			client.Expect("RNTO " + target);
			client.Changed(path);
			client.Changed(target);
		}

		public void Delete()
		{
			client.Expect("DELE " + path);
			client.Changed(path);
		}

		RemoteEntry Entry()
		{
			string name = Name;
			foreach (RemoteEntry entry in client.List(FtpClient.ParentOf(path)))
			{
				if (entry.Name == name && !entry.IsDirectory)
				{
					return entry;
				}
			}
			throw new FileNotFoundException("No such file on the FTP server.", path);
		}
	}
}
