/*
 * Binds the base archiver to one library and supplies extract, compress and delete templates. The
 * library path and export names come from StringPool. The base class formats each command and
 * sends it through the command export. All three operations are built here; none is refused.
 */
using brirevo;

namespace プロデル.ファイル操作機能
{
    public class LzhArchiver : ClassicFileArchiver
    {
        internal override string DllPath()
        {
            return Resources.StringPool.GetString48();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString49();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // For 解凍, op is the archive and targetPath is the destination. Only null is replaced
            // by the default, so an empty string stays empty.
            if (folder == null)
            {
                folder = Resources.StringPool.GetString5();
            }
            return string.Format(Resources.StringPool.GetString50(),
                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            // The default options apply only when op does not name an existing file and no options
            // were given. File.Exists sees the path as passed, before SetPath, with relative paths
            // resolved against the current directory. Example: a folder path with empty options
            // gets GetString51, while an existing file keeps the empty string.
            if (!System.IO.File.Exists(op) && string.IsNullOrEmpty(folder))
            {
                folder = Resources.StringPool.GetString51();
            }
            // SetPath runs after the options are chosen, so its rewrite of op cannot affect the
            // File.Exists test above.
            SetPath(ref op, ref basePath);
            return string.Format(Resources.StringPool.GetString52(),
                                            folder, targetPath, basePath, op);
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // The folder is passed through unchanged, and from 削除 it is always GetString5.
            // SevenZipArchiver uses the same template GetString53.
            return string.Format(Resources.StringPool.GetString53(),
                folder, archivefile, filename);
        }

        internal override string FunctionName(ArchiverFunction func)
        {
            switch (func)
            {
                case ArchiverFunction.Execute:
                    return
            Resources.StringPool.GetString54();
                case ArchiverFunction.FindFirst:
                    return
            Resources.StringPool.GetString55();
                case ArchiverFunction.FindNext:
                    return
            Resources.StringPool.GetString56();
                case ArchiverFunction.GetResult:
                    return
            Resources.StringPool.GetString57();
                case ArchiverFunction.Close:
                    return
            Resources.StringPool.GetString58();
                case ArchiverFunction.CheckArchive:
                    return
            Resources.StringPool.GetString59();
                case ArchiverFunction.GetVersion2:
                    return
            Resources.StringPool.GetString60();
                case ArchiverFunction.IsRunning:
                    return
            Resources.StringPool.GetString61();
            }
            // Any value outside the eight cases yields null.
            return null;
        }
    }
}
