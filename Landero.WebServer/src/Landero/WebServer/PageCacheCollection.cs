using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Runtime.CompilerServices;

using Landero.Core;

using Landero.Network;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.WebServer
{
	public class PageCacheCollection
	{
		Dictionary<string, CacheEntry> dictionary = new Dictionary<string, CacheEntry>();
		PluginManager manager = new PluginManager();

		public PageCacheCollection()
		{
			PluginManager.AddStandard(PluginManager.LoadBaseLibrary());
			PluginManager.AddStandard(PluginManager.Load(this.GetType().Assembly));
			PluginManager.AddStandard(PluginManager.Load(typeof(HTTPクッキー).Assembly));

		}

		public LanderoFile GetFile(string path)
		{
			// Requests run on several threads at once: a page is parsed once, by one of them, and the parser's tables are
			// filled by one parse at a time.
			lock (dictionary) return GetFileLocked(path);
		}

		LanderoFile GetFileLocked(string path)
		{
			LanderoFile file;
			CacheEntry pfs;

			if (dictionary.TryGetValue(path, out pfs))
			{
				file = pfs.Document;

				// The page itself counts as stale when its own write time changed.
				bool TimeValidation = (pfs.LastWriteTime != System.IO.File.GetLastWriteTime(path));

				foreach (KeyValuePair<string, DateTime> reference in pfs.ReferenceTimes)
				{
					// The page counts as stale when any referenced script's write time, as
					// recorded when this page was parsed, differs from the one on disk (a file
					// that was missing then has appeared); the first mismatch stops the scan.
					if (!TimeValidation)
					{
						TimeValidation = (reference.Value != System.IO.File.GetLastWriteTime(reference.Key));

						if (TimeValidation) { break; }
					}
				}

				if (TimeValidation)
				{
					// Clearing pfs makes the block below parse the page again and replace its
					// entry.
					pfs = null;
					file = null;
				}
			}
			else
			{
				file = null;
			}
			
			if (pfs == null)
			{
				// For a project file the start script is returned, because LoadProject always
				// places it first in the list.
				if (System.IO.Path.GetExtension(path).ToLower() == Files.Project)
				{
					SourceUnit unit = LoadProject(path);
					file = (unit != null) ? unit.List[0].LanderoFile : null;
				}
				else
				{
					file = new ScriptParser(true).ParseFrom(path, manager);
				}
				

				if (file != null)
				{
					pfs = new CacheEntry(file, System.IO.File.GetLastWriteTime(path));
					dictionary[path] = pfs;

					foreach (IPNamespace reference in AllReferences(file))
					{
						if (reference is LanderoFile)
						{
							string location = reference.Location;

							// The page records the write times of the files it refers to, so later
							// requests have a baseline to compare against. A referred file is not
							// cached as a page: asked for itself, it is parsed as a page, with its
							// own references recorded (it was served as first parsed).
							pfs.ReferenceTimes[location] = System.IO.File.GetLastWriteTime(location);
						}
					}
					// A referred file that was not found is recorded too (with the time a missing file
					// gives), so the page is read again once the file appears.
					foreach (LanderoFile referring in AllReferences(file).OfType<LanderoFile>().Concat(new[] { file }))
					{
						foreach (string location in referring.MissingReferences)
						{
							pfs.ReferenceTimes[location] = System.IO.File.GetLastWriteTime(location);
						}
					}
				}
			}

			return file;
		}


		/// <summary>The scripts a file refers to and those they refer to in turn (page, lib1, lib2), each once.</summary>
		static IEnumerable<IPNamespace> AllReferences(LanderoFile file)
		{
			var seen = new HashSet<string> { file.Location };
			var files = new List<LanderoFile> { file };
			for (int i = 0; i < files.Count; i++)
				foreach (IPNamespace reference in files[i].References)
					if (reference is LanderoFile && seen.Add(reference.Location))
					{
						files.Add((LanderoFile)reference);
						yield return reference;
					}
		}

		private class CacheEntry
		{
			public LanderoFile Document;
			public DateTime LastWriteTime;
			public Dictionary<string, DateTime> ReferenceTimes = new Dictionary<string, DateTime>();

			public CacheEntry(LanderoFile document, DateTime lastWriteTime)
			{
				this.Document = document;
				LastWriteTime = lastWriteTime;
			}
		}

		const string プロジェクト = "プロジェクト";
		const string 一覧 = "一覧";
		const string バージョン = "バージョン";
		const string リソース = "リソース";
		const string 位置 = "位置";
		const string 項目 = "項目";
		const string 開始 = "開始";
		const string 開く = "開く";
		
		internal SourceUnit LoadProject(string path)
		{
			string 基準 = Path.GetDirectoryName(path);

			XmlDocument xml = new XmlDocument();
			// With no resolver, external DTDs and entities are not fetched while loading.
			xml.XmlResolver = null;

			try
			{
				xml.Load(path);
			}
			catch (Exception)
			{
				// An unreadable or malformed project yields null, so nothing is cached.
				return null;
			}

			if (xml.DocumentElement.Name != プロジェクト)
			{
				return null;
			}

			SourceUnit result = null;

			XmlElement リスト = xml.DocumentElement[一覧];

			if (リスト != null)
			{
				List<string> paths = new List<string>();

				foreach (XmlNode item in リスト.ChildNodes)
				{
					if (item.Name != 項目) { continue; }

					XmlAttribute locationAttribute = item.Attributes[位置];
					if (locationAttribute == null) { continue; }

					string buf = locationAttribute.Value;

					if (buf.Length != 0 && (buf.Substring(0, 1) != Path.DirectorySeparatorChar.ToString()))
					{
						buf = Path.Combine(基準, buf);
					}

					XmlAttribute openAttribute = item.Attributes[開く];

					if (openAttribute != null && openAttribute.Value == 開始)
					{
						// If several items are marked as the start, the last one ends up first.
						paths.Insert(0, buf);
					}
					else
					{
						paths.Add(buf);
					}


				}

				result = SourceUnit.Load(paths.ToArray());

			}

			return result;
		}
	}
}
