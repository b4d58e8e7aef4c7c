/*
 * Registers files on disk under their bare file names and serves them back as bytes, text, full
 * paths or copies, with a side cache of objects under the same keys. Lookups of unregistered keys
 * return null or do nothing, and Remove and Clear drop both the file entry and any cached object.
 */
using System.Collections.Generic;
using System.IO;
using brirevo;
namespace Landero
{

	public class DesignerResource : IRdrResource
	{
		/// <summary>リソースを追加する</summary>
		public void Add(string filename)
		{
			var fileinfo = new FileInfo(filename);
			// Keyed by the name without its directory, so adding a\x.png and then b\x.png leaves
			// only the second.
			rc_map[fileinfo.Name] = fileinfo;
		}

		/// <summary>指定したキーのファイルをbyte[]で取得する</summary>
		public byte[] GetBytes(string key)
		{
			FileInfo fileinfo;
			if (!rc_map.TryGetValue(key, out fileinfo)) return null;
			return FileUtils.ToBytes(File.OpenRead(fileinfo.FullName));
		}
		/// <summary>指定したキーのファイルをstringで取得する</summary>
		public string GetText(string key)
		{
			FileInfo fileinfo;
			if (!rc_map.TryGetValue(key, out fileinfo)) return null;
			return FileUtils.OpenText(fileinfo.FullName);
		}

		/// <summary>すべてのファイルをFileInfoで取得する</summary>
		public FileInfo[] GetFiles()
		{
			var files = new FileInfo[rc_map.Count];
			int i = 0;
			foreach(var item in rc_map.Values) files[i++] = item;
			return files;
		}
		public object GetData(string 名前)
		{
			FileInfo fileinfo;
			if (!rc_map.TryGetValue(名前, out fileinfo)) return null;
			// The key must still be in rc_map, so a cached object is ignored once its file is
			// removed; while registered, a cached object takes precedence over the path.
			if (rc_cache.ContainsKey(名前)) return rc_cache[名前];
			return fileinfo.FullName;
		}


		/// <summary>リソースをクリアする</summary>
		public void Clear()
		{
			rc_map.Clear();
			rc_cache.Clear();
		}

		public void Save(string key, string path)
		{
			FileInfo fileinfo;
			if (!rc_map.TryGetValue(key, out fileinfo)) return ;
			// File.Copy is called without overwrite, so it throws if path already exists.
			File.Copy(fileinfo.FullName, path);
		}
		public void Remove(string key)
		{
			rc_map.Remove(key);
			rc_cache.Remove(key);
		}
		internal bool HasFile(string key)
		{
			return rc_map.ContainsKey(key);
		}

		public void SetCache(string 名前, object result)
		{
			rc_cache[名前] = result;
		}

		Dictionary<string, FileInfo> rc_map = new Dictionary<string, FileInfo>();
		Dictionary<string, object> rc_cache = new Dictionary<string, object>();
	}
}
