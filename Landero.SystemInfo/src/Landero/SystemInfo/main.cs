/*
 * Changes the current user's desktop wallpaper. Each public step passes a file name and fixed
 * style and tile values to one private helper. The helper writes those values, zero origins and
 * the full path under the user's Control Panel\Desktop registry key, then calls
 * SystemParametersInfo to apply the wallpaper. Any failure is raised as a Win32Exception.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Landero.SystemInfo
{
    public class デスクトップ操作 : ILanderoGlobalClass, ILanderoStaticClass, ILanderoClass
    {
        [DllImport( "user32.dll", SetLastError = true )]
        private static extern bool SystemParametersInfo( int p0, int p1, string p2, int p3 );

        [手順名( new string[] { "デスクトップの壁紙を", "変更する" } )]
        public void デスクトップの壁紙を変更する( [へ] string ファイル名 )
        {
            壁紙を変更する( ファイル名, 0, 0, 0, 0 );
        }

        [手順名( new string[] { "デスクトップの壁紙を", "並べて表示で", "変更する" } )]
        public void デスクトップの壁紙を並べて表示で変更する( [へ] string ファイル名 )
        {
            壁紙を変更する( ファイル名, 0, 0, 0, 1 );
        }

        [手順名( new string[] { "デスクトップの壁紙を", "画面に合わせて", "変更する" } )]
        public void デスクトップの壁紙を画面に合わせて変更する( [へ] string ファイル名 )
        {
            壁紙を変更する( ファイル名, 0, 0, 2, 0 );
        }

        private void 壁紙を変更する( string fileName, int originX, int originY, int style, int tile )
        {
            // A relative name resolves against the current directory, so the registry and the API
            // both get the same absolute path.
            string fullPath = Path.GetFullPath( fileName );

            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( @"Control Panel\Desktop", true ))
            {
                if (key == null)
                    throw new Win32Exception( Marshal.GetLastWin32Error() );
                // Values are stored as strings, so tile 1 is written as "1".
                key.SetValue( "TileWallpaper", tile.ToString() );
                key.SetValue( "Wallpaperstyle", style.ToString() );
                key.SetValue( "WallpaperOriginX", originX.ToString() );
                key.SetValue( "WallpaperOriginY", originY.ToString() );
                key.SetValue( "Wallpaper", fullPath );
            }

            {
                // Action 20 sets the desktop wallpaper. Flag 2 broadcasts the change. On other
                // platforms flag 1 is added, so the setting is also written to the user profile.
                int flags = Environment.OSVersion.Platform == PlatformID.Win32NT ? 2 : 3;
                if (!SystemParametersInfo( 20, 0, fullPath, flags ))
                    throw new Win32Exception( Marshal.GetLastWin32Error() );
            }
        }
    }
}
