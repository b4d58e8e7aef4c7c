/*
 * Builds a TEXT search key. Plain values are sent quoted. Other values are sent as a "{n}"
 * byte-count marker, with the encoded bytes carried as Data.
 */
using System;
using System.Text;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_TEXT
    /// </summary>
    public class TEXT : SearchKeyBase
    {
        public string Value { get; private set; }
        public TEXT(string value)
        {
            this.Value = value;
            // Non-single-byte text, a quote, a backslash or a line break switches the value to literal form.
            if (SearchKeyBase.TextEncoding.GetBytes(this.Value).Length != this.Value.Length ||
                 this.Value.Contains("\"") || this.Value.Contains("\\") ||
                 this.Value.Contains("\r") || this.Value.Contains("\n"))
            {
                // BuildText and the enclosing AND, OR and NOT keys read this flag to decide on
                // literal handling.
                this.IsNegated = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildText(SearchKeyBase.GetCommandMethod literalInsert)
        {
            // The bytes are always encoded, but they are only used in the literal branch.
            byte[] v =SearchKeyBase.TextEncoding.GetBytes(this.Value);
            if (this.IsNegated)
            {
                // For example, an 8-byte encoded value gives "TEXT {8}", with those 8 bytes in
                // Data.
                return new SendData(string.Format("TEXT {0}", "{" + v.Length.ToString() + "}") ,v);
            }
            else
            {
                // The value goes between quotes without escaping, which the constructor's checks
                // allow.
                return new SendData(string.Format("TEXT \"{0}\"", this.Value),null);
            }
        }
    }
}
