/*
 * Loads a dataset from an XML file and returns a new instance, rather than filling an existing
 * one.
 */
using Landero.Data;

namespace Landero.Data
{
    /// <summary>
    /// データセットの管理
    /// </summary>
    [種類(DocUrl = "/data/db/datasetmanager.htm")]
    public class データセット管理 : ILanderoGlobalClass
    {
        /// <summary>
        /// XMLからデータセットを読み込む
        /// </summary>
        /// <param name="ファイル名">読み込むファイル名</param>
        /// <returns>新しいデータセット</returns>
        public データセット データセットを読み込む([から]string ファイル名)
        {
            var 新 = new データセット();
            // Nothing here catches errors from ReadXml, so they reach the caller.
            新.ReadXml(ファイル名);
            return 新;
        }
    }
}
