/*
 * Holds a part's headers in arrival order, one entry per distinct name. A repeated header is
 * chained onto the first entry, so lookups by name, which ignore case, see every occurrence
 * through that single entry.
 */
using System.Collections;

namespace DRADETEC.Reader.Header
{
	/// <summary>
	/// Hedaer要素を格納するCollection
	/// </summary>
	public class HeaderCollection : CollectionBase
	{
		private static string _t_ = MimeConstants.ParameterSeparator;

		internal HeaderCollection()
		{
		}
		internal void AddHeader(HeaderString header)
		{
			foreach (HeaderString hs in List)
			{
				if (hs.LowerName.Equals(header.LowerName))
				{
					hs.Append(header);
					return;
				}
			}
			List.Add(header);
		}

		/// <summary>指定したヘッダを探します</summary>
		/// <param name="HeaderCode">探すヘッダ名の小文字版</param>
		/// <returns>見つかったHeaderStringのオブジェクト</returns>
		public HeaderString HeaderItem(string HeaderCode)
		{
			HeaderCode = HeaderCode.ToLower();
			foreach (HeaderString o in List)
			{
				if (o.LowerName.Equals(HeaderCode))
				{
					return o;
				}
			}
			return null;
		}

		/// <summary>ヘッダ内容</summary>
		/// <param name="HeaderCode">静的な大文字・小文字の区別を無視して、取得するヘッダコード</param>
		/// <returns>見つからなければ、内容はnullとなります．</returns>
		public string this[string HeaderCode]
		{
			get
			{
				// Returns the decoded Data of the chained entry, so repeated headers come back
				// joined by their RecordJoinString.
				HeaderCode = HeaderCode.ToLower();
				foreach (HeaderString o in List)
				{
					if (o.LowerName.Equals(HeaderCode))
					{
						return o.Data;
					}
				}
				return null;
			}
		}

		
	}
}
