/*
 * Tracks forms so a host can close them all when a script ends, by working through the OpenForms
 * list that other code fills.
 */
namespace Landero.CoreLibrary
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// フォーム管理サービスを表します。
    /// </summary>
    /// <remarks>
    /// 実行用ホストからスクリプト終了時にフォームを閉じることをサポートするために、このサービスを追加/スタートできます。
    /// </remarks>
    public class FormManageSerivce : IRdrHostWatcherService
    {
        #region メンバ

        /// <summary>
        /// 管理下にあるフォームをすべて閉じます。
        /// </summary>
        public void Close()
        {
            // The loop ends only once each Close call takes that form out of OpenForms, since
            // nothing here removes it.
            while (this.OpenForms.Count > 0)
            {
                this.OpenForms[0].Close();
            }
        }
        internal List<Form> OpenForms = new List<Form>();

        #endregion メンバ
    }
}
