/*
 * Drives one library for extraction, listing and deletion, with the library path chosen by process
 * bitness and exposed statically for the factory's probe. Export names and the extract and delete
 * templates match Zip32jArchiver's. Compression is refused outright.
 */
using brirevo;

namespace プロデル.ファイル操作機能
{
    public class UnZipArchiver : ClassicFileArchiver
    {
        /// <summary>
        /// This is static so CreateArchiver can probe the library before constructing an instance.
        /// A 64-bit process gets GetString62 and a 32-bit process gets GetString63.
        /// </summary>
        internal static string SelectDllPath()
        {
            if (!IsX86)
            {
                return Resources.StringPool.GetString62();
            }
            return Resources.StringPool.GetString63();
        }

        internal override string DllPath()
        {
            return SelectDllPath();
        }

        internal override string EntryPointName()
        {
            return Resources.StringPool.GetString64();
        }

        internal override string BuildExtractCommand(string op, string targetPath, string folder)
        {
            // Only null is replaced, so an empty options string is kept.
            if (folder == null)
            {
                folder = Resources.StringPool.GetString5();
            }
            return string.Format(Resources.StringPool.GetString65(),
                folder, op, targetPath);
        }

        internal override string BuildCompressCommand(string op, string targetPath, string basePath, string folder)
        {
            // This always throws, so 圧縮 on this archiver fails before the library is loaded and
            // before SetPath runs.
            throw new System.NotImplementedException(SelectDllPath() + Resources.StringPool.GetString66());
        }

        internal override string BuildDeleteCommand(string archivefile, string filename, string folder)
        {
            // Delete template GetString67 is shared with Zip32jArchiver, with {0} options, {1}
            // archive, {2} entry name.
            return string.Format(Resources.StringPool.GetString67(),
                    folder, archivefile, filename);
        }

        /// <summary>
        /// Export names GetString68 to GetString75 are the same as Zip32jArchiver's, so both
        /// libraries are called through one set of export names.
        /// </summary>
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
            return null;
        }
    }
}
