/*
 * Sets the OLE DB engine's provider to Jet 4.0 so Access mdb files open through the inherited
 * connection logic.
 */
using System.Data.OleDb;

namespace Landero.Data
{
    /// <summary>
    /// Microsoft JET経由でAccessデータベース(mdbファイル)へデータベースへ接続し、オブジェクトを操作します。
    /// </summary>
    [Landero.種類(DocUrl = "html/data/db/dbaccess.htm")]
    public class Accessデータベース : OLEデータベース
    {
        public Accessデータベース()
        {
            this.プロバイダ = "Microsoft.Jet.OLEDB.4.0";
        }
    }
}
