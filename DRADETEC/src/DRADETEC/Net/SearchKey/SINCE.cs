/*
 * Builds a SINCE search key from a date, written as day-month-year text that never needs literal
 * data.
 */
using System;

namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_SINCE
    /// </summary>
    public class SINCE : SearchKeyBase
    {
        public DateTime Value { get; private set; }
        public SINCE(DateTime value)
        {
            this.Value = value;
            // Date text is plain ASCII, so IsNegated is always false here.
            this.IsNegated = false;
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        internal override SendData BuildSince(SearchKeyBase.GetCommandMethod literalInsert)
        {
            return new SendData(string.Format("SINCE {0}", this.GetRCF822Date(this.Value)),null);
        }

        private string GetRCF822Date(DateTime date)
        {
            // The "r" format is "ddd, dd MMM yyyy HH:mm:ss GMT". After splitting on spaces,
            // elements 1 to 3 are the day, the month and the year, which are joined as
            // "dd-MMM-yyyy".
            string[] tmpstr = date.ToString("r").Split(new char[] { ' ' });
            return string.Format("{0}-{1}-{2}", tmpstr[1], tmpstr[2], tmpstr[3]);
        }
    }
}
