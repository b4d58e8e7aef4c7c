/*
 * Builds "OR a b" from two search keys. The constructor carries the children's flags up, and
 * BuildOr orders the children so that only the second one's Data survives. The first child's
 * SendData is turned into text by literalInsert before it is put into the string.
 */
namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_OR
    /// </summary>
    public class OR : SearchKeyBase
    {
        public SearchKeyBase Search1 { get; private set; }
        public SearchKeyBase Search2 { get; private set; }

        public OR(SearchKeyBase search1, SearchKeyBase search2)
        {
            this.Search1 = search1;
            this.Search2 = search2;

            // If either child has IsNegated set, the OR has it too, so an outer combination knows
            // it has pending data.
            if( this.Search1.IsNegated || this.Search2.IsNegated)
            {
                this.IsNegated = true;
            }

            if( this.Search1.IsLiteral && this.Search2.IsLiteral)
            {
                this.IsLiteral = true;
            }
        }

        /// <summary>
        /// 検索キーを作る
        /// </summary>
        override internal SendData BuildOr(SearchKeyBase.GetCommandMethod literalInsert)
        {
            SearchKeyBase[] s;
            // A Search1 with IsNegated is moved to second place. If both children have it, Search2
            // stays first and goes through literalInsert.
            if (this.Search1.IsNegated)
            {
                s = new SearchKeyBase[] { this.Search2, this.Search1 };
            }
            else
            {
                s = new SearchKeyBase[] { this.Search1, this.Search2 };
            }

            // literalInsert takes the first child's SendData and returns the text that stands for
            // it, so that child's Data is not part of the result.
            string strSearch1 = literalInsert(s[0].BuildCommand(literalInsert));
            SendData strSearch2 = s[1].BuildCommand(literalInsert);
            // For example, "SEEN" and "TEXT {3}" give "OR SEEN TEXT {3}", and the three bytes stay
            // in Data.
            return new SendData( string.Format("OR {0} {1}",strSearch1, strSearch2.Text), strSearch2.Data);
        }
    }
}
