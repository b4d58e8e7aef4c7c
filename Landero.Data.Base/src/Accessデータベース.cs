/*
 * An OLEデータベース whose constructor picks プロバイダ by process bitness: one string table entry when
 * pointers are 4 bytes, otherwise the entry Access2007データベース uses.
 */
using System;
using Localization;

namespace Landero.Data
{

    ///<summary>Accessデータベースを表します</summary>
    [種類(DocUrl = "/data/db/dbaccess.htm")]
    public class Accessデータベース : OLEデータベース
    {
        ///<summary>Accessデータベースを初期化します</summary>
        public Accessデータベース()
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one.
            if (IntPtr.Size == 4)
            {
                this.プロバイダ = StringTable.LoadString41();
            }
            else
            {
                this.プロバイダ = StringTable.LoadString42();
            }
        }
    }
}
