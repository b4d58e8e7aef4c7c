/*
 * Reads battery state from the WinForms power status, sets the desktop wallpaper through the
 * registry plus a user32 call, and offers power actions alongside OS version, edition, user,
 * machine and process queries. Battery and OS properties query the platform on each read and keep
 * nothing. 個人用設定操作 hands out one lazily made デスクトップ壁紙, whose entry points all route through a
 * single private method that stores style values and the path before applying them. The power
 * actions go through ShutdownHelper, which on NT first enables a privilege on the process token
 * and only then calls ExitWindowsEx or SetSuspendState; the public methods ignore its result.
 */
using Microsoft.Win32;
using System;
using Strings;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using Properties;
using System.ComponentModel;
using System.Security.Principal;

namespace Landero.SystemInfo
{
    /// <summary>
    /// Each property reads SystemInformation.PowerStatus afresh, so every value reflects the moment
    /// of the read.
    /// </summary>
    [種類(DocUrl = "/plugins/systeminfo/battry.htm")]
    public class バッテリ : ILanderoStaticClass, ILanderoClass
    {
        public int 残り時間
        {
            get
            {
                // Seconds of battery time left as reported by PowerStatus, which gives -1 when the
                // figure is unknown.
                return SystemInformation.PowerStatus.BatteryLifeRemaining;
            }
        }
        public float 残量
        {
            get
            {
                // BatteryLifePercent is a fraction from 0 to 1; 0.8 gives 80.
                return 100f * SystemInformation.PowerStatus.BatteryLifePercent;
            }
        }
        public string 電源
        {
            get
            {
                // The three listed line states map to localized text; Unknown and any value
                // outside the enum share the same string.
                switch (SystemInformation.PowerStatus.PowerLineStatus)
                {
                    case PowerLineStatus.Offline:
                        return LocalizedStrings.GetString30();
                    case PowerLineStatus.Online:
                        return LocalizedStrings.GetString31();
                    case PowerLineStatus.Unknown:
                        return LocalizedStrings.GetString32();
                }
                return LocalizedStrings.GetString32();
            }
        }
        public string 状態
        {
            get
            {
                // BatteryChargeStatus is a flags enum: Charging comes combined with High, Low or
                // Critical, so that flag is what is reported (Unknown has every bit set).
                BatteryChargeStatus status = SystemInformation.PowerStatus.BatteryChargeStatus;
                // Worked case: High with Charging is 1 | 8 = 9, which has the Charging bit and
                // becomes Charging; Unknown (255) also carries that bit, hence the first test
                // keeps it out of the collapse.
                if (status != BatteryChargeStatus.Unknown && (status & BatteryChargeStatus.Charging) != 0)
                    status = BatteryChargeStatus.Charging;
                // A single remaining flag hits its case, but a combination without Charging, such
                // as Low with Critical (2 | 4 = 6), matches none and reaches the fallback below.
                switch (status)
                {
                    case BatteryChargeStatus.Charging:
                        return LocalizedStrings.GetString33();
                    case BatteryChargeStatus.Critical:
                        return LocalizedStrings.GetString34();
                    case BatteryChargeStatus.High:
                        return LocalizedStrings.GetString35();
                    case BatteryChargeStatus.Low:
                        return LocalizedStrings.GetString36();
                    case BatteryChargeStatus.NoSystemBattery:
                        return LocalizedStrings.GetString37();
                    case BatteryChargeStatus.Unknown:
                        return LocalizedStrings.GetString32();
                }
                // Fallback for unlisted flag values.
                return LocalizedStrings.GetString32();
            }
        }
    }

    /// <summary>
    /// Instances come from 個人用設定操作 rather than static use; each public entry point sends a
    /// different style combination to 配置を設定する, which does all the work.
    /// </summary>
    public class デスクトップ壁紙 : ILanderoClass
    {
        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the error code after a failed call.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(int uAction, int uParam, string lpvParam, int fuWinIni);
    
        /// <summary>
        /// Order matters: the registry values are written first and the system call comes
        /// afterwards, so the call applies the style just stored. Either failure raises
        /// Win32Exception; when the system call fails, the registry already holds the new values.
        /// </summary>
        private void 配置を設定する(string ファイル名, int positionStyle, int verticalStyle, int horizonStyle, int tileStyle) {
            // Relative names are resolved against the current directory, since the same absolute
            // path goes both into the registry and to the system call; GetFullPath throws for an
            // empty or invalid path.
            string path = Path.GetFullPath(ファイル名);

            using (var regkey = Registry.CurrentUser.OpenSubKey(LocalizedStrings.GetString38(), true))
            {
                // OpenSubKey returns null when the key is missing; the method then stops before
                // writing any value.
                if (regkey == null)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // 基準の設定値
                regkey.SetValue(LocalizedStrings.GetString39(), tileStyle.ToString());
                // Each style number is stored as decimal text, so 2 becomes the string "2".
                regkey.SetValue(LocalizedStrings.GetString40(), horizonStyle.ToString());
                regkey.SetValue(LocalizedStrings.GetString41(), positionStyle.ToString());
                regkey.SetValue(LocalizedStrings.GetString42(), verticalStyle.ToString());
                regkey.SetValue(LocalizedStrings.GetString43(), path);
            }

            // The flag word depends only on the platform: 0x02 on NT, 0x03 elsewhere, the two
            // differing only in the lowest bit.
            int flags = Environment.OSVersion.Platform == PlatformID.Win32NT ? 0x02 : 0x03;
            // The full path is passed again as the call's string argument; a false result throws
            // with the code recorded through SetLastError.
            if (!SystemParametersInfo(0x14, 0, path, flags))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
        }

        /// <summary>
        /// Tiled layout: tileStyle is 1 and the other three styles are 0.
        /// </summary>
        [自分を]
        [手順名("並べて表示に", "設定する")]
        public void 並べて表示に設定する([へ]string ファイル名)
        {
            配置を設定する(ファイル名, 0, 0, 0, 1);
        }
        /// <summary>
        /// Fitted layout: horizonStyle is 2 and the other three styles are 0.
        /// </summary>
        [自分を]
        [手順名("画面に合わせて", "設定する")]
        public void 画面に合わせて設定する([へ]string ファイル名)
        {
            配置を設定する(ファイル名, 0, 0, 2, 0);
        }

        /// <summary>
        /// Write-only: assigning a file name stores all four styles as 0 and applies that image.
        /// </summary>
        public string 画像
        {
            set { 配置を設定する(value, 0, 0, 0, 0); }
        }
    }

    /// <summary>
    /// Creates the wallpaper object on the first read of デスクトップの壁紙 and returns that same instance
    /// on every later read.
    /// </summary>
    public class 個人用設定操作 : ILanderoStaticClass, ILanderoClass
    {
        デスクトップ壁紙 mDesktopWallpaper;
        public デスクトップ壁紙 デスクトップの壁紙
        {
            get
            {
                if(mDesktopWallpaper == null)
                {
                    mDesktopWallpaper = new デスクトップ壁紙();
                }
                return mDesktopWallpaper;
            }
        }
    }

    /// <summary>
    /// Combines the power actions with read-only OS, user and process queries; the queries read
    /// Environment, SystemInformation, Process or the native version call on each access and cache
    /// nothing.
    /// </summary>
    [種類(DocUrl = "/plugins/systeminfo/windows.htm")]
    public class ウィンドウズ : ILanderoStaticClass, ILanderoClass
    {
        [DllImport("User32.dll")]
        static extern IntPtr GetAsyncKeyState(IntPtr vkey);

        /// <summary>
        /// Steps run in a fixed order: platform preparation first, then the power request; a
        /// failure during preparation ends the attempt before any action is requested.
        /// </summary>
        internal class ShutdownHelper
        {
            [DllImport("user32", SetLastError = true)]
            private static extern bool ExitWindowsEx(int uFlags, int dwReason);
            [DllImport("advapi32.dll", SetLastError = true)]
            private static extern bool OpenProcessToken(IntPtr ProcessHandle, int DesiredAccess,
                             ref IntPtr TokenHandle);
            [DllImport("advapi32.dll", SetLastError = true)]
            private static extern bool LookupPrivilegeValue(string lpSystemName,
                string lpName, ref long lpLuid);
            [DllImport("advapi32.dll", SetLastError = true)]
            private static extern bool AdjustTokenPrivileges(IntPtr TokenHandle,
                bool DisableAllPrivileges, ref TokenPrivileges NewState,
                int Zero, IntPtr Null1, IntPtr Null2);

            /// <summary>
            /// Callers combine values with |: Shutdown | PowerOff is 1 | 8 = 9, and adding Force
            /// gives 13. Logoff is 0, so it adds no bit of its own.
            /// </summary>
            internal enum ShutdownFlags
            {
                Force = 4,
                ForceIfHung = 16,
                Logoff = 0,
                PowerOff = 8,
                Reboot = 2,
                Shutdown = 1,
                /// <summary>
                /// Standby and Hibernate are not ExitWindowsEx flag values: ExecuteShutdown suspends or
                /// hibernates the system for them instead of passing them to ExitWindowsEx.
                /// </summary>
                Standby = 22,
                Hibernate = 50
            }
            /// <summary>
            /// Returns false only when the privilege setup throws; otherwise it returns the result
            /// of ExitWindowsEx (or of the suspend call for Standby and Hibernate), which can also be false.
            /// </summary>
            public static bool ExecuteShutdown(ShutdownFlags uFlags)
            {
                // Preparation differs by platform: NT enables a token privilege, while Win9x runs
                // its process cleanup only when the Force bit is set; any other platform goes
                // straight to the request.
                try
                {
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    {
                        WNT();
                    }
                    else if (Environment.OSVersion.Platform == PlatformID.Win32Windows
                        && (uFlags & ShutdownFlags.Force) == ShutdownFlags.Force)
                    {
                        Win9xReboot();
                    }
                }
                catch (Exception)
                {
                    // Any exception from preparation, including the LanderoException thrown by WNT
                    // or one raised by Process.Kill, becomes a plain false.
                    return false;
                }
                // Standby and Hibernate are matched by exact equality, so only the bare value
                // chooses the suspend path; SetSuspendState receives false for both force and
                // disableWakeEvent.
                if (uFlags == ShutdownFlags.Standby || uFlags == ShutdownFlags.Hibernate)
                {
                    return Application.SetSuspendState(uFlags == ShutdownFlags.Hibernate ? PowerState.Hibernate : PowerState.Suspend, false, false);
                }
                // Every other value goes to ExitWindowsEx as its int with 0 as the reason
                // argument; Reboot, for example, sends 2.
                return ExitWindowsEx((int)uFlags, 0);
            }
            /// <summary>
            /// Three native steps in order, each throwing LanderoException on failure: open this
            /// process's token with adjust and query rights, look up the privilege named by a
            /// localized string, then enable that privilege in the token.
            /// </summary>
            private static void WNT()
            {
                IntPtr ProcessHandle = Process.GetCurrentProcess().Handle;
                IntPtr TokenHandle = IntPtr.Zero;
                // TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY is 0x20 | 0x08 = 0x28.
                if (!OpenProcessToken(ProcessHandle,
                    TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref TokenHandle))
                {
                    throw new LanderoException(LocalizedStrings.GetString99());
                }
                long luid = 0;
                // A null system name makes the lookup resolve the name on the local system; the
                // LUID comes back in luid.
                if (!LookupPrivilegeValue(null, LocalizedStrings.GetString100(), ref luid))
                {
                    throw new LanderoException(LocalizedStrings.GetString101());
                }
                // PrivilegeCount must match the entries that follow; the struct holds exactly one,
                // so the count is 1.
                TokenPrivileges NewState = new TokenPrivileges();
                NewState.PrivilegeCount = 1;
                NewState.Privileges = new LuidAndAttributes();
                NewState.Privileges.Luid = luid;
                NewState.Privileges.Attributes = SE_PRIVILEGE_ENABLED;
                // DisableAllPrivileges is false, so only the listed entry changes; a zero buffer
                // length with two null pointers means the previous state is not returned.
                if (!AdjustTokenPrivileges(TokenHandle, false, ref NewState, 0,
                    IntPtr.Zero, IntPtr.Zero))
                {
                    throw new LanderoException(LocalizedStrings.GetString102());
                }
            }
            /// <summary>
            /// Ends every process whose name starts with a localized prefix; the platform test
            /// repeats the check already made by ExecuteShutdown.
            /// </summary>
            private static void Win9xReboot()
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32Windows)
                {
                    foreach (Process c in Process.GetProcesses())
                    {
                        if (c.ProcessName.StartsWith(LocalizedStrings.GetString103()))
                        {
                            c.Kill();
                        }
                    }
                }
            }
            /// <summary>
            /// Pack = 4 places the 8-byte Luid at offset 4, right after the 4-byte count, instead
            /// of padding to 8; the fields sit at offsets 0, 4 and 12 in a 16-byte struct, the
            /// shape AdjustTokenPrivileges reads.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct TokenPrivileges
            {
                public int PrivilegeCount;
                public LuidAndAttributes Privileges;
            }
            /// <summary>
            /// With the same packing, Luid takes bytes 0 to 7 and Attributes bytes 8 to 11, 12
            /// bytes in all.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 4)]
            public struct LuidAndAttributes
            {
                public long Luid;
                public int Attributes;
            }
        }

        /// <summary>
        /// Requests shutdown with power off (1 | 8 = 9); the bool result of ExecuteShutdown is
        /// discarded, so the caller gets no sign of failure.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void 終了()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.Shutdown | ShutdownHelper.ShutdownFlags.PowerOff);
        }
        /// <summary>
        /// Requests a reboot with flag value 2; as with the other actions, the result is not
        /// returned.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void 再起動()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.Reboot);
        }
        /// <summary>
        /// Standby is passed alone, so ExecuteShutdown takes its suspend path instead of calling
        /// ExitWindowsEx.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void スタンバイ()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.Standby);
        }
        /// <summary>
        /// Hibernate is passed alone, so ExecuteShutdown hands it to SetSuspendState with
        /// PowerState.Hibernate.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void 休止状態()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.Hibernate);
        }
        /// <summary>
        /// Logoff is 0, so ExitWindowsEx receives 0 as its flags.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void ログオフ()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.Logoff);
        }

        /// <summary>
        /// Forced power-off shutdown: 8 | 4 | 1 = 13; on Win9x the Force bit also triggers the
        /// process cleanup before the request.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        [自分を]
        public void 強制終了()
        {
            ShutdownHelper.ExecuteShutdown(ShutdownHelper.ShutdownFlags.PowerOff | ShutdownHelper.ShutdownFlags.Force | ShutdownHelper.ShutdownFlags.Shutdown);
        }

        // OSバージョン
        public string バージョン
        {
            get
            {
                // The runtime's combined text of platform, version number and service pack.
                return Environment.OSVersion.VersionString;
            }
        }
        // ビルド番号
        public int ビルド番号
        {
            get
            {
                // Build part of the version the runtime reports; version 10.0.19045 gives 19045.
                return Environment.OSVersion.Version.Build;
            }
        }
        // 種類
        public string 種類
        {
            get
            {
                // Maps platform plus major and minor version to a localized name; NT 6.1, for
                // example, returns GetString51.
                OperatingSystem os = Environment.OSVersion;
                PlatformID platform = os.Platform;
                switch (platform)
                {
                    case PlatformID.Win32Windows:
                        {
                            if (os.Version.Major >= 4)
                            {
                                switch (os.Version.Minor)
                                {
                                    case 0:
                                        return LocalizedStrings.GetString44();
                                    case 10:
                                        return LocalizedStrings.GetString45();
                                    case 90:
                                        return LocalizedStrings.GetString46();
                                }
                            }
                        }
                        break;
                    case PlatformID.Win32NT:
                        {
                            switch (os.Version.Major)
                            {
                                case 4:
                                {
                                    if (os.Version.Minor == 0)
                                    {
                                        return LocalizedStrings.GetString47();
                                    }
                                    break;
                                }
                                case 5:
                                {
                                    if (os.Version.Minor == 0)
                                    {
                                        return LocalizedStrings.GetString48();
                                    }
                                    if (os.Version.Minor == 1)
                                    {
                                        return LocalizedStrings.GetString49();
                                    }
                                    break;
                                }
                                case 6:
                                {
                                    if (os.Version.Minor == 0)
                                    {
                                        return LocalizedStrings.GetString50();
                                    }
                                    if (os.Version.Minor == 1)
                                    {
                                        return LocalizedStrings.GetString51();
                                    }
                                    if (os.Version.Minor == 2)
                                    {
                                        return LocalizedStrings.GetString52();
                                    }
                                    if (os.Version.Minor == 3)
                                    {
                                        return LocalizedStrings.GetString53();
                                    }
                                    break;
                                }
                                case 10:
                                {
                                    return LocalizedStrings.GetString55();
                                }
                                default:
                                {
                                    // Any NT major not listed, such as 3, returns a localized
                                    // prefix followed by the full OSVersion text.
                                    return LocalizedStrings.GetString56() + Environment.OSVersion.ToString();
                                }
                            }
                        }
                        break;
                }
                // Reached for Win9x below major 4 or with an unlisted minor, for NT 4, 5 or 6 with
                // an unlisted minor (such as 5.2), and for every non-Windows platform.
                return LocalizedStrings.GetString4();
            }
        }
        // 名称
        public string 名称
        {
            get
            {
                // Unlike 種類, the name comes from the native version call and can carry an edition
                // suffix.
                return GetOSProductName();
            }
        }
        // ユーザ名
        [要求動作(RequireActions.実行制限の完了で次へ)]
        public string ユーザ名
        {
            get
            {
                return SystemInformation.UserName;
            }
        }
        // コンピュータ名
        [要求動作(RequireActions.実行制限の完了で次へ)]
        public string コンピュータ名
        {
            get
            {
                return SystemInformation.ComputerName;
            }
        }
        /// <summary>
        /// Lists the main-window titles of running processes; processes without a main window
        /// report an empty title and are skipped, duplicate titles are kept, and the order follows
        /// GetProcesses.
        /// </summary>
        [要求動作(RequireActions.実行制限の完了で次へ)]
        public string[] 起動中プログラム一覧
        {
            get
            {
                Process[] pr = Process.GetProcesses();
                List<string> str = new List<string>();
                foreach (var p in pr)
                {
                    string title = p.MainWindowTitle;
                    if(title.Length>0)
                        str.Add(title);
                }
                return str.ToArray();
            }
        }
        /// <summary>
        /// Width of the operating system: 64 on a 64-bit OS, otherwise the pointer size of this
        /// process, which is then 32.
        /// </summary>
        public int ビット数
        {
            get
            {
                int num;
                if (Environment.Is64BitOperatingSystem)
                {
                    num = 64;
                }
                else
                {
                    num = IntPtr.Size * 8;
                }
                return num;
            }
        }
        /// <summary>
        /// Width of this process rather than the OS: a 32-bit process on 64-bit Windows gives 32
        /// here and 64 from ビット数.
        /// </summary>
        public int ビット数モード
        {
            get
            {
                return IntPtr.Size * 8;
            }
        }

        /// <summary>
        /// Fills the version structure with GetVersionExA, first with StructSize 156 and, when that
        /// call returns 0, again with 148; the name is then built from platform, version, suite
        /// mask, product type and, for NT 6 and 10, the GetProductInfo code.
        /// </summary>
        string GetOSProductName()
        {
            NativeInterop.WindowsVersionInfo os = new NativeInterop.WindowsVersionInfo();
            os.StructSize = 156;
            if (NativeInterop.GetVersionExA(ref os) == 0 )
            {
                os.StructSize = 148;
                NativeInterop.GetVersionExA(ref os);
            }

            // Kept when no branch below matches, for example NT major 3 or an unlisted platform.
            string productName = LocalizedStrings.GetString57();
            switch( os.PlatformId )
            {
                case VER_PLATFORM_WIN32_WINDOWS:
                    switch( os.MajorVersion )
                    {
                        case 4:
                            switch( os.MinorVersion )
                            {
                                case 0:
                                    productName = LocalizedStrings.GetString44();
                                    break;
                                case 10:
                                    // An empty service-pack text always yields the plain 4.10
                                    // name; a non-empty one gets the alternative name only if it
                                    // equals GetString59 once GetString58 is replaced.
                                    if( os.ServicePackText.Length>0 && os.ServicePackText.Replace( LocalizedStrings.GetString58(), LocalizedStrings.GetString4() ) == LocalizedStrings.GetString59())
                                    {
                                        productName = LocalizedStrings.GetString60();
                                    }
                                    else
                                    {
                                        productName = LocalizedStrings.GetString45();
                                    }
                                    break;
                                case 90:
                                    productName = LocalizedStrings.GetString46();
                                    break;
                            }
                            break;
                    }
                    break;
                case VER_PLATFORM_WIN32_NT:
                    switch( os.MajorVersion )
                    {
                        case 4:
                            // NT 4 receives one name whatever its minor version.
                            productName = LocalizedStrings.GetString61();
                            break;
                        case 5:
                            switch( os.MinorVersion )
                            {
                                case 0:
                                    productName = LocalizedStrings.GetString48();
                                    // Suite bits are tested in priority order, so a mask with both
                                    // datacenter and enterprise bits (0x80 | 0x02 = 0x82) gets
                                    // only the datacenter suffix.
                                    if( ( os.SuiteMask & VER_SUITE_DATACENTER ) == VER_SUITE_DATACENTER )
                                    {
                                        productName += LocalizedStrings.GetString62();
                                    }
                                    else if( ( os.SuiteMask & VER_SUITE_ENTERPRISE ) == VER_SUITE_ENTERPRISE )
                                    {
                                        productName += LocalizedStrings.GetString63();
                                    }
                                    else 
                                    {
                                        productName += LocalizedStrings.GetString64();
                                    }
                                    break;
                                case 1:
                                    productName = LocalizedStrings.GetString49();
                                    // The personal-suite bit picks one suffix; any other mask gets
                                    // the other.
                                    if( ( os.SuiteMask & VER_SUITE_PERSONAL ) == VER_SUITE_PERSONAL )
                                    {
                                        productName += LocalizedStrings.GetString65();
                                    }
                                    else
                                    {
                                        productName += LocalizedStrings.GetString66();
                                    }
                                    break;
                                case 2:
                                    productName = LocalizedStrings.GetString67();
                                    // Same priority chain extended to blade and WH server bits;
                                    // mask 0x8400 has both of those and gets the blade suffix,
                                    // since blade is tested first.
                                    if( ( os.SuiteMask & VER_SUITE_DATACENTER ) == VER_SUITE_DATACENTER )
                                    {
                                        productName += LocalizedStrings.GetString68();
                                    }
                                    else if( ( os.SuiteMask & VER_SUITE_ENTERPRISE ) == VER_SUITE_ENTERPRISE )
                                    {
                                        productName += LocalizedStrings.GetString69();
                                    }
                                    else if( ( os.SuiteMask & VER_SUITE_BLADE ) == VER_SUITE_BLADE )
                                    {
                                        productName += LocalizedStrings.GetString70();
                                    }
                                    else if( ( os.SuiteMask & VER_SUITE_WH_SERVER ) == VER_SUITE_WH_SERVER )
                                    {
                                        productName += LocalizedStrings.GetString71();
                                    }
                                    else
                                    {
                                        productName += LocalizedStrings.GetString72();
                                    }
                                    break;
                            }
                            break;
                        case 6:
                            switch( os.MinorVersion )
                            {
                                case 0:
                                    // For 6.0 and 6.1 the name depends on ProductType being
                                    // workstation; 6.2 and 6.3 use one name for every product
                                    // type, and other minors keep the default.
                                    if(os.ProductType == VER_NT_WORKSTATION)
                                    {
                                        productName = LocalizedStrings.GetString50();
                                    }
                                    else
                                    {
                                        productName = LocalizedStrings.GetString73();
                                    }
                                    break;
                                case 1:
                                    if(os.ProductType == VER_NT_WORKSTATION)
                                    {
                                        productName = LocalizedStrings.GetString51();
                                    }
                                    else
                                    {
                                        productName = LocalizedStrings.GetString74();
                                    }
                                    break;
                                case 2:
                                        productName = LocalizedStrings.GetString52();
                                    break;
                                case 3:
                                    productName = LocalizedStrings.GetString53();
                                    break;
                            }
                            // When GetProductInfo succeeds its code picks a suffix: 101 adds
                            // nothing, listed codes add their localized suffix, and any other code
                            // adds GetString92 plus the number, so code 5 appends GetString92 then
                            // "5". When it fails, no suffix is added.
                            UInt32 pdwReturnedProductType = 0;
                            if( NativeInterop.GetProductInfo(os.MajorVersion, os.MinorVersion, os.ServicePackMajor, os.ServicePackMinor, out pdwReturnedProductType ) ) {
                                switch(pdwReturnedProductType)
                                {
                                    case 101:
                                        break;
                                    case 4:
                                        productName += LocalizedStrings.GetString69();
                                        break;
                                    case 1:
                                        productName += LocalizedStrings.GetString75();
                                        break;
                                    case 6:
                                        productName += LocalizedStrings.GetString76();
                                        break;
                                    case 3:
                                        productName += LocalizedStrings.GetString77();
                                        break;
                                    case 2:
                                        productName += LocalizedStrings.GetString78();
                                        break;
                                    case 11:
                                        productName += LocalizedStrings.GetString79();
                                        break;
                                    case 47:
                                        productName += LocalizedStrings.GetString80();
                                        break;
                                    case 48:
                                        productName += LocalizedStrings.GetString81();
                                        break;
                                    case 49:
                                        productName += LocalizedStrings.GetString82();
                                        break;
                                    case 16:
                                        productName += LocalizedStrings.GetString83();
                                        break;
                                    case 19:
                                        productName += LocalizedStrings.GetString84();
                                        break;
                                    case 7:
                                        productName += LocalizedStrings.GetString85();
                                        break;
                                    case 79:
                                        productName += LocalizedStrings.GetString86();
                                        break;
                                    case 72:
                                        productName += LocalizedStrings.GetString87();
                                        break;
                                    case 10:
                                        productName += LocalizedStrings.GetString88();
                                        break;
                                    case 14:
                                        productName += LocalizedStrings.GetString89();
                                        break;
                                    case 65:
                                        productName += LocalizedStrings.GetString90();
                                        break;
                                    case 98:
                                        productName += LocalizedStrings.GetString91();
                                        break;
                                    default:
                                        productName = productName + LocalizedStrings.GetString92() + pdwReturnedProductType.ToString();
                                        break;
                                }
                            }
                            break;
                        case 10:
                            // Major 10 is split by build: 19045 is below 22000 and takes
                            // GetString55, while 22000 or higher takes GetString93.
                            if(os.BuildNumber<22000)
                            {
                                productName = LocalizedStrings.GetString55();
                            }
                            else
                            {
                                productName = LocalizedStrings.GetString93();
                            }
                            UInt32 productType = 0;
                            // Unlike the 6.x branch, codes not listed here add nothing, and 101
                            // adds a suffix of its own.
                            if(NativeInterop.GetProductInfo( os.MajorVersion, os.MinorVersion, os.ServicePackMajor, os.ServicePackMinor, out productType ))
                            {
                                switch(productType)
                                {
                                    case 4:
                                        productName += LocalizedStrings.GetString69();
                                        break;
                                    case 6:
                                        productName += LocalizedStrings.GetString94();
                                        break;
                                    case 121:
                                        productName += LocalizedStrings.GetString95();
                                        break;
                                    case 123:
                                        productName += LocalizedStrings.GetString96();
                                        break;
                                    case 101:
                                        productName += LocalizedStrings.GetString97();
                                        break;
                                    case 48:
                                        productName += LocalizedStrings.GetString98();
                                        break;
                                    case 14:
                                        productName += LocalizedStrings.GetString89();
                                        break;
                                    case 10:
                                        productName += LocalizedStrings.GetString88();
                                        break;
                                }
                            }
                            break;
                    }
                    break;
            }

            return productName;
        }

        /// <summary>
        /// Platform and product-type values are compared for equality with the structure fields,
        /// while each suite value is a single bit checked as (SuiteMask &amp; bit) == bit.
        /// </summary>
        const int VER_NT_WORKSTATION = 0x0000001;
        const int VER_PLATFORM_WIN32_NT = 2;
        const int VER_PLATFORM_WIN32_WINDOWS = 1;
        const int VER_SUITE_BLADE = 0x00000400;
        const int VER_SUITE_DATACENTER = 0x00000080;
        const int VER_SUITE_ENTERPRISE = 0x00000002;
        const int VER_SUITE_PERSONAL = 0x00000200;
        const int VER_SUITE_WH_SERVER = 0x00008000;
        /// <summary>
        /// Used by WNT for the rights requested on the token and for the enabled attribute of the
        /// privilege entry.
        /// </summary>
        const int SE_PRIVILEGE_ENABLED = 0x00000002;
        const int TOKEN_ADJUST_PRIVILEGES = 0x0020;
        const int TOKEN_QUERY = 0x0008;
    }
}
