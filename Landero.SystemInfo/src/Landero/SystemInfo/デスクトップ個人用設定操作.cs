/*
 * Changes the current user's desktop wallpaper. Each entry point passes a file path and fixed
 * style and tile values to SetWallpaper, which writes them under the Control Panel\Desktop
 * registry key and then calls SystemParametersInfo so the change takes effect.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Landero.SystemInfo
{
    public class デスクトップ個人用設定操作 : ILanderoClass
    {
        [DllImport("user32.dll", SetLastError = true)]
        static extern bool SystemParametersInfo(int p0, int p1, string p2, int p3);

        /// <summary>
        /// Write-only; uses style 0 and tile 0.
        /// </summary>
        public string 壁紙 { set => SetWallpaper(value, 0, 0, 0, 0); }


        [手順名("デスクトップの壁紙を", "並べて表示で", "変更する")]
        [自分("として")]
        public void デスクトップの壁紙を並べて表示で変更する([へ]string ファイル名)
        {
            SetWallpaper(ファイル名, 0, 0, 0, 1);
        }

        [自分("として")]
        [手順名("デスクトップの壁紙を", "画面に合わせて", "変更する")]
        public void デスクトップの壁紙を画面に合わせて変更する([へ]string ファイル名)
        {
            SetWallpaper(ファイル名, 0, 0, 2, 0);
        }

        private void SetWallpaper(string fileName, int originX, int originY, int style, int tile)
        {
            // Resolved against the current directory, so the registry and the API call get the
            // same absolute path.
            string fullPath = Path.GetFullPath(fileName);
            int updateFlags;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true))
            {
                if (key == null)
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
                key.SetValue("TileWallpaper", tile.ToString());
                key.SetValue("Wallpaperstyle", style.ToString());
                key.SetValue("WallpaperOriginX", originX.ToString());
                key.SetValue("WallpaperOriginY", originY.ToString());
                key.SetValue("Wallpaper", fullPath);
            }
            // Flag 2 on Windows NT platforms, 3 otherwise.
            updateFlags = Environment.OSVersion.Platform == PlatformID.Win32NT ? 2 : 3;
            // The registry values are already written when this fails, so a failure here leaves
            // them changed.
            if (!SystemParametersInfo(20, 0, fullPath, updateFlags))
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
    }
}
