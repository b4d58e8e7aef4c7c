/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path, its entry
 * point name, command text for extraction and compression, and an exported name for each
 * ArchiverFunction, all from Resources.StringPool. Deletion is not offered and throws.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class IsoArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			return Resources.StringPool.GetString163();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString164();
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
			// shared with IshArchiver and Yz1Archiver, and a null options prints as empty.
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
					return Resources.StringPool.GetString165();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString166();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString167();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString168();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString169();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString170();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString171();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString172();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
