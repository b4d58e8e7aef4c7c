/*
 * Reads resources embedded in the executable through a ResourceManager and keeps a per-instance
 * cache that SetCache fills and GetData checks first; Clear empties only that cache.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using brirevo;
using Landero;

namespace Rules
{
	/// <summary>
	/// 実行ファイルに埋め込まれたリソースを、スクリプトのリソースとして読みます。
	/// 埋め込まれたものは変わらないので、追加はできません。
	/// </summary>
	internal class ExecutableResource : IRdrResource
	{
		private readonly ResourceManager resources;
		private readonly Dictionary<string, object> cache = new Dictionary<string, object>();

		internal ExecutableResource(ResourceManager resources)
		{
			this.resources = resources;
		}

		/// <summary>
		/// Embedded resources are fixed when the program is built, so nothing is added.
		/// </summary>
		public void Add(string path)
		{
		}

		public byte[] GetBytes(string key)
		{
			object data = resources.GetObject(key);
			// An UnmanagedMemoryStream is copied into a byte array; any other object that is not a
			// byte[] yields null.
			if (data is UnmanagedMemoryStream)
			{
				return FileUtils.ToBytes((Stream)data);
			}
			return data as byte[];
		}

		public string GetText(string key)
		{
			return resources.GetString(key);
		}

		public object GetData(string 名前)
		{
			object result;
			if (cache.TryGetValue(名前, out result))
			{
				return result;
			}
			// On a cache miss the result is not stored, so only SetCache fills the cache.
			return resources.GetObject(名前);
		}

		public void Clear()
		{
			cache.Clear();
		}

		public void Save(string key, string path)
		{
			byte[] data = GetBytes(key);
			// A key with no byte data writes no file.
			if (data != null)
			{
				File.WriteAllBytes(path, data);
			}
		}

		public void SetCache(string 名前, object result)
		{
			cache[名前] = result;
		}
	}
}
