/*
 * Drives one library whose path depends on process bitness, and supplies the extract and compress
 * templates plus the export names, all from StringPool. Deletion throws before any library is
 * loaded.
 */
using System;
using brirevo;
using Landero;

namespace プロデル.ファイル操作機能
{
    public class RarArchiver : ClassicFileArchiver
    {
        internal override string DllPath()
        {
            // A 64-bit process gets GetString106 and a 32-bit process gets GetString107. A process
            // cannot load a library of the other bitness, so each path must match it.
            if (!IsX86)
            {
                return Resources.StringPool.GetString106();
            }
            return Resources.StringPool.GetString107();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString108();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // This uses extract template GetString50, the same as LzhArchiver. Only null takes the
            // default.
            if (folder == null)
            {
                folder = Resources.StringPool.GetString5();
            }
            return string.Format(Resources.StringPool.GetString50(),
                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            // No default is substituted here. string.Format renders a null folder as an empty
            // string, and an empty folder stays empty. The template is GetString78, shared with
            // Zip32jArchiver.
            SetPath(ref op, ref basePath);
            return string.Format(Resources.StringPool.GetString78(),
            folder, targetPath, basePath, op);
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // This throws inside 削除 before any command is sent, so the caller gets a
            // NotImplementedException rather than a LanderoException.
            throw new NotImplementedException(DllPath() + Resources.StringPool.GetString97());
        }

        internal override string FunctionName(ArchiverFunction func)
        {
            switch (func)
            {
                case ArchiverFunction.Execute:
                    return
            Resources.StringPool.GetString109();
                case ArchiverFunction.FindFirst:
                    return
            Resources.StringPool.GetString110();
                case ArchiverFunction.FindNext:
                    return
            Resources.StringPool.GetString111();
                case ArchiverFunction.GetResult:
                    return
            Resources.StringPool.GetString112();
                case ArchiverFunction.Close:
                    return
            Resources.StringPool.GetString113();
                case ArchiverFunction.CheckArchive:
                    return
            Resources.StringPool.GetString114();
                case ArchiverFunction.GetVersion2:
                    return
            Resources.StringPool.GetString115();
                case ArchiverFunction.IsRunning:
                    return
            Resources.StringPool.GetString116();
            }
            return null;
        }
    }
}
