/*
 * Gives the base class one archiver library to drive. The library path, the export names and the
 * command templates all come from StringPool. The base class loads that library, builds a command
 * string with these overrides and sends it through the command export. Deletion is refused with an
 * exception before any library is loaded.
 */
using System;
using brirevo;

namespace プロデル.ファイル操作機能
{
    public class CabArchiver : ClassicFileArchiver
    {
        internal override string DllPath()
        {
            return Resources.StringPool.GetString94();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString95();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // 解凍 passes the archive path as op and the destination as targetPath, so the template
            // gets {0}=options, {1}=archive, {2}=destination. Only null is replaced by the pooled
            // default; an empty string is kept as given.
            if (folder == null)
            {
                folder = Resources.StringPool.GetString5();
            }
            return string.Format(Resources.StringPool.GetString65(),
                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            // Null or empty options both fall back to GetString77, the same default used by
            // SevenZipArchiver and Zip32jArchiver.
            if (string.IsNullOrEmpty(folder))
            {
                folder = Resources.StringPool.GetString77();
            }
            // SetPath may rewrite the entry path and the base folder before formatting. The
            // template then gets {0}=options, {1}=archive, {2}=base folder, {3}=entry path.
            SetPath(ref op, ref basePath);
            return string.Format(Resources.StringPool.GetString96(),
                folder, targetPath, basePath, op);
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // This throws inside 削除 before ExecuteCommand runs, so the caller receives a
            // NotImplementedException rather than a LanderoException.
            throw new NotImplementedException(DllPath() + Resources.StringPool.GetString97());
        }

        internal override string FunctionName(ArchiverFunction func)
        {
            switch (func)
            {
                case ArchiverFunction.Execute:
                    return
            Resources.StringPool.GetString98();
                case ArchiverFunction.FindFirst:
                    return
            Resources.StringPool.GetString99();
                case ArchiverFunction.FindNext:
                    return
            Resources.StringPool.GetString100();
                case ArchiverFunction.GetResult:
                    return
            Resources.StringPool.GetString101();
                case ArchiverFunction.Close:
                    return
            Resources.StringPool.GetString102();
                case ArchiverFunction.CheckArchive:
                    return
            Resources.StringPool.GetString103();
                case ArchiverFunction.GetVersion2:
                    return
            Resources.StringPool.GetString104();
                case ArchiverFunction.IsRunning:
                    return
            Resources.StringPool.GetString105();
            }
            // Any value outside the eight cases maps to null, which is then used as the export
            // name to look up.
            return null;
        }
    }
}
