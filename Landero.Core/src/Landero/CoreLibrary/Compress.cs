/*
 * Loads an archiver DLL by name at run time, resolves one exported function and calls it through a
 * marshalled delegate, either to test whether a file is an archive of a given format or to run a
 * compress or extract command line. ArchiverInfo maps an ArchiverType to the DLL name, the execute
 * and check function names, and the command-line text for that format. FromFileName chooses the
 * type from the file extension, or by probing each format through IsArchiveOfType. A caller builds
 * a command with BuildCompressCommand or BuildExtractCommand and passes it, with the same
 * ArchiverInfo, to ExecuteArchiver. Each call loads and frees the DLL itself, so no handle
 * outlives a call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// 圧縮関連のユーティリティクラスです。
	/// </summary>
	public class Compress
	{
		#region windows api

		/// <summary>
		/// SetLastError lets Marshal.GetLastWin32Error report why a load failed when the returned
		/// handle is zero.
		/// </summary>
		[DllImport("kernel32", CharSet = CharSet.Auto, EntryPoint="LoadLibrary", SetLastError=true)]
		private static extern IntPtr LoadLibrary([MarshalAs(UnmanagedType.LPTStr)] string path);

		[DllImport("kernel32", EntryPoint="FreeLibrary", ExactSpelling=true, SetLastError=true)]
		private static extern bool FreeLibrary(IntPtr handle);

		/// <summary>
		/// Exported function names are narrow strings, so the name is marshalled as ANSI;
		/// ExactSpelling stops the marshaller from also searching for an A or W suffixed entry
		/// point.
		/// </summary>
		[DllImport("kernel32", CharSet=CharSet.Ansi, EntryPoint="GetProcAddress", SetLastError=true, ExactSpelling=true)]
		private static extern IntPtr GetProcAddress(IntPtr handle, [MarshalAs(UnmanagedType.LPStr)] string name);

		/// <summary>
		/// Both delegates must match the exported signatures exactly: Winapi calling convention and
		/// ANSI strings. The check function takes the file name and a mode, which IsArchiveOfType
		/// always passes as zero.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet=CharSet.Ansi)]
		private delegate int CheckArchiveDelegate([MarshalAs(UnmanagedType.LPStr)] string szFileName, IntPtr imode);
		/// <summary>
		/// Arguments are a window handle, the command line, an output buffer and its size;
		/// ExecuteArchiver passes a null buffer and size 0, so no output text comes back.
		/// </summary>
		[UnmanagedFunctionPointer(CallingConvention.Winapi, CharSet=CharSet.Ansi)]
		private delegate int ExecuteDelegate(IntPtr _hwnd, [MarshalAs(UnmanagedType.LPStr)] string szCmdLine, [MarshalAs(UnmanagedType.LPStr)] StringBuilder szOutput, uint dwSize);
		
		#endregion

        #region 関数呼び出し
        /// <summary>
        /// Always loads the extraction-side DLL (GetDllName(false)), which is the library whose
        /// check function GetCheckFunctionName names. A load failure throws with the Win32 error
        /// code as the message; a failure to find or call the function is rethrown with a
        /// format-check failure prefix.
        /// </summary>
        internal static bool IsArchiveOfType(ArchiverType adType, string szFileName)
        {
            //DLLの呼び出し
            ArchiverInfo archiverInfo = new ArchiverInfo(adType);
            string dllFile = archiverInfo.GetDllName(false);
            IntPtr hDll = LoadLibrary(dllFile);
            if (hDll == IntPtr.Zero)
            {
                // The error code is read straight after the failed LoadLibrary, before any other
                // Win32 call can overwrite it.
                int errorCode = Marshal.GetLastWin32Error();
                throw new LanderoException(errorCode.ToString());
            }

            int nResult = 0;
            try
            {
                string functionName = archiverInfo.GetCheckFunctionName();
                IntPtr proc = GetProcAddress(hDll, functionName);
                if (proc == IntPtr.Zero)
                {
                    throw new LanderoException("関数のアドレスを取得できませんでした。");
                }

                CheckArchiveDelegate CheckArchive = (CheckArchiveDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(CheckArchiveDelegate));
                nResult = CheckArchive(szFileName, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                throw new LanderoException("圧縮形式の判定に失敗しました。\n" + ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the library is released even when the
                // check throws; the delegate cannot be used after this point.
                FreeLibrary(hDll);
            }
            // Only a return of exactly 1 counts as a match: 1 gives true, while 0 or any other
            // value gives false.
            return (nResult == 1);
        }

        /// <summary>
        /// isZipCommand picks the compress DLL and function only for Zip; for every other type the
        /// flag changes nothing. Any nonzero return counts as failure: its number becomes the
        /// exception message, and the catch below wraps it again with the extraction-failure
        /// prefix, so the caller sees both texts.
        /// </summary>
        internal static void ExecuteArchiver(ArchiverInfo archiverInfo, string cmdLine, bool isZipCommand)
        {
            IntPtr hDll = LoadLibrary(archiverInfo.GetDllName(isZipCommand));
            if (hDll == IntPtr.Zero)
            {
                int errorCode = Marshal.GetLastWin32Error();
                throw new LanderoException(
                    archiverInfo.GetDllName(isZipCommand) + "の読み込みに失敗しました。\n" +
                    "必要なDLLファイルがあるかどうか確認してください。" +
                    errorCode.ToString());
            }

            try
            {
                IntPtr proc = GetProcAddress(hDll, archiverInfo.GetExecuteFunctionName(isZipCommand));
                if (proc == IntPtr.Zero)
                {
                    throw new LanderoException("関数のアドレスを取得できませんでした。");
                }
                ExecuteDelegate Extract = (ExecuteDelegate)Marshal.GetDelegateForFunctionPointer(proc, typeof(ExecuteDelegate));
                // A return of 0 is success; any other value is treated as an error code.
                int nResult = Extract(IntPtr.Zero, cmdLine, null, 0);
                if (nResult != 0)
                {
                    throw new LanderoException(nResult.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new LanderoException("圧縮形式の展開に失敗しました。\n" + ex.Message);
            }
            finally
            {
                FreeLibrary(hDll);
            }
        }
        #endregion



		/// <summary>
		/// Unknown is the result when neither the extension nor probing identifies a format; every
		/// ArchiverInfo lookup returns an empty string for it.
		/// </summary>
		internal enum ArchiverType
		{
            Unknown,
            Lha,
            Zip,
            Cab,
            Rar,
            Tar,
            GCA,
            YZ1,
            Arj,
		}

		/// <summary>
		/// Holds a single format, and each member switches on it; nothing here changes the type
		/// after construction.
		/// </summary>
		internal class ArchiverInfo
		{
			ArchiverType type;

			internal ArchiverInfo(ArchiverType type)
			{
				this.type = type;
			}

			/// <summary>
			/// ファイル名から圧縮形式の情報を割り出します。
			/// </summary>
			internal static ArchiverInfo FromFileName(string szFileName)
			{
				ArchiverType type;
				string extension = brirevo.FileUtils.OnlyExtension(szFileName);

				// The cases are lowercase literals compared exactly, so whether an extension
				// matches depends on the exact text FileUtils.OnlyExtension returns.
				switch (extension)
				{
					case "lzh":
						type = ArchiverType.Lha;
						break;
					case "zip":
						type = ArchiverType.Zip;
						break;
					case "cab":
						type = ArchiverType.Cab;
						break;
					case "rar":
						type = ArchiverType.Rar;
						break;
					case "tar":
						type = ArchiverType.Tar;
						break;
                    case "gca":
                    type = ArchiverType.GCA;
				        break;
                    case "arj":
                    type = ArchiverType.Arj;
                    break;
                    case "yz1":
                    type = ArchiverType.YZ1;
                    break;
                // Unknown extensions try every format's check function in turn. Each try loads a
                // DLL, and a format whose check raises an exception, such as a missing DLL, is skipped.
                default:
						type = ArchiverType.Unknown;
						// 拡張子が一致しない場合は、すべての形式で判定を試みる
						foreach (ArchiverType anotherType in Enum.GetValues(typeof(ArchiverType)))
						{
							try
							{
								// Probing follows Enum.GetValues order (Lha, Zip, Cab, Rar, Tar,
								// GCA, YZ1, Arj) and the first format whose check returns 1 wins;
								// if none matches, type stays Unknown.
								if (anotherType != ArchiverType.Unknown && Compress.IsArchiveOfType(anotherType, szFileName))
								{
									type = anotherType;
									break;
								}
							}
							catch (LanderoException)
							{
								// この形式は判定できないため次の形式を試す
							}
						}
						break;
				}
				return new Compress.ArchiverInfo(type);
			}
			
			/// <summary>
			/// 圧縮の種類に対応したDLLファイル名を返します。
			/// </summary>
			/// <param name="doCompress">True:圧縮 False:展開</param>
			internal string GetDllName(bool doCompress)
			{
                switch (type)
                {
                    case ArchiverType.Lha:
                        return "Unlha32.dll";
                    case ArchiverType.Zip:
                        return(doCompress ? "zip32j.dll" : "UnZip32.dll");
                    case ArchiverType.Cab:
                        return "cab32.dll";
                    case ArchiverType.Rar:
                        return "unrar32.dll";
                    case ArchiverType.GCA:
                        return "UnGCA32.dll";
                    case ArchiverType.Tar:
                        return "tar32.dll";
                    case ArchiverType.Arj:
                        return "UNARJ32J.dll";
                    case ArchiverType.YZ1:
                        return "YZ1.dll";
                    default:
                        return "";
                }
			}
			/// <summary>
			/// 圧縮の種類に対応した実行関数名を返します。
			/// </summary>
			/// <param name="doCompress">True:圧縮 False:展開</param>
			internal string GetExecuteFunctionName(bool doCompress)
			{
                switch (type)
                {
                    case ArchiverType.Lha:
                        return "Unlha";
                    case ArchiverType.Zip:
                        return (doCompress ? "Zip" : "UnZip");
                    case ArchiverType.Cab:
                        return "Cab";
                    case ArchiverType.Rar:
                        return "Unrar";
                    case ArchiverType.GCA:
                        return "UnGCA";
                    case ArchiverType.Tar:
                        return "Tar";
                    case ArchiverType.Arj:
                        return "Unarj";
                    case ArchiverType.YZ1:
                        return "Yz1";
                    default:
                        return "";
                }
			}

			/// <summary>
			/// Takes no compress flag; for Zip it names the check function of the extraction
			/// library, the same one IsArchiveOfType loads.
			/// </summary>
			internal string GetCheckFunctionName()
			{
                switch (type)
                {
                    case ArchiverType.Lha:
                        return "UnlhaCheckArchive";
                    case ArchiverType.Zip:
                        return "UnZipCheckArchive";
                    case ArchiverType.Cab:
                        return "CabCheckArchive";
                    case ArchiverType.Rar:
                        return "UnrarCheckArchive";
                    case ArchiverType.GCA:
                        return "UnGCACheckArchive";
                    case ArchiverType.Tar:
                        return "TarCheckArchive";
                    case ArchiverType.Arj:
                        return "UnarjCheckArchive";
                    case ArchiverType.YZ1:
                        return "Yz1CheckArchive";
               default:
                        return "";
                }
			}

            /// <summary>
            /// When dir is given and srcFileName ends in a separator, "*.*" is appended so the
            /// whole folder is taken. Without dir, a path with a drive letter supplies dir from its
            /// directory part (via FileUtils.YenSuffix), and a bare folder path is replaced by
            /// "*.*" alone; any other path takes the current directory. Example: Zip, modifier
            /// null, archive "out.zip", dir "C:\data\", source "a.txt" gives -r  "out.zip"
            /// "C:\data\" "a.txt", with two spaces because the modifier ends in a space.
            /// </summary>
            internal string BuildCompressCommand(string srcFileName, string archiveFileName, string dir, string modifier)
			{
				if(!(string.IsNullOrEmpty(dir)))
				{
					if(System.IO.Path.GetFileName(srcFileName).Length == 0)
					{
						srcFileName += "*.*";
					}
				}
				else
				{
                    // The Length check guards Substring against one-character names; a second
                    // character of ':' is taken to mean a drive-qualified path.
                    if (srcFileName.Length >= 2 && srcFileName.Substring(1, 1) == ":")
                    {
                        // ドライブ名から指定
                        dir = brirevo.FileUtils.YenSuffix(System.IO.Path.GetDirectoryName(srcFileName));
                        if (System.IO.Path.GetFileName(srcFileName).Length == 0)
                        {
                            srcFileName = "*.*";
                        }
                    }
                    else
                    {
                        dir = brirevo.FileUtils.YenSuffix(System.IO.Directory.GetCurrentDirectory());
                    }
                }

				if(modifier == null)
				{
					modifier = "";
				}

				string cmdLine;
				switch (type)
				{
					case ArchiverType.Lha:
						modifier = "a " + modifier;
						break;
					case ArchiverType.Cab:
						modifier = "-a -r " + modifier;
						break;
					case ArchiverType.Zip:
						modifier = "-r " + modifier;
						break;
					case ArchiverType.Tar:
						modifier = "-c " + modifier;
						break;
                    case ArchiverType.YZ1:
                        modifier = "c " + modifier;
                        break;
                    // Only Lha, Cab, Zip, Tar and YZ1 have a compress switch here; any other
                    // format returns an empty command.
                    default:
						return "";
				}
				cmdLine = string.Format( "{0} \"{1}\" \"{2}\" \"{3}\"", modifier, archiveFileName, dir, srcFileName );

				return cmdLine;
			}

            /// <summary>
            /// The first quoted argument is szFileName and the second is arcName. Example: Lha,
            /// modifier null, szFileName "a.lzh", arcName "b" gives x  "a.lzh" "b". An Unknown type
            /// returns an empty string.
            /// </summary>
            internal string BuildExtractCommand(string szFileName, string arcName, string modifier)
			{
				if(modifier == null)
				{
					modifier = "";
				}

				switch (type)
				{
					case ArchiverType.Lha:
						modifier = "x " + modifier;
						break;
					case ArchiverType.Cab:
						modifier = "-x " + modifier;
						break;
					case ArchiverType.GCA:
						modifier = "e " + modifier;
						break;
					case ArchiverType.Rar:
						modifier = "x " + modifier;
						break;
					case ArchiverType.Tar:
						modifier = "x " + modifier;
						break;
					case ArchiverType.Zip:
						modifier = "-x " + modifier;
						break;
                    case ArchiverType.Arj:
                        modifier = "e " + modifier;
                        break;
                    case ArchiverType.YZ1:
                        modifier = "x " + modifier;
                        break;
                    default:
						return "";
				}

				string cmdLine = string.Format("{0} \"{1}\" \"{2}\"", modifier, szFileName, arcName);
				return cmdLine;
			}
		}
	}
}
