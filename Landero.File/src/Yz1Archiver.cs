/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction and compression, and an exported name for each
 * ArchiverFunction, all from Resources.StringPool. Deletion is not offered and throws.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class Yz1Archiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString152();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString153();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default, and then options, archive and destination
			// fill arguments 0 to 2 of a format entry that AceArchiver also uses.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString50(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			// SetPath may rewrite both paths by reference first. The compress format entry is
			// shared with IshArchiver and IsoArchiver, and a null options prints as empty.
			SetPath(ref targetFile, ref basePath);
			return String.Format(Resources.StringPool.GetString154(), options, archiveFile, basePath, targetFile);
		}

		internal override string BuildDeleteCommand(string archiveFile, string targetFile, string options)
		{
			// Throws on every call, and the message starts with the DllPath value.
			throw new System.NotImplementedException(DllPath()+Resources.StringPool.GetString97());
		}
		
		internal override string FunctionName(ClassicFileArchiver.ArchiverFunction function)
		{
			switch (function) {
				case ClassicFileArchiver.ArchiverFunction.Execute:
					return Resources.StringPool.GetString155();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString156();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString157();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString158();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString159();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString160();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString161();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString162();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
