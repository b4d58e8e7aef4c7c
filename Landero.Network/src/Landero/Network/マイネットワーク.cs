/*
 * Lists domains, computers and shared folders on the network. Each property builds a new
 * NetworkEnumerator with the same scope, type and usage. Only the display type that selects the
 * collected entries differs between them. Every read repeats the whole enumeration, and the names
 * are copied into an array sized from GetCount.
 */
using App.Core;

namespace Landero.Network
{
    /// <summary>
    /// マイネットワークを扱う
    /// </summary>
    ///<param name="_">マイネットワークを扱う</param>
    [種類(DocUrl = "/network/mynetwork.htm")]
    [要求動作(RequireActions.クエリ実行時)]
    public class マイネットワーク : ILanderoStaticClass
    {

        /// <summary>
        /// マイネットワークの「ドメイン名」一覧を表示する
        /// </summary>
        public static string[] ドメイン一覧
        {
            get
            {
                // JobState.Pending is the display type collected for domains here.
                var en = new NetworkEnumerator(StepKind.Loading, Priority.Any, AccessFlags.Combined, JobState.Pending);
                // Sizing before the loop is safe because the constructor already finished
                // enumerating, so GetCount matches the items foreach yields.
                var strs = new string[en.GetCount()];
                int n = 0;
                foreach (string s in en)
                {
                    strs[n++] = s;
                }
                return strs;
            }
        }
        /// <summary>
        /// マイネットワークのコンピュータの一覧を表示する
        /// </summary>
        public static string[] コンピュータ一覧
        {
            get
            {
                // Only the display type differs from ドメイン一覧; JobState.Queued selects computers.
                var en = new NetworkEnumerator(StepKind.Loading, Priority.Any, AccessFlags.Combined, JobState.Queued);
                var strs = new string[en.GetCount()];
                int n = 0;
                foreach (string s in en)
                {
                    strs[n++] = s;
                }
                return strs;
            }
        }
        /// <summary>
        /// マイネットワークの共有フォルダーの一覧を表示する
        /// </summary>
        public static string[] 共有フォルダ一覧
        {
            get
            {
                // JobState.Started selects shared folders. An empty result gives a zero-length
                // array, not null.
                var en = new NetworkEnumerator(StepKind.Loading, Priority.Any, AccessFlags.Combined, JobState.Started);
                var strs = new string[en.GetCount()];
                int n = 0;
                foreach (string s in en)
                {
                    strs[n++] = s;
                }
                return strs;
            }
        }
    }
}
