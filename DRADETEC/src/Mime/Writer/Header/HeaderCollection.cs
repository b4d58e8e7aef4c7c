using System.Text;
using System.Collections;

namespace DRADETEC.Writer.Header
{
    /// <summary>
    /// ヘッダー情報のコレクションを定義するクラス。
    /// This class defines the collection of the header information.
    /// </summary>
    public class HeaderCollection : CollectionBase
    {
        public HeaderCollection() : base() { }

        /// <summary>
        /// ヘッダー情報の追加
        /// Add the header information.
        /// </summary>
        /// <param name="Data">ヘッダー情報 Header information</param>
        internal void Add(HeaderString Data)
        {
            // When a header of this name already exists, its value is re-encoded with the default
            // charset.
            this.Add(Data, MimeConstants.DefaultEncoding);
        }

        /// <summary>
        /// ヘッダー情報の追加
        /// Add the header information.
        /// </summary>
        /// <param name="Data">ヘッダー情報 Header information</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        internal void Add(HeaderString Data, string EncodeCharset)
        {
            Encoding Encoding = Encoding.GetEncoding(EncodeCharset);
            this.Add(Data, Encoding);
        }

        /// <summary>
        /// ヘッダー情報の追加
        /// Add the header information.
        /// </summary>
        /// <param name="Data">ヘッダー情報 Header information</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        private void Add(HeaderString Data, Encoding Encoding)
        {
            // Names match case-insensitively. An existing header keeps its position and has its
            // value re-encoded with Encoding, so a name never appears twice.
            HeaderString Header = this.HeaderItem(Data.Name);
            if (Header != null)
            {
                Header.EncodeSetting(Data.Data, Encoding);
                return;
            }
            this.List.Add(Data);
        }

        /// <summary>
        /// ヘッダー情報の追加
        /// Add the header information.
        /// </summary>
        /// <param name="Name">ヘッダーの名前 Name of the header</param>
        /// <param name="Data">ヘッダー情報 Header information</param>
        public void Add(string Name, string Data)
        {
            this.Add(new HeaderString(Name, Data));
        }

        /// <summary>
        /// ヘッダー情報の追加
        /// Add the header information.
        /// </summary>
        /// <param name="Name">ヘッダーの名前 Nmae of the header</param>
        /// <param name="Data">ヘッダー情報 Header information</param>
        /// <param name="Encoding">文字コード Character encoding</param>
        public void Add(string Name, string Data, string EncodeCharset)
        {
            // The charset is passed on so that a replaced header is re-encoded with it as well.
            this.Add(new HeaderString(Name, Data, EncodeCharset), EncodeCharset);
        }

        /// <summary>
        /// ヘッダーコレクションの中に入っているヘッダー情報の取得
        /// Gets the header information contained within the header collection.
        /// </summary>
        /// <param name="HeaderCode">ヘッダー名 Name of the header</param>
        /// <returns>ヘッダー情報 Header information</returns>
        public HeaderString HeaderItem(string HeaderCode)
        {
            // The name is lowercased to compare with HeaderString.Code.
            HeaderCode = HeaderCode.ToLower();
            foreach (HeaderString item in this.List)
            {
                if (item.Code.Equals(HeaderCode))
                    return item;
            }
            return null;
        }

        /// <summary>
        /// ヘッダーコレクションの中に入っているヘッダー情報の取得
        /// Gets the header information contained within the header collection.
        /// </summary>
        /// <param name="HeaderCode">ヘッダー名 Name of the header</param>
        /// <returns>ヘッダー情報 Header information</returns>
        public string this[string HeaderCode]
        {
            get
            {
                // Returns the stored unencoded value with CR and LF removed, or null when no
                // header has this name.
                HeaderCode = HeaderCode.ToLower();
                foreach (HeaderString item in this.List)
                {
                    if (item.Code.Equals(HeaderCode))
                        return item.Data;
                }
                return null;
            }
        }
    }
} // DRADETEC.Writer.Header
