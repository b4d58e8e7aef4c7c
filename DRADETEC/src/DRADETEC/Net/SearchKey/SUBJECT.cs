using System;
using System.Text;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_SUBJECT
    /// </summary>
    public class SUBJECT : SearchKeyBase
    {
        public string Value { get; private set; }
        public SUBJECT(string value)
        {
            this.Value = value;
            // A value whose encoded byte count differs from its character count, or that holds a
            // quote, backslash or line break, cannot go in a quoted string and is sent as a literal.
            if (SearchKeyBase.TextEncoding.GetBytes(this.Value).Length != this.Value.Length ||
                 this.Value.Contains("\"") || this.Value.Contains("\\") ||
                 this.Value.Contains("\r") || this.Value.Contains("\n"))
            {
                this.IsNegated = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildSubject(SearchKeyBase.GetCommandMethod literalInsert)
        {
            byte[] v = SearchKeyBase.TextEncoding.GetBytes(this.Value);
            if (this.IsNegated)
            {
                // Literal form: "{n}" with n the byte count, e.g. 6 bytes gives "SUBJECT {6}", and
                // the bytes follow as Data.
                return new SendData(string.Format("SUBJECT {0}", "{" + v.Length.ToString() + "}") ,v);
            }
            else
            {
                return new SendData(string.Format("SUBJECT \"{0}\"", this.Value),null);
            }
        }
    }
}
