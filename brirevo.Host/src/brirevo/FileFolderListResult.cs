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
		FullPath = 1,
		/// <summary>
		/// ファイル名のみ（NameOnly と同じ）。
		/// </summary>
		FileName = NameOnly,
		/// <summary>
		/// ファイルのみを、起点のフォルダからの相対名で（NameOnly と同じ）。
		/// </summary>
		FilesOnly = NameOnly,
		/// <summary>
		/// 下位のフォルダまで、起点のフォルダからの相対名で（NameOnly と同じ）。
		/// </summary>
		Full = NameOnly,
		/// <summary>
		/// フルパス（FullPath と同じ）。
		/// </summary>
		FileFullPath = FullPath,
		/// <summary>
		/// フルパス（FullPath と同じ）。
		/// </summary>
		FileWithPath = FullPath
	}
}
