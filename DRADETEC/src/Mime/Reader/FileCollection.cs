/*
 * Typed list of attachment File objects; only code in this assembly can add to it, either one file
 * or every file of another collection in its order.
 */
using System.Collections;

namespace DRADETEC.Reader
{
	/// <summary>
	/// 添付ファイル格納クラスのコレクション
	/// </summary>
	public class FileCollection : CollectionBase
	{
		internal FileCollection()
		{
		}

		internal void AddFile(File File)
		{
			List.Add(File);
		}

		internal void AddFile(FileCollection Collection)
		{
			foreach (File file in Collection)
			{
				List.Add(file);
			}
		}

		/// <summary>インデクサ</summary>
		public File this[int index]
		{
			get
			{
				return (File)List[index];
			}
		}
	}
}
