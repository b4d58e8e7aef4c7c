namespace brirevo {
	/// <summary>
	/// ファイルフォルダリストで返すパスの形式を表します。
	/// </summary>
	public enum FileFolderListResult {
		/// <summary>
		/// ファイル名のみ。
		/// </summary>
		NameOnly = 0,
		/// <summary>
		/// フルパス。
		/// </summary>
		FullPath = 1
	}
}
