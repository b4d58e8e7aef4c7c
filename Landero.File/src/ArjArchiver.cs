/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction and compression, and an exported name for each
 * ArchiverFunction, all read from Resources.StringPool. Deletion is not offered and throws.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class ArjArchiver : ClassicFileArchiver
	{

		internal override string DllPath()
		{
			return Resources.StringPool.GetString142();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString143();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default before the format receives options, archive
			// and destination as arguments 0 to 2. This format entry is also used by GcaArchiver.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString119(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// SetPath takes both paths by reference and may rewrite them before they are
			// formatted. The arguments follow the order options, archive, base path, target, and a
			// null options is not defaulted, so it prints as empty.
			SetPath(ref targetFile, ref basePath);
			return String.Format(Resources.StringPool.GetString78(), options, archiveFile, basePath, targetFile);
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			throw new System.NotImplementedException(DllPath()+Resources.StringPool.GetString97());
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString144();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString145();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString146();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString147();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString148();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString149();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString150();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString151();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
