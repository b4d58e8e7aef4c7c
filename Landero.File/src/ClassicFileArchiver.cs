/*
 * Drives native archiver libraries, which are loaded with LoadLibrary and called through delegates
 * built from GetProcAddress, and chooses which wrapper serves a given archive path. Subclasses
 * supply the library path, the export names and the command templates. The public operations
 * format a command from these and pass it to ExecuteCommand. GetFileList instead runs an open,
 * find-first, find-next, get-result, close sequence on a single loaded module. No module handle is
 * kept in a field: each operation loads the library inside the call and releases it there, and the
 * Invoke helpers only borrow a handle they are given.
 */
using brirevo;
using Landero;
using Resources;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;

namespace プロデル.ファイル操作機能
{
    /// <summary>
    /// アーカイバDLLを読み込んで書庫を操作するアーカイバの基底クラス。
    /// </summary>
    [種類(LoadMode = ClassLoadMode.Lazy)]
    public abstract class ClassicFileArchiver : IFileArchiver, ILanderoClass
    {
        [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(
        [MarshalAs(UnmanagedType.LPTStr)] string lpFileName     // ディレクトリ付きのファイル名
        );

        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        private static extern bool FreeLibrary(
        IntPtr hModule      // DLL モジュールのハンドル
        );


        /// <summary>
        /// Export names are byte strings, so the name is marshalled as ANSI. ExactSpelling stops
        /// the marshaller from searching for an A or W suffixed variant.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr GetProcAddress(
            IntPtr hModule,     // DLL モジュールのハンドル
            [MarshalAs(UnmanagedType.LPStr)] string lpProcName    // 関数名
        );




        /// <summary>
        /// The command export takes a window handle, a command line, an output buffer and the
        /// buffer size. Strings are marshalled as ANSI, so paths are converted to the system code
        /// page before the library sees them.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        delegate int ExecuteCommandDelegate(
            IntPtr hModule,
            [MarshalAs(UnmanagedType.LPStr)] string lpCommand,
            [MarshalAs(UnmanagedType.LPStr)] StringBuilder lpBuffer,
            uint ulBufferSize);

        /// <summary>
        /// A bool return is marshalled from a 4-byte Win32 BOOL, where any nonzero value becomes
        /// true.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate bool IsRunningDelegate();

        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int GetVersionDelegate();

        /// <summary>
        /// Rewrites the entry path and base folder in place through ref before a compress command
        /// is formatted. When a base folder is given, it is kept unchanged. In that case only an
        /// entry path with no file name part gets the pooled suffix: for example, "docs\" has an
        /// empty Path.GetFileName, so the suffix is appended.
        /// </summary>
        protected void SetPath(ref string targetPath, ref string basePath)
        {
            if (!string.IsNullOrEmpty(basePath))
            {
                if (Path.GetFileName(targetPath).Length == 0)
                {
                    targetPath = targetPath + StringPool.GetString2();
                }
                return;
            }

            // With no base folder, the second character of targetPath decides the branch. On a
            // match, the folder part becomes the base and only the file name stays in targetPath.
            // targetPath needs at least two characters here, or Substring throws
            // ArgumentOutOfRangeException.
            if (targetPath.Substring(1, 1) == StringPool.GetString34())
            {
                basePath = FileUtils.YenSuffix(Path.GetDirectoryName(targetPath));
                targetPath = Path.GetFileName(targetPath);
                if (targetPath.Length == 0) //ドライブしか指定されていない場合
                {
                    targetPath = StringPool.GetString2();
                }
            }
            else
            {
                // The working directory is process-wide, so the base folder depends on whatever it
                // is at the moment of the call.
                basePath = FileUtils.YenSuffix(Directory.GetCurrentDirectory());
            }
        }


        public static bool IsX86
        {
            get
            {
                // A 4-byte pointer means a 32-bit process: 4*8=32 gives true, while 8*8=64 gives
                // false. Subclasses use this to choose a library path, and zipLoadLibrary uses it
                // to choose a hint in its message.
                return IntPtr.Size * 8 == 32;
            }
        }

        //dll name
        internal abstract string DllPath();
        //function name
        internal abstract string EntryPointName();

        internal abstract string BuildCompressCommand(string op, string targetPath, string basePath, string folder);

        internal abstract string BuildExtractCommand(string op, string targetPath, string folder);

        internal abstract string BuildDeleteCommand(string archivefile, string filename, string folder);

        /// <summary>
        /// Maps each ArchiverFunction value to the export name in that subclass's library.
        /// </summary>
        internal abstract string FunctionName(ArchiverFunction func);

        /// <summary>
        /// 書庫ファイルの拡張子から対応するアーカイバを作成する。
        /// 拡張子から判断できない場合は、各アーカイバに書庫を扱えるか問い合わせる
        /// </summary>
        internal static IFileArchiver CreateArchiver(string filename, bool preferZip32j, bool useArchiverDll)
        {
            // The extension is compared with pooled strings using ordinal ==, in the order
            // written, so the first match wins. Letter case must match what OnlyExtension returns.
            // Tar and Bga each accept several extensions.
            string extension = FileUtils.OnlyExtension(filename);
            ArchiverKind kind;
            if (extension == StringPool.GetString10())
            {
                kind = ArchiverKind.Lzh;
            }
            else if (extension == StringPool.GetString12())
            {
                kind = ArchiverKind.Zip;
            }
            else if (extension == StringPool.GetString13())
            {
                kind = ArchiverKind.Cab;
            }
            else if (extension == StringPool.GetString15())
            {
                kind = ArchiverKind.Rar;
            }
            else if (extension == StringPool.GetString17())
            {
                kind = ArchiverKind.Gca;
            }
            else if (extension == StringPool.GetString20())
            {
                kind = ArchiverKind.Arj;
            }
            else if (extension == StringPool.GetString21())
            {
                kind = ArchiverKind.Yz1;
            }
            else if (extension == StringPool.GetString27())
            {
                kind = ArchiverKind.SevenZipExe;
            }
            else if (extension == StringPool.GetString22())
            {
                kind = ArchiverKind.Iso;
            }
            else if (extension == StringPool.GetString11())
            {
                kind = ArchiverKind.Ish;
            }
            else if (extension == StringPool.GetString14() || extension == StringPool.GetString16()
                || extension == StringPool.GetString23() || extension == StringPool.GetString24()
                || extension == StringPool.GetString28() || extension == StringPool.GetString29()
                || extension == StringPool.GetString30() || extension == StringPool.GetString31()
                || extension == StringPool.GetString32())
            {
                kind = ArchiverKind.Tar;
            }
            else if (extension == StringPool.GetString18() || extension == StringPool.GetString19())
            {
                kind = ArchiverKind.Bga;
            }
            else if (extension == StringPool.GetString25())
            {
                kind = ArchiverKind.Hki;
            }
            else if (extension == StringPool.GetString26())
            {
                kind = ArchiverKind.Ace;
            }
            else
            {
                kind = ArchiverKind.None;
            }

            // A recognised extension is trusted as it is; no library is asked whether it can
            // actually read the file.
            if (kind != ArchiverKind.None)
            {
                return CreateArchiver(kind, preferZip32j, useArchiverDll);
            }

            // Otherwise each kind except None is tried in ascending enum order, Lzh first and Ace
            // last, always with preferZip32j false, and the first archiver that accepts the file
            // wins. A library that fails to load answers false and the loop moves on. A library
            // lacking the check export makes CanAcceptArchive throw, which ends the loop.
            foreach (ArchiverKind candidate in Enum.GetValues(typeof(ArchiverKind)))
            {
                if (candidate != ArchiverKind.None)
                {
                    IFileArchiver archiver = CreateArchiver(candidate, false, useArchiverDll);
                    if (archiver != null && archiver.CanAcceptArchive(filename))
                    {
                        return archiver;
                    }
                }
            }
            return null;
        }

        private static IFileArchiver CreateArchiver(ArchiverKind kind, bool preferZip32j, bool useArchiverDll)
        {
            switch (kind)
            {
                case ArchiverKind.Lzh:
                    return new LzhArchiver();
                case ArchiverKind.Zip:
                    // When useArchiverDll is set, SevenZipArchiver's library is used whenever it
                    // loads; otherwise preferZip32j decides which one other library is probed. If
                    // preferZip32j is true and its library is missing, UnZipArchiver's library is
                    // not tried. Every failed probe ends at 標準Zipアーカイバ.
                    if (useArchiverDll)
                    {
                        if (IsLibraryAvailable(SevenZipArchiver.SelectDllPath()))
                        {
                            return new SevenZipArchiver(false);
                        }
                        if (preferZip32j)
                        {
                            // GetString33 is the same pooled path that Zip32jArchiver.DllPath
                            // returns, so the probe checks the very library that instance will
                            // load.
                            if (IsLibraryAvailable(StringPool.GetString33()))
                            {
                                return new Zip32jArchiver();
                            }
                        }
                        else if (IsLibraryAvailable(UnZipArchiver.SelectDllPath()))
                        {
                            return new UnZipArchiver();
                        }
                    }
                    return new 標準Zipアーカイバ();
                case ArchiverKind.Cab:
                    return new CabArchiver();
                case ArchiverKind.Rar:
                    return new RarArchiver();
                case ArchiverKind.Tar:
                    return new TarArchiver();
                case ArchiverKind.Gca:
                    return new GcaArchiver();
                case ArchiverKind.Arj:
                    return new ArjArchiver();
                case ArchiverKind.Yz1:
                    return new Yz1Archiver();
                case ArchiverKind.SevenZipExe:
                    // The true flag selects SevenZipArchiver's alternate compress template; the
                    // Zip and Iso paths pass false.
                    return new SevenZipArchiver(true);
                case ArchiverKind.Iso:
                    // Iso uses SevenZipArchiver's library whenever it loads, regardless of
                    // useArchiverDll, and IsoArchiver otherwise.
                    if (IsLibraryAvailable(SevenZipArchiver.SelectDllPath()))
                    {
                        return new SevenZipArchiver(false);
                    }
                    return new IsoArchiver();
                case ArchiverKind.Ish:
                    return new IshArchiver();
                case ArchiverKind.Bga:
                    return new BgaArchiver();
                case ArchiverKind.Hki:
                    return new HkiArchiver();
                case ArchiverKind.Ace:
                    return new AceArchiver();
                default:
                    return null;
            }
        }

        internal static bool IsLibraryAvailable(string p)
        {
            // The probe loads the library and frees it at once, so the factory may load the same
            // file several times while choosing. Loading also runs the library's initialisation
            // code each time.
            IntPtr hModule = LoadLibrary(p);
            if (hModule == IntPtr.Zero)
            {
                return false;
            }
            else
            {
                FreeLibrary(hModule);
                return true;
            }
        }

        /// <summary>
        /// DLLに書庫として扱えるかどうかを問い合わせる
        /// </summary>
        /// <param name="filename">アーカイブのパス</param>
        /// <returns>扱える/扱えない</returns>
        public bool CanAcceptArchive(string filename)
        {
            // Unlike ExecuteCommand, a library that cannot be loaded answers false here instead of
            // throwing, and the fallback probe in CreateArchiver depends on this.
            IntPtr hModule = LoadLibrary(DllPath());
            if (hModule == IntPtr.Zero)
            {
                return false;
            }
            int intPtr = 0;
            try
            {
                var lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.CheckArchive));
                if (lpAddress == IntPtr.Zero)
                {
                    // The catch below catches and rewraps this exception, so the caller sees the
                    // GetString36 prefix followed by this message.
                    throw new LanderoException(StringPool.GetString35());
                }

                var dele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(CanAcceptDelegate))
                    as CanAcceptDelegate;

                IntPtr lpBuffer = (IntPtr)0;
                intPtr = dele.Invoke(filename, lpBuffer);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString36() + e.Message);
            }
            finally
            {
                FreeLibrary(hModule);
            }
            // Only a result of exactly 1 counts as accepting. Zero, negative and any other nonzero
            // value all give false.
            return intPtr == 1;
        }

        /// <summary>
        /// DLLにコマンドを送ってバージョンを返却する
        /// </summary>
        /// <returns>成功/失敗</returns>
        public bool GetVersion()
        {
            IntPtr hModule = LoadLibrary(DllPath());
            if (hModule == IntPtr.Zero)
            {
                return false;
            }
            int intPtr = 0;
            try
            {
                // The export's integer result is never returned to the caller. The method yields
                // true only when that result equals 1, and false when the library does not load.
                var lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.GetVersion2));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }

                var dele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(GetVersionDelegate))
                    as GetVersionDelegate;

                intPtr = dele.Invoke();
            }
            catch (Exception e)
            {
                // This wraps in System.Exception rather than LanderoException, so a handler that
                // catches only LanderoException will not see it.
                throw new System.Exception(StringPool.GetString37() + e.Message);
            }
            finally
            {
                FreeLibrary(hModule);
            }
            return intPtr == 1;
        }

        /// <summary>
        /// DLLが動作中かどうかを返却する
        /// </summary>
        /// <returns>動作中/停止中</returns>
        public bool GetRunning()
        {
            IntPtr hModule = LoadLibrary(DllPath());
            if (hModule == IntPtr.Zero)
            {
                // A library that cannot be loaded is reported as not running.
                return false;
            }
            bool result = false;
            try
            {
                var lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.IsRunning));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }

                var dele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(IsRunningDelegate))
                    as IsRunningDelegate;

                result = dele.Invoke();
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString38() + e.Message);
            }
            finally
            {
                FreeLibrary(hModule);
            }
            return result;
        }

        internal int ExecuteCommand(string p)
        {
            // zipLoadLibrary throws on failure. Because it runs before the try block, its
            // LanderoException reaches the caller without the GetString39 prefix.
            IntPtr hModule = zipLoadLibrary();
            int result;
            try
            {
                string funcName = EntryPointName();
                IntPtr lpAddress = GetProcAddress(hModule, funcName);
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }

                var dele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(ExecuteCommandDelegate)) as ExecuteCommandDelegate;

                // The buffer capacity and the size argument are both 1024 and must stay equal, so
                // that the library's reply fits. The text the library writes there is discarded.
                StringBuilder buf = new StringBuilder(1024);
                // The library's integer result is returned unchanged; no value is treated as an
                // error here.
                result = dele.Invoke(IntPtr.Zero, p, buf, 1024u);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString39() + e.Message);
            }
            finally
            {
                // The library is freed after each command, so every command loads it anew.
                FreeLibrary(hModule);
            }
            return result;
        }

        /// <summary>
        /// アーカイブを開く、アーカイブ内のファイルリスト取得の準備を行う
        /// </summary>
        /// <param name="hModule">dllのハンドル</param>
        /// <param name="hDllModule">ウィンドウのハンドル</param>
        /// <param name="書庫パス">アーカイブファイルのフルパス</param>
        /// <param name="param">オプションパラメータ</param>
        /// <returns>アーカイブ内のファイルリスト取得用のハンドル</returns>
        internal IntPtr InvokeExecute(IntPtr hModule, IntPtr hDllModule, string 書庫パス, uint param)
        {
            // Borrows a module handle that is already loaded and never frees it; the caller keeps
            // the module loaded until InvokeClose. Every failure, a missing export included, is
            // rethrown with the GetString40 prefix, which all the Invoke helpers share.
            try
            {
                IntPtr lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.Execute));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }
                ExecuteDelegate ooOpen = (ExecuteDelegate)Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(ExecuteDelegate));

                // GetFileList passes a zero window handle and mode 0, and both are forwarded
                // unchanged.
                IntPtr res = ooOpen(hDllModule, 書庫パス, param);
                return res;
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString40() + e.Message);
            }
        }

        /// <summary>
        /// アーカイブ内の最初のファイルを検索する
        /// </summary>
        /// <param name="hModule">dllのハンドル</param>
        /// <param name="hDllModule">アーカイブのハンドル</param>
        /// <param name="wildcard">アーカイブ内のファイルの検索用語</param>
        /// <param name="data">ファイルの情報</param>
        /// <returns>検索結果</returns>
        internal int InvokeFindFirst(IntPtr hModule, IntPtr hDllModule, string wildcard, ref ArchiveEntry data)
        {
            try
            {
                IntPtr lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.FindFirst));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }
                FindFirstDelegate lpFirstDele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(FindFirstDelegate)) as FindFirstDelegate;

                // The library fills data through ref. GetFileList treats -1 as no match and any
                // other value as an entry.
                return lpFirstDele(hDllModule, wildcard, ref data);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString40() + e.Message);
            }
        }

        /// <summary>
        /// アーカイブ内の次のファイルを検索する
        /// </summary>
        /// <param name="hModule">dllのハンドル</param>
        /// <param name="hDllModule">アーカイブのハンドル</param>
        /// <param name="data">ファイルの情報</param>
        /// <returns>検索結果</returns>
        internal int InvokeFindNext(IntPtr hModule, IntPtr hDllModule, ref ArchiveEntry data)
        {
            try
            {
                IntPtr lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.FindNext));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }
                FindNextDelegate lpNextDele = Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(FindNextDelegate)) as FindNextDelegate;

                // Continues from the previous find on the same archive handle; -1 ends
                // GetFileList's loop.
                return lpNextDele(hDllModule, ref data);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString40() + e.Message);
            }
        }


        /// <summary>
        /// ファイル名を取得する
        /// </summary>
        /// <param name="hModule">dllのハンドル</param>
        /// <param name="hDllModule">アーカイブのハンドル</param>
        /// <param name="fileName">ファイル名</param>
        /// <param name="Length">バッファの長さ</param>
        internal void InvokeGetResult(IntPtr hModule, IntPtr hDllModule, StringBuilder fileName, int Length)
        {
            try
            {

                IntPtr lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.GetResult));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }
                GetResultDelegate lpFilerNameDele = (GetResultDelegate)Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(GetResultDelegate));


                // The export's return value is ignored. Length should not exceed the
                // StringBuilder's capacity, since the library writes up to Length characters.
                lpFilerNameDele(hDllModule, fileName, Length);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString40() + e.Message);
            }

        }

        /// <summary>
        /// アーカイブ操作を終了する
        /// </summary>
        /// <param name="hModule">dllのハンドル</param>
        /// <param name="hDllModule">終了処理を行うアーカイブのハンドル</param>
        internal void InvokeClose(IntPtr hModule, IntPtr hDllModule)
        {
            try
            {
                IntPtr lpAddress = GetProcAddress(hModule, FunctionName(ArchiverFunction.Close));
                if (lpAddress == IntPtr.Zero)
                {
                    throw new LanderoException(StringPool.GetString35());
                }
                CloseDelegate lpCloseDele = (CloseDelegate)Marshal.GetDelegateForFunctionPointer(lpAddress, typeof(CloseDelegate));

                // The close result is ignored, so a failed close goes unnoticed here.
                lpCloseDele(hDllModule);
            }
            catch (Exception e)
            {
                throw new LanderoException(StringPool.GetString40() + e.Message);
            }

        }


        /// <summary>
        /// アーカイブ内のファイルリストを取得します
        /// archive内にあるファイルの一覧を取得します
        /// </summary>
        public 書庫項目型[] GetFileList(string 書庫パス, string wildcard)
        {
            IntPtr hModule = zipLoadLibrary();
            // The handle returned here is passed to every later call until InvokeClose.
            IntPtr _fhandle = InvokeExecute(hModule, IntPtr.Zero, 書庫パス, 0);
            ArchiveEntry buf;
            buf = new ArchiveEntry();
            List<書庫項目型> list = new List<書庫項目型>();
            // Example: with two matching entries, FindFirst returns something other than -1 and
            // the body adds the first entry. FindNext then adds the second, the next FindNext
            // returns -1, and the array holds 2 items. If FindFirst returns -1, the array is
            // empty.
            if (InvokeFindFirst(hModule, _fhandle, wildcard, ref buf) != -1)
            {
                do
                {
                    StringBuilder sb = new StringBuilder(256);
                    InvokeGetResult(hModule, _fhandle, sb, 256);
                    // The name comes from GetResult and the sizes and dates from the struct filled
                    // by the last find call, so the two must come from the same step.
                    list.Add(new Classic書庫項目(buf, sb.ToString(), 書庫パス, this));
                }
                while (InvokeFindNext(hModule, _fhandle, ref buf) != -1);
            }
            // Close must run before FreeLibrary, because the close export lives inside the module
            // being freed.
            InvokeClose(hModule, _fhandle);
            FreeLibrary(hModule);

            return list.ToArray();
        }


        /// <summary>
        /// Loads DllPath() and throws a LanderoException with a diagnostic message on failure. The
        /// message adds a "file not found" part when the file is missing, a part that depends on
        /// process bitness, and the Win32 error code. That code is readable only because
        /// LoadLibrary sets SetLastError = true.
        /// </summary>
        private IntPtr zipLoadLibrary()
        {
            IntPtr hModule = LoadLibrary(DllPath());
            if (hModule == IntPtr.Zero)
            {
                string Mes = DllPath() + StringPool.GetString41();
                if (!File.Exists(DllPath()))
                {
                    Mes += StringPool.GetString42() + DllPath() + StringPool.GetString43();
                }
                if (IsX86)
                {
                    Mes += StringPool.GetString44();
                }
                else
                {
                    Mes += StringPool.GetString45();
                }
                Mes += StringPool.GetString46() + Marshal.GetLastWin32Error().ToString();
                throw new LanderoException(Mes);
            }
            return hModule;
        }

        /// <summary>
        /// 対象のファイルをアーカイブファイルから取り出します。
        /// </summary>
        /// <param name="書庫パス">アーカイブファイルのパス</param>
        /// <param name="展開先">取り出し先のフォルダ</param>
        /// <param name="archiverOptions">オプション</param>
        /// <returns>DLLの戻り値</returns>
        public int 解凍(string 書庫パス, string 展開先, IArchiverOptions archiverOptions)
        {
            // The archive path becomes op and the destination becomes targetPath. archiverOptions
            // must not be null, since its オプション supplies the options argument.
            return ExecuteCommand(BuildExtractCommand(書庫パス, 展開先, archiverOptions.オプション));
        }

        /// <summary>
        /// 対象ファイルをアーカイブファイルに圧縮します。
        /// </summary>
        /// <param name="対象ファイル">対象ファイルのパス</param>
        /// <param name="書庫パス">アーカイブファイルのパス</param>
        /// <param name="基本パス">基準となるフォルダ</param>
        /// <param name="archiverOptions">オプション</param>
        /// <returns>DLLの戻り値</returns>
        public int 圧縮(string 対象ファイル, string 書庫パス, string 基本パス, IArchiverOptions archiverOptions)
        {
            // 対象ファイル becomes op and 書庫パス becomes targetPath. The subclass's SetPath may then
            // rewrite the entry path and 基本パス.
            return ExecuteCommand(BuildCompressCommand(対象ファイル, 書庫パス, 基本パス, archiverOptions.オプション));
        }


        public void 削除(string 書庫パス, string 対象ファイル)
        {
            // Always passes GetString5 as the options, the same default that extraction uses for
            // null. The library result is discarded.
            ExecuteCommand(BuildDeleteCommand(書庫パス, 対象ファイル, StringPool.GetString5()));
        }


        /// <summary>
        /// The sequential ANSI layout mirrors the library's entry structure, so field order, types
        /// and SizeConst values fix every byte offset. FileName starts at offset 26, after five
        /// 4-byte and three 2-byte fields. Reordering or resizing a field shifts everything after
        /// it and garbles what FindFirst and FindNext return.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct ArchiveEntry
        {
            internal uint CompressedSize;
            internal uint OriginalSize;
            internal uint Crc;
            internal uint Attributes;
            internal uint Timestamp;
            internal ushort Version;
            internal ushort HostOs;
            internal ushort Ratio;
            /// <summary>
            /// ByValTStr reserves 513 bytes inline and keeps room for a terminator, so at most 512
            /// characters are read back.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 513)]
            internal string FileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
            internal string Method;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            internal string FileDate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
            internal string FileTime;
        };


        /// <summary>
        /// These signatures must match the exports exactly. Under the Winapi convention, a wrong
        /// parameter count or type breaks the call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int CanAcceptDelegate([MarshalAs(UnmanagedType.LPStr)] string lpFileName, IntPtr mode);

        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate IntPtr ExecuteDelegate(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpFileName, uint dwmode);

        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int FindFirstDelegate(IntPtr hModule, [MarshalAs(UnmanagedType.LPStr)] string lpFileName, ref ArchiveEntry ffd);

        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int FindNextDelegate(IntPtr hModule, ref ArchiveEntry ffd);

        /// <summary>
        /// fileName is an ANSI in/out buffer, so its capacity limits the text copied back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int GetResultDelegate(IntPtr hModule, StringBuilder fileName, int length);

        [UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet = CharSet.Ansi)]
        private delegate int CloseDelegate(IntPtr hModule);


        /// <summary>
        /// DLLから呼び出す関数の種類
        /// </summary>
        internal enum ArchiverFunction
        {
            /// <summary>
            /// Each value needs a case in every FunctionName override; a value with no case maps to
            /// a null export name.
            /// </summary>
            Execute = 0,
            FindFirst,
            FindNext,
            GetResult,
            Close,
            CheckArchive,
            GetVersion2,
            IsRunning,
        }

        /// <summary>
        /// アーカイバの種類
        /// </summary>
        internal enum ArchiverKind
        {
            /// <summary>
            /// The declared order sets the fallback probe order in CreateArchiver, and None must
            /// stay 0 because that loop skips it.
            /// </summary>
            None = 0,
            Lzh,
            Zip,
            Cab,
            Rar,
            Tar,
            Gca,
            Yz1,
            Arj,
            SevenZipExe,
            Iso,
            Ish,
            Bga,
            Hki,
            Ace,
        }
    }
}
