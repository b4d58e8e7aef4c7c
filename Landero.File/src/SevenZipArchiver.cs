/*
 * One class serves three factory uses: the flag is true for the SevenZipExe kind, and false when
 * it stands in for Zip or Iso. The flag changes only which compress template is used. Extraction,
 * deletion and the export names are identical in all three cases. The library path depends on
 * process bitness and is exposed statically so the factory can probe it before constructing.
 */
using brirevo;

namespace プロデル.ファイル操作機能
{
    public class SevenZipArchiver : ClassicFileArchiver
    {
        public SevenZipArchiver(bool sevenZip)
        {
            // CreateArchiver passes true only for ArchiverKind.SevenZipExe.
            this.sevenZip = sevenZip;
        }

        /// <summary>
        /// The flag is fixed for the instance's lifetime and read only in BuildCompressCommand.
        /// </summary>
        private bool sevenZip;

        /// <summary>
        /// This is static so that CreateArchiver can call IsLibraryAvailable before any instance
        /// exists. A 64-bit process gets GetString79 and a 32-bit process gets GetString80.
        /// </summary>
        internal static string SelectDllPath()
        {
            if (!IsX86)
            {
                return Resources.StringPool.GetString79();
            }
            return Resources.StringPool.GetString80();
        }

        internal override string DllPath()
        {
            return SelectDllPath();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString81();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // Null and empty both get GetString82, unlike the archivers that replace only null.
            if (string.IsNullOrEmpty(folder))
            {
                folder = Resources.StringPool.GetString82();
            }
            return string.Format(Resources.StringPool.GetString83(),
                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                folder = Resources.StringPool.GetString77();
            }
            SetPath(ref op, ref basePath);
            // Both templates receive the same four arguments in the same positions: {0} options,
            // {1} archive, {2} base folder, {3} entry path.
            if (sevenZip)
            {
                return string.Format(Resources.StringPool.GetString84(),
                    folder, targetPath, basePath, op);
            }
            return string.Format(Resources.StringPool.GetString85(),
                folder, targetPath, basePath, op);
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // Same delete template as LzhArchiver. The folder comes from 削除 unchanged.
            return string.Format(Resources.StringPool.GetString53(),
                folder, archivefile, filename);
        }

        internal override string FunctionName(ArchiverFunction func)
        {
            switch (func)
            {
                case ArchiverFunction.Execute:
                    return
            Resources.StringPool.GetString86();
                case ArchiverFunction.FindFirst:
                    return
            Resources.StringPool.GetString87();
                case ArchiverFunction.FindNext:
                    return
            Resources.StringPool.GetString88();
                case ArchiverFunction.GetResult:
                    return
            Resources.StringPool.GetString89();
                case ArchiverFunction.Close:
                    return
            Resources.StringPool.GetString90();
                case ArchiverFunction.CheckArchive:
                    return
            Resources.StringPool.GetString91();
                case ArchiverFunction.GetVersion2:
                    return
            Resources.StringPool.GetString92();
                case ArchiverFunction.IsRunning:
                    return
            Resources.StringPool.GetString93();
            }
            // Any value outside the eight cases yields null.
            return null;
        }
    }
}
