namespace brirevo {
	public partial class FileUtils {
		/// <summary>拡張子の区切り文字。</summary>
		private const char ExtensionDelimiter = '.';
	}
}
