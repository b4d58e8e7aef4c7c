/*
 * Builds a search key for one message flag or keyword. The six system flags are turned into their
 * own search words. Other keywords are sent as a bare word after KEYWORD. A value with multi-byte
 * characters or a quote is sent as literal data.
 */
using System;
using System.Text;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_KEYWORD
    /// </summary>
    public class KEYWORD : SearchKeyBase
    {
        public string Value { get; private set; }
        public KEYWORD(string value)
        {
            this.Value = value;
            // Backslashes and line breaks do not force literal form here, so system flag names
            // such as "\\Seen" can stay in text form and reach the switch below.
            if (SearchKeyBase.TextEncoding.GetBytes(this.Value).Length != this.Value.Length ||
                 this.Value.Contains("\""))
            {
                this.IsNegated = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildKeyword(SearchKeyBase.GetCommandMethod literalInsert)
        {
            byte[] v = SearchKeyBase.TextEncoding.GetBytes(this.Value);
            if (this.IsNegated)
            {
                // The literal form is chosen before the switch, so a flagged value never matches a
                // system flag name.
                return new SendData(string.Format("KEYWORD {0}", "{" + v.Length.ToString() + "}"), v);
            }
            else
            {
                // System flags are checked first, because each one has its own search word. For
                // example, "\\Seen" becomes "SEEN" instead of "KEYWORD \\Seen".
                switch (this.Value)
                {
                    case "\\Answered":
                        return new SendData("ANSWERED", null);
                    case "\\Deleted":
                        return new SendData("DELETED", null);
                    case "\\Draft":
                        return new SendData("DRAFT", null);
                    case "\\Flagged":
                        return new SendData("FLAGGED", null);
                    case "\\Recent":
                        return new SendData("RECENT", null);
                    case "\\Seen":
                        return new SendData("SEEN", null);
                    default:
                        // Any other keyword is written unquoted, so for example "Important" gives
                        // "KEYWORD Important".
                        return new SendData(string.Format("KEYWORD {0}", this.Value), null);
                }

            }
        }
    }
}
