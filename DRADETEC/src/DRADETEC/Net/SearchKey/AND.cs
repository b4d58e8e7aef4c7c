/*
 * Puts two search keys side by side with one space between them, which an IMAP SEARCH reads as
 * both must match. The constructor carries the children's IsNegated and IsLiteral flags up to the
 * pair. BuildAnd orders the children so that only the second one's Data is passed on.
 */
namespace DRADETEC.Net.SearchKey
{
    /// <summary>
    /// 指定キー_AND
    /// </summary>
    public class AND : SearchKeyBase
    {
        public SearchKeyBase Search1 { get; private set; }
        public SearchKeyBase Search2 { get; private set; }


        public AND(SearchKeyBase search1, SearchKeyBase search2)
        {
            this.Search1 = search1;
            this.Search2 = search2;

            // If either child has IsNegated set, the pair has it too, so an enclosing AND, OR or
            // NOT treats the pair as a child with pending data.
            if (this.Search1.IsNegated || this.Search2.IsNegated)
            {
                this.IsNegated = true;
            }

            if (this.Search1.IsLiteral && this.Search2.IsLiteral)
            {
                this.IsLiteral = true;
            }
        }

        internal override SendData BuildAnd(SearchKeyBase.GetCommandMethod literalInsert)
        {

            SearchKeyBase[] s;
            // When Search1 has IsNegated it is moved to second place. If both children have it,
            // Search2 stays first and goes through literalInsert.
            if (this.Search1.IsNegated)
            {
                s = new SearchKeyBase[] { this.Search2, this.Search1 };
            }
            else
            {
                s = new SearchKeyBase[] { this.Search1, this.Search2 };
            }


            // literalInsert receives the first child's whole SendData and returns the text that
            // stands in for it, so that child's Data does not reach the result.
            string strSearch1 = literalInsert(s[0].BuildCommand(literalInsert));
            SendData strSearch2 = s[1].BuildCommand(literalInsert);
            // For example, "SUBJECT \"a\"" and "BODY {4}" give "SUBJECT \"a\" BODY {4}", and the
            // four bytes stay in Data.
            return new SendData(string.Format("{0} {1}", strSearch1, strSearch2.Text), strSearch2.Data);
        }

    }
}
