/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, extraction command text, and an exported name for each ArchiverFunction, all from
 * Resources.StringPool. Compression and deletion are not offered and both throw.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class GcaArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString117();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString118();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default, and the format receives options, archive
			// and destination as arguments 0 to 2. This format entry is shared with ArjArchiver.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString119(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// Throws on every call. The message joins the DllPath value with a pooled text, which
			// is a different one from the deletion message below.
			throw new System.NotImplementedException(DllPath()+Resources.StringPool.GetString66());
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			throw new System.NotImplementedException(DllPath()+Resources.StringPool.GetString97());
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString120();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString121();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString122();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString123();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString124();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString125();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString126();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString127();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
