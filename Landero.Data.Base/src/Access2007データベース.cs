/*
 * An OLEデータベース whose constructor only assigns プロバイダ a fixed string table entry, the same entry
 * Accessデータベース uses outside 32-bit processes.
 */
using Localization;

namespace Landero.Data
{
    ///<summary>Access2007データベースを表します</summary>
    [種類(DocUrl = "/data/db/dbaccess2007.htm")]
    public class Access2007データベース : OLEデータベース
    {
        ///<summary>Access2007データベースを初期化します</summary>
        public Access2007データベース()
        {
            this.プロバイダ = StringTable.LoadString42();
        }
    }
}
