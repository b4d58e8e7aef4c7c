/*
 * Ordered list of child MailReader parts. FileCount and Files total the attachments of every part
 * on each access, and FirstTextPart returns the first non-null FirstTextPart found across the
 * parts in order.
 */
using System.Collections;

namespace DRADETEC.Reader
{
	/// <summary>
	/// MIME Part要素のコレクション
	/// </summary>
	public class PartCollection : CollectionBase
	{
		internal PartCollection()
		{
		}

		/// <summary>インデクサ</summary>
		public MailReader this[int index]
		{
			get
			{
				return (MailReader)List[index];
			}
		}

		internal void AddPart(MailReader reader)
		{
			List.Add(reader);
		}

		/// <summary>
		/// 添付ファイル数
		/// </summary>
		internal int FileCount
		{
			get
			{
				int count = 0;
				foreach (MailReader m in List)
				{
					count += m.FileCount;
				}
				return count;
			}
		}

		/// <summary>添付ファイル郡取得</summary>
		internal FileCollection Files
		{
			get
			{
				// A new collection is built on every read, so adding to the result does not change
				// any part.
				FileCollection files = new FileCollection();
				foreach (MailReader m in List)
				{
					files.AddFile(m.FileCollection);
				}
				return files;
			}
		}

		/// <summary>本文のMailReader</summary>
		internal MailReader FirstTextPart
		{
			get
			{
				foreach (object o in List)
				{
					MailReader reader = ((MailReader)o).FirstTextPart;
					if (reader != null)
					{
						return reader;
					}
				}
				return null;
			}
		}
	}
}
