/*
 * Defines what an archiver does: compress into, extract from, list, and delete entries in an
 * archive file.
 */
namespace プロデル.ファイル操作機能
{
	/// <summary>
	/// 書庫ファイルを圧縮、解凍、一覧、削除するアーカイバです（ClassicFileArchiver と 標準Zipアーカイバ）。
	/// </summary>
	public interface IFileArchiver
	{
		/// <summary>
		/// The returned exit code reaches callers unchanged.
		/// </summary>
		int 圧縮(string 対象ファイル, string 書庫パス, string 基本パス, IArchiverOptions archiverOptions);

		int 解凍(string 書庫パス, string 展開先, IArchiverOptions archiverOptions);

		書庫項目型[] GetFileList(string 書庫パス, string wildcard);

		bool CanAcceptArchive(string filename);

		void 削除(string 書庫パス, string 対象ファイル);
	}
}
