using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using Landero;
using brirevo;
using プロデル.ファイル操作機能;

namespace プロデル.ファイル操作機能
{
	[種類(LoadMode = ClassLoadMode.DoesNotLoadWithStaticMethods)]
	[除外]
	public class 標準Zipアーカイバ : IFileArchiver, ILanderoClass
	{
		/// <summary>
		/// Adds a file or every file under a folder to the zip, opening it in Update mode so an
		/// existing archive is extended (an entry of the same name is replaced); if the path exists as neither, nothing is written and 0 is
		/// still returned.
		/// </summary>
		public int 圧縮(String 対象パス, String 書庫パス, String 基本パス, IArchiverOptions archiverOptions)
		{	
			// 基本パス以下をフルパスに変換
			String basePathName = null;
			// Entry names get a prefix only when a base path is given; otherwise basePathName
			// stays null and the names are the bare relative file names.
			if (!String.IsNullOrEmpty(基本パス)) {
				basePathName = Resources.StringPool.GetString47() + brirevo.FileUtils.GetAbsolutePath(基本パス, 対象パス);
			}
			
			if (Directory.Exists(対象パス)) {
				using (ZipArchive za = ZipFile.Open(書庫パス, ZipArchiveMode.Update)) {
					foreach (String fileName in
					         FileUtils.GetFileListAll(対象パス, FileFolderListResult.FilesOnly)) {
						// Each entry name is the prefix plus the listed name, so the listed names
						// must be relative to 対象パス for Path.Combine to find the source file. An
						// entry of the same name is replaced, not held twice.
						za.GetEntry(basePathName + fileName)?.Delete();
						za.CreateEntryFromFile(Path.Combine(対象パス, fileName), basePathName + fileName, CompressionLevel.Optimal);
					}
				}
			} else if (File.Exists(対象パス)) {
				using (ZipArchive za = ZipFile.Open(書庫パス, ZipArchiveMode.Update)) {
					za.GetEntry(basePathName + Path.GetFileName(対象パス))?.Delete();
					za.CreateEntryFromFile(対象パス, basePathName + Path.GetFileName(対象パス), CompressionLevel.Optimal); 
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Extracts every entry under 展開先, overwriting existing files, and returns 0.
		/// </summary>
		public int 解凍(String 書庫パス, String 展開先, IArchiverOptions archiverOptions)
		{
			using (ZipArchive za = ZipFile.OpenRead(書庫パス))
			{
				// The root is normalised to end in exactly one separator, so that a sibling folder
				// like "out2" does not pass a prefix check against "out".
				String root = Path.GetFullPath(Path.Combine(展開先, ".")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				foreach (ZipArchiveEntry entry in za.Entries)
				{
					String destinationPath = Path.GetFullPath(Path.Combine(展開先, entry.FullName));
					// Entries whose resolved path falls outside the root, for example names
					// containing "..", are silently skipped.
					if (!destinationPath.StartsWith(root, StringComparison.OrdinalIgnoreCase))
						continue;
					// An empty Name means the entry is a folder, so only the folder is created.
					if (String.IsNullOrEmpty(entry.Name)) {
						Directory.CreateDirectory(destinationPath);
						continue;
					}
					Directory.CreateDirectory(Path.GetDirectoryName(destinationPath));
					entry.ExtractToFile(destinationPath, /*overwrite*/true);
				}
			}
			return 0;
		}

		/// <summary>
		/// Lists the entries whose full name matches the wildcard. The items wrap entries of an
		/// archive that is disposed once the method returns.
		/// </summary>
		public 書庫項目型[] GetFileList(String 書庫パス, String パターン)
		{
			List<標準Zip書庫項目> entryList = new List<標準Zip書庫項目>();
			using (ZipArchive za = ZipFile.OpenRead(書庫パス))
			{
				foreach (ZipArchiveEntry entry in za.Entries) {
					if (brirevo.FileUtils.MatchWildcard(entry.FullName, パターン))
						entryList.Add(new 標準Zip書庫項目(entry, 書庫パス));
				}
			}

			書庫項目型[] result = entryList.ToArray();
			return result;
		}

		public bool CanAcceptArchive(string filename)
		{
			return true;
		}
		
		/// <summary>
		/// Matching entries are collected first and deleted in a second loop, because deleting
		/// while enumerating Entries would change the collection.
		/// </summary>
		public void 削除(string 書庫パス, string 対象ファイル)
		{
			using (ZipArchive za = ZipFile.Open(書庫パス, ZipArchiveMode.Update)) {
				List<ZipArchiveEntry> modLogLines = new List<ZipArchiveEntry>();
				foreach (ZipArchiveEntry entry in za.Entries) {
					if (FileUtils.MatchWildcard(entry.FullName, 対象ファイル))
						modLogLines.Add(entry);
				}
				foreach (ZipArchiveEntry entry in modLogLines) {
					entry.Delete();
				}
			}
		}
	}
}
