/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction, compression and deletion, and an exported name for each
 * ArchiverFunction. All of these are read from Resources.StringPool.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class HkiArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString193();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString194();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default before options, archive and destination fill
			// arguments 0 to 2. AceArchiver and BgaArchiver use the same format entry.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString50(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// SetPath may rewrite both paths by reference before formatting, in the order options,
			// archive, base path, target. BgaArchiver shares this format entry, and a null options
			// prints as empty.
			SetPath(ref targetFile, ref basePath);
			return String.Format(Resources.StringPool.GetString52(), options, archiveFile, basePath, targetFile);
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			// Uses the same delete format as AceArchiver and BgaArchiver. A null options is
			// formatted as empty text.
			return String.Format(Resources.StringPool.GetString53(), options, archiveFile, targetFile);
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString195();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString196();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString197();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString198();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString199();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString200();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString201();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString202();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
