/*
 * Supplies the format-specific values that ClassicFileArchiver asks for: a library path chosen by
 * process bitness, its entry point name, command text for extraction and compression, and an
 * exported name for each ArchiverFunction. Compression picks default options from the archive
 * name. Deletion throws.
 */
using System;

namespace プロデル.ファイル操作機能
{
	public class TarArchiver : ClassicFileArchiver
	{
		internal override string DllPath()
		{
			// ClassicFileArchiver.IsX86 selects between two pooled library paths: one when it is
			// false, the other when it is true.
			if (!ClassicFileArchiver.IsX86)
				return Resources.StringPool.GetString128();
			return Resources.StringPool.GetString129();
		}
		
		internal override string EntryPointName()
		{
			return Resources.StringPool.GetString130();
		}

		internal override string BuildExtractCommand(string archiveFile, string destination, string options)
		{
			// A null options becomes a pooled default before options, archive and destination fill
			// arguments 0 to 2.
			if (options == null) options = Resources.StringPool.GetString5();
			return String.Format(Resources.StringPool.GetString50(), options, archiveFile, destination);
		}
		
		internal override string BuildCompressCommand(string targetFile, string archiveFile, string basePath, string options)
		{
			SetPath(ref targetFile, ref basePath);
			// The default options are used only when options is null and archiveFile does not end
			// with the pooled suffix, compared case-insensitively in the current culture. A name
			// that ends with that suffix keeps null options, which prints as empty, and options
			// supplied by the caller are never replaced. Because EndsWith is called on
			// archiveFile, it must not be null when options is null.
			if (options == null && !archiveFile.EndsWith(Resources.StringPool.GetString131(), StringComparison.CurrentCultureIgnoreCase))
				options = Resources.StringPool.GetString132();
			return String.Format(Resources.StringPool.GetString133(), options, archiveFile, basePath, targetFile);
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
					return Resources.StringPool.GetString134();
				case ClassicFileArchiver.ArchiverFunction.FindFirst:
					return Resources.StringPool.GetString135();
				case ClassicFileArchiver.ArchiverFunction.FindNext:
					return Resources.StringPool.GetString136();
				case ClassicFileArchiver.ArchiverFunction.GetResult:
					return Resources.StringPool.GetString137();
				case ClassicFileArchiver.ArchiverFunction.Close:
					return Resources.StringPool.GetString138();
				case ClassicFileArchiver.ArchiverFunction.CheckArchive:
					return Resources.StringPool.GetString139();
				case ClassicFileArchiver.ArchiverFunction.GetVersion2:
					return Resources.StringPool.GetString140();
				case ClassicFileArchiver.ArchiverFunction.IsRunning:
					return Resources.StringPool.GetString141();
				default:
					break;
			}
			// Values without a case return null.
			return null;
		}
	}
}
