/*
 * Exposes two script verbs that pass a raw MCI command string to Internals.MciCommand. 命令 throws a
 * LanderoException carrying GetLastError text when Send returns false, and 取得 returns the query
 * reply unchanged.
 */
using System.Windows.Forms;
using Internals;
using brirevo;

namespace Landero.Multimedia
{
    [種類(DocUrl = "/plugins/multimedia/mci.htm")]
    [メインスレッド]
    public class メディア制御:ILanderoStaticClass, ILanderoClass
    {
        /// <summary>
        /// MCIへ命令を送信します。
        /// </summary>
        [自分("へ")]
        public void 命令([を] string MCI命令)
        {
            if (Internals.MciCommand.Send(MCI命令) == false)
                throw new LanderoException(Internals.MciCommand.GetLastError());
        }

        /// <summary>
        /// MCIから状態を返信します。
        /// </summary>
        [自分から]
        public string 取得([を] string MCI命令)
        {
            return Internals.MciCommand.Query(MCI命令);
        }
    }
}
