using Landero.Model.Statement;

namespace Landero.Model
{
    /// <summary>
    /// メタ構文情報の格納クラスです。
    /// </summary>
    public class ReferedPlugin
    {
        /// <summary>
        /// プラグインのファイル名です。
        /// </summary>
        public readonly string FileName;

        /// <summary>
        /// プラグイン内のメタ情報ステートメント。
        /// </summary>
        public readonly MetaStatement Meta;

        /// <summary>
        /// プラグインの参照情報を作成します。
        /// </summary>
        /// <param name="filename">プラグインのファイル名。</param>
        /// <param name="meta">プラグイン内のメタ情報ステートメント。</param>
        public ReferedPlugin(string filename, MetaStatement meta)
            : this(filename)
        {
            // Chains to the single-argument constructor so that the file name is set first.
            Meta = meta;
        }

        /// <summary>
        /// プラグインの参照情報を作成します。
        /// </summary>
        /// <param name="filename">プラグインのファイル名。</param>
        public ReferedPlugin(string filename)
        {
            FileName = filename;
        }
    }
}
