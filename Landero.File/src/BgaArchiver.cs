/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction, compression and deletion, and an exported name for each
 * ArchiverFunction. All of these are read from Resources.StringPool.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class BgaArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString183();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString184();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default. The format then receives options, archive
			// and destination as arguments 0 to 2, and it is the same entry AceArchiver uses.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString50(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// SetPath may rewrite both paths by reference before formatting, in the order options,
			// archive, base path, target. HkiArchiver shares this format entry, and a null options
			// prints as empty.
			SetPath(ref targetFile, ref basePath);
			return String.Format(Resources.StringPool.GetString52(), options, archiveFile, basePath, targetFile);
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			// Uses the same delete format as AceArchiver and HkiArchiver. A null options is
			// formatted as empty text.
			return String.Format(Resources.StringPool.GetString53(), options, archiveFile, targetFile);
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString185();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString186();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString187();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString188();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString189();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString190();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString191();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString192();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
