/*
 * Captures parts of the screen into new Bitmaps with Graphics.CopyFromScreen. The area can be a
 * rectangle given by the caller, the whole monitor under the mouse cursor, or the foreground
 * window's rectangle from user32. Each capture makes a bitmap the size of the area and copies the
 * screen area to its top-left corner. The returned image belongs to the caller.
 */
using Landero.WinControl;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;


namespace Landero.PGraphics
{
    /// <summary>
    /// 「スクリーンショット」は、スクリーン上に表示された内容を画像として取り込むことができる種類です。
    /// </summary>
    [種類(DocUrl = "/pgraphics/screenshot.htm")]
    [要求動作(RequireActions.InnerAPI)]
    [説明("「スクリーンショット」は、スクリーン上に表示された内容を画像として取り込むことができる種類です。")]
    public class スクリーンショット:ILanderoStaticClass
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        [DllImport("user32.dll")]
        private static extern int GetWindowRect(IntPtr hWnd, out WindowRect rect);
        /// <summary>
        /// The field order matches the Win32 RECT struct that GetWindowRect fills in: left, top,
        /// right, bottom.
        /// </summary>
        private struct WindowRect
        {
            public int Left;   // 矩形の左上隅の x 座標
            public int Top;  // 矩形の左上隅の y 座標
            public int Right;  // 矩形の右下隅の x 座標
            public int Bottom; // 矩形の右下隅の y 座標
        }

        /// <summary>
        /// スクリーンショットを取り込みます。
        /// </summary>
        [自分を]
        public Image 取り込む()
        {
            return 画面全体を取り込む();
        }

        /// <summary>
        /// 指定したサイズのスクリーンショットを取り込みます。
        /// </summary>
        [自分("として")]
        public Image 取り込む([を] Rectangle 座標)
        {
            // Bitmap rejects zero or negative sizes, so an empty rectangle fails here.
            Bitmap bmp = new Bitmap(座標.Width, 座標.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(座標.X, 座標.Y, 0, 0, 座標.Size, CopyPixelOperation.SourceCopy);
                // Returning inside the using block disposes only the Graphics. The bitmap goes to
                // the caller.
                return bmp;
            }
        }

        /// <summary>
        /// スクリーン全体を取り込みます。
        /// </summary>
        [自分("として")]
        [手順名("画面全体を", "取り込む")]
        public Image 画面全体を取り込む()
        {
            // Only the monitor that holds the cursor is captured. Its X and Y may be negative for
            // a monitor left of or above the primary one.
            Rectangle rect = Screen.FromPoint(Cursor.Position).Bounds;
            Bitmap bmp = new Bitmap(rect.Width, rect.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(rect.X, rect.Y, 0, 0, rect.Size, CopyPixelOperation.SourceCopy);
                return bmp;
            }
        }

        /// <summary>
        /// 現在最前面にあるウィンドウを取り込みます。
        /// </summary>
        [自分("として")]
        [手順名("現在ウィンドウを", "取り込む")]
        public Image 現在ウィンドウを取り込む()
        {
            var hWnd = GetForegroundWindow();
            // The return value of GetWindowRect is not checked, so rect holds whatever the call
            // left in it.
            GetWindowRect(hWnd, out WindowRect rect);
            // Right and bottom lie just outside the window, so the width is right minus left. For
            // example, left 100 and right 900 give a width of 800.
            Rectangle r = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
            Bitmap bmp = new Bitmap(r.Width, r.Height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.CopyFromScreen(rect.Left, rect.Top, 0, 0, r.Size, CopyPixelOperation.SourceCopy);
                return bmp;
            }
        }
    }
}
