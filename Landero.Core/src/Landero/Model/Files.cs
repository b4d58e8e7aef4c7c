namespace Landero.Core
{
    /// <summary>
    /// Landero が扱うファイルの種類 (拡張子) です。
    /// </summary>
    public static class Files
    {
        /// <summary>
        /// プロジェクトファイルの拡張子 (小文字、「.」付き) です。
        /// 元の値はこのリポジトリのどこにも残っていないので、失われた文字列の印になります。
        /// </summary>
        public static readonly string Project = global::Resources.StringTable.Marker("Files.Project");
    }
}
