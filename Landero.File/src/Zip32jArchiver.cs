/*
 * Drives the library whose pooled path CreateArchiver probes when preferZip32j is set, and builds
 * extract, compress and delete commands for it. It shares export names and the extract and delete
 * templates with UnZipArchiver, and the compress template with RarArchiver. SetPath normalises
 * paths before compression.
 */
using brirevo;

namespace プロデル.ファイル操作機能
{
    public class Zip32jArchiver : ClassicFileArchiver
    {
        internal const string DllName = "zip32j.dll";

        internal override string DllPath()
        {
            // This is the same GetString33 the factory probes, so a successful probe means this
            // load should also find the file.
            return Resources.StringPool.GetString33();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString76();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // Null and empty both fall back to GetString5, the same value 削除 passes as options.
            if (string.IsNullOrEmpty(folder))
            {
                folder = Resources.StringPool.GetString5();
            }
            return string.Format(Resources.StringPool.GetString65(),
                                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                // The GetString77 default is shared with CabArchiver and SevenZipArchiver.
                folder = Resources.StringPool.GetString77();
            }
            // SetPath may split op into a base folder and file name, or fill basePath with the
            // current directory, before the template sees them.
            SetPath(ref op, ref basePath);
            return string.Format(Resources.StringPool.GetString78(),
                                            folder, targetPath, basePath, op);
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // The folder is passed through unchanged from 削除.
            return string.Format(Resources.StringPool.GetString67(),
                                    folder, archivefile, filename);
        }

        internal override string FunctionName(ArchiverFunction func)
        {
            switch (func)
            {
                case ArchiverFunction.Execute:
                    return
            Resources.StringPool.GetString68();
                case ArchiverFunction.FindFirst:
                    return
            Resources.StringPool.GetString69();
                case ArchiverFunction.FindNext:
                    return
            Resources.StringPool.GetString70();
                case ArchiverFunction.GetResult:
                    return
            Resources.StringPool.GetString71();
                case ArchiverFunction.Close:
                    return
            Resources.StringPool.GetString72();
                case ArchiverFunction.CheckArchive:
                    return
            Resources.StringPool.GetString73();
                case ArchiverFunction.GetVersion2:
                    return
            Resources.StringPool.GetString74();
                case ArchiverFunction.IsRunning:
                    return
            Resources.StringPool.GetString75();
            }
            // Any value outside the eight cases yields null.
            return null;
        }
    }
}
