/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction and deletion, and an exported name for each
 * ArchiverFunction. All of these are read from Resources.StringPool, so the text itself is changed
 * there.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class AceArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString203();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString204();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options is replaced by a pooled default. The pooled format then receives
			// options, archive and destination as arguments 0, 1 and 2, and the same format entry
			// also serves BgaArchiver, HkiArchiver and others.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString50(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// Compression is not offered for this format: every call throws, and the message
			// starts with the DllPath value.
			throw new System.NotImplementedException(DllPath()+Resources.StringPool.GetString66());
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			// No default is applied here, so String.Format writes a null options as empty text.
			// This format entry is shared with BgaArchiver and HkiArchiver.
			return String.Format(Resources.StringPool.GetString53(), options, archiveFile, targetFile);
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString205();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString206();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString207();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString208();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString209();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString210();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString211();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString212();
				default:
					break;
			}
			// Any ArchiverFunction value without a case gets null.
			return null;
		}
	}
}
