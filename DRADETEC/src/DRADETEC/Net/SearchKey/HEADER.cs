/*
 * Builds a HEADER search key from a field name and a value. The field name is always quoted. The
 * value is quoted, or sent as a byte-count marker with the encoded bytes as Data, using the same
 * rules as the other text keys.
 */
using System;
using System.Text;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_HEADER
    /// </summary>
    public class HEADER : SearchKeyBase
    {
        public string Value { get; private set; }
        public string FieldName { get; private set; }

        /// <summary>
        /// Only the value is checked. The field name is put between quotes as given, whatever
        /// characters it holds.
        /// </summary>
        public HEADER(string filedname, string value)
        {
            this.FieldName = filedname;
            this.Value = value;
            // A byte count that differs from the character count means at least one character
            // encodes to more than one byte.
            if (SearchKeyBase.TextEncoding.GetBytes(this.Value).Length != this.Value.Length ||
                 this.Value.Contains("\"") || this.Value.Contains("\\") ||
                 this.Value.Contains("\r") || this.Value.Contains("\n"))
            {
                // This flag makes BuildHeader send the value as literal data, and enclosing AND
                // and OR use it to order their children.
                this.IsNegated = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildHeader(SearchKeyBase.GetCommandMethod literalInsert)
        {
            byte[] v = SearchKeyBase.TextEncoding.GetBytes(this.Value);
            if (this.IsNegated)
            {
                // For example, field "From" with a 5-byte value gives "HEADER \"From\" {5}", and
                // the 5 bytes go in Data.
                return new SendData(string.Format("HEADER \"{0}\" {1}", this.FieldName,"{" + v.Length.ToString() + "}"), v);
            }
            else
            {
                // Both the field name and the value are wrapped in quotes, and neither is escaped.
                return new SendData(string.Format("HEADER \"{0}\" \"{1}\"", this.FieldName , this.Value), null);
            }
        }
    }
}
