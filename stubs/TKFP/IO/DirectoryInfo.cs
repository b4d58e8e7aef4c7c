// Stand-in for TKFP.IO.DirectoryInfo (FTP library not in the repo and served by no registry).
// Written from the caller, 013 FTPクライアント: a directory on the FTP server, reached through a
// connected TKFP.Net.FtpClient.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TKFP.Net;

namespace TKFP.IO
{
	public class DirectoryInfo
	{
		readonly FtpClient client;
		readonly string path;

		public DirectoryInfo(FtpClient client, string path)
		{
			this.client = client;
			this.path = path;
		}

		public string Name
		{
			get { return FtpClient.NameOf(path); }
		}

		public void Create()
		{
			client.Expect("MKD " + path);
			client.Changed(path);
		}

		/// <summary>Removes the directory; with recursive its files and subdirectories first.</summary>
		public void Delete(bool recursive)
		{
			if (recursive)
			{
				foreach (FileInfo file in GetFiles())
				{
					file.Delete();
				}
				foreach (DirectoryInfo dir in GetDirectories())
				{
					dir.Delete(true);
				}
			}
			client.Expect("RMD " + path);
			client.Changed(path);
		}

		public FileInfo[] GetFiles()
		{
			return GetFiles("*");
		}

		/// <summary>Files whose names match a pattern with * and ?.</summary>
		public FileInfo[] GetFiles(string pattern)
		{
			var files = new List<FileInfo>();
			foreach (RemoteEntry entry in Entries(pattern, false))
			{
				files.Add(new FileInfo(client, Child(entry.Name), entry));
			}
			return files.ToArray();
		}

		public DirectoryInfo[] GetDirectories()
		{
			return GetDirectories("*");
		}

		/// <summary>Subdirectories whose names match a pattern with * and ?.</summary>
		public DirectoryInfo[] GetDirectories(string pattern)
		{
			var dirs = new List<DirectoryInfo>();
			foreach (RemoteEntry entry in Entries(pattern, true))
			{
				dirs.Add(new DirectoryInfo(client, Child(entry.Name)));
			}
			return dirs.ToArray();
		}

		IEnumerable<RemoteEntry> Entries(string pattern, bool directories)
		{
			var match = new Regex("^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$");
			foreach (RemoteEntry entry in client.List(path))
			{
				if (entry.IsDirectory == directories && match.IsMatch(entry.Name))
				{
					yield return entry;
				}
			}
		}

		string Child(string name)
		{
			return path.Length == 0 ? name : path.TrimEnd('/') + "/" + name;
		}
	}
}
