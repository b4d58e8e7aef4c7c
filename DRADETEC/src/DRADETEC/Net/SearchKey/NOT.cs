/*
 * Puts NOT in front of another search key. The IsNegated and IsLiteral flags are copied from the
 * inner key, and any Data the inner key produced is kept.
 */
namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_NOT
    /// </summary>
    public class NOT : SearchKeyBase
    {
        public SearchKeyBase Search { get; private set; }

        public NOT(SearchKeyBase search)
        {
            this.Search = search;
            // The flags are copied from the inner key, so an enclosing AND or OR orders this key
            // the same way it would order the inner one.
            this.IsNegated = this.Search.IsNegated;
            this.IsLiteral = this.Search.IsLiteral;
        }

        internal override SendData BuildNot(SearchKeyBase.GetCommandMethod literalInsert)
        {
            SendData s = this.Search.BuildCommand(literalInsert);
            // Only a prefix is added, so the inner key's Data passes through unchanged.
            return new SendData(string.Format("NOT {0}", s.Text),s.Data);
        }
    }
}
