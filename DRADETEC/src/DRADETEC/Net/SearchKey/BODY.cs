/*
 * Builds a BODY search key. A plain value is sent as a quoted string. Any other value is sent as a
 * byte-count marker followed by the encoded bytes as Data, and the choice is made in the
 * constructor.
 */
using System;
using System.Text;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_BODY
    /// </summary>
    public class BODY : SearchKeyBase
    {
        public string Value { get; private set; }
        public BODY(string value)
        {
            this.Value = value;
            // Quotes, backslashes, line breaks and multi-byte characters cannot be quoted, so such values use literal form.
            if (SearchKeyBase.TextEncoding.GetBytes(this.Value).Length != this.Value.Length ||
                 this.Value.Contains("\"") || this.Value.Contains("\\") ||
                 this.Value.Contains("\r") || this.Value.Contains("\n"))
            {
                // IsNegated is the flag BuildBody checks to pick literal form, and AND, OR and NOT
                // read it when ordering their children.
                this.IsNegated = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildBody(SearchKeyBase.GetCommandMethod literalInsert)
        {
            // The bytes are counted after encoding, not the characters, so the "{n}" marker
            // matches the data actually sent.
            byte[] v = SearchKeyBase.TextEncoding.GetBytes(this.Value);
            if (this.IsNegated)
            {
                // For example, a value that encodes to 6 bytes yields "BODY {6}", with those 6
                // bytes in Data to be sent after the text.
                return new SendData(string.Format("BODY {0}", "{" + v.Length.ToString() + "}"), v);
            }
            else
            {
                // No escaping is needed here, because the constructor already sent every value
                // with a quote, backslash or line break to literal form.
                return new SendData(string.Format("BODY \"{0}\"", this.Value), null);
            }
        }
    }
}
