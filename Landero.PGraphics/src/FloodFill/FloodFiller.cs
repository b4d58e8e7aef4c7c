using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace FloodFill
{
    /// <summary>
    /// 塗りつぶし機能のクラスです。
    /// </summary>
    class FloodFiller
    {
        /// <summary>
        /// 塗る画像
        /// </summary>
        protected Bitmap bitmap;

        /// <summary>
        /// 開始点
        /// </summary>
        protected Point seedPoint;

        /// <summary>
        /// 検査済フラグ
        /// </summary>
        protected bool[,] visited;

        /// <summary>
        /// 未処理の開始点
        /// </summary>
        private Stack<Point> pendingSeeds;

        protected Color highlightColor = Color.Green;

        /// <summary>
        /// 色の範囲
        /// </summary>
        protected byte[] tolerance = new byte[] { 2, 2, 2, 2 };

        /// <summary>
        /// 色の範囲を取得する
        /// </summary>
        internal byte[] GetTolerance()
        {
            return tolerance;
        }

        /// <summary>
        /// 色の範囲を設定する
        /// </summary>
        internal void SetTolerance(byte[] value)
        {
            tolerance = value;
        }

        /// <summary>
        /// 塗る色
        /// </summary>
        private int _pixelColor = 0x00FF00; //緑色で初期化する。


        /// <summary>
        /// 塗りつぶす
        /// </summary>
        internal unsafe void Fill(Bitmap img, Point point, Color colour)
        {
            // Stored in BGRA byte order to match a 32-bit pixel read as little-endian int.
            _pixelColor = PackColor(colour.B, colour.G, colour.R, colour.A); //色を初期化する。

            // Offsets assume 4 bytes per pixel, so only 32-bit pixel formats fill correctly.
            BitmapData dat = img.LockBits(new Rectangle(0, 0, img.Width, img.Height), ImageLockMode.ReadWrite, img.PixelFormat); //編集用に取得する
            byte* ptrFirstPixel = (byte*)(void*)dat.Scan0; //最初の0,0を取得する。
            int posi = GetPointOffset(point.X, point.Y, dat.Stride); //初期値

            // The seed colour is copied into a local so repainting the seed pixel does not change
            // what is compared.
            int initColour = *(int*)(ptrFirstPixel + posi); //始点の色を取得する
            // One extra column and row, because the scans check visited one step past the edge
            // before stopping.
            visited = new bool[dat.Width + 1, dat.Height + 1];
            pendingSeeds = new Stack<Point>();
            pendingSeeds.Push(point);
            while (pendingSeeds.Count > 0)
            {
                Point seed = pendingSeeds.Pop();
                if (!visited[seed.X, seed.Y])
                    FillLine(ptrFirstPixel, seed.X, seed.Y, new Size(dat.Width, dat.Height), dat.Stride, (byte*)&initColour);
            }
            img.UnlockBits(dat);
        }

        /// <summary>
        /// 指定位置の行を左右に塗り、上下の行へ塗り広げる。
        /// </summary>
        /// <param name="ptrFirstPixel">0,0のポインタ</param>
        /// <param name="x">現在位置x</param>
        /// <param name="y">現在位置y</param>
        /// <param name="area">画像の大きさ</param>
        /// <param name="stride">1行のバイト数</param>
        /// <param name="colour">塗り開始時の色</param>
        private unsafe void FillLine(byte* ptrFirstPixel, int x, int y, Size area, int stride, byte* colour)
        {
            int posi = GetPointOffset(x, y, stride);  //いま初期値
            int* ptrColorPosition = (int*)(ptrFirstPixel + posi);
            int j = x;
            int* ptrCurrent = ptrColorPosition;
            do
            {
                *ptrCurrent = _pixelColor;
                visited[j, y] = true;
                j--;
                ptrCurrent--;
                // Stops at the left edge, at a pixel outside the tolerance, or at one already
                // filled.
                if (j < 0 || !IsTargetColor((byte*)ptrCurrent, colour) || visited[j, y])
                    break;
            } while (true);
            j++;

            int k = x;
            ptrCurrent = ptrColorPosition;
            do
            {
                *ptrCurrent = _pixelColor;
                visited[k, y] = true;
                k++;
                ptrCurrent++;
                // Stops at the right edge under the same rules.
                if (k >= area.Width || !IsTargetColor((byte*)ptrCurrent, colour) || visited[k, y])
                    break;
            } while (true);
            // j and k now bound the filled run, inclusive.
            k--; //kは塗り終わった右端の座標となっている。

            ptrCurrent = (int*)(ptrFirstPixel + GetPointOffset(j, y, stride));
            for (int i = j; i <= k; i++)
            {
                // Each pixel of the run queues a fill of the row above and below it.
                if (y > 0 && IsTargetColor(ptrFirstPixel + GetPointOffset(i, y - 1, stride), colour) && !visited[i, y - 1])
                    pendingSeeds.Push(new Point(i, y - 1));
                if (y < area.Height - 1 && IsTargetColor(ptrFirstPixel + GetPointOffset(i, y + 1, stride), colour) && !visited[i, y + 1])
                    pendingSeeds.Push(new Point(i, y + 1));
                ptrCurrent++;
            }
        }

        /// <summary>
        /// BGRAを種値に変換
        /// </summary>
        public static int PackArgb(byte b, byte g, byte r, byte a)
        {
            // Shifts place A in the top byte; an alpha of 128 or more makes the int negative.
            return b + (g << 8) + (r << 16) + (a << 24);
        }

        /// <summary>
        /// BGRを種値に変換
        /// </summary>
        public static int PackRgb(byte b, byte g, byte r)
        {
            return b + (g << 8) + (r << 16);
        }


        /// <summary>
        /// BGRAを種値に変換
        /// </summary>
        public static int PackColor(byte b, byte g, byte r, byte a)
        {
            return b + (g << 8) + (r << 16) + (a << 24);
        }

        /// <summary>
        /// 色が許容範囲内かを調べる
        /// </summary>
        private unsafe bool IsTargetColor(byte* pointer, byte* colour)
        {
            bool isOK = true;
            // B, G, R and alpha are compared, so black lines on a transparent canvas hold. With
            // tolerance 2, a seed byte of 100 matches 98 to 102.
            for (byte i = 0; i < 4; i++) //色が許容誤差外なら false 3色と透明度とも
                isOK &= pointer[i] >= (int)colour[i] - tolerance[i] && !(pointer[i] > (int)colour[i] + tolerance[i]);

            return isOK;
        }

        /// <summary>
        /// 指定座標の、ピクセルオフセット値を求める。
        /// </summary>
        /// <param name="x">x座標</param>
        /// <param name="y">y座標</param>
        /// <param name="stride">ストライド（1行展開するときのバイト数）</param>
        private int GetPointOffset(int x, int y, int stride)
        {
            // For example stride 400, x 3, y 2 gives 812.
            return stride * y + x * 4;
        }

        /// <summary>
        /// 例外の発生を通知するイベント
        /// </summary>
        public event ItemHandler ExceptionRaised;

        /// <summary>
        /// イベントを発生させる
        /// </summary>
        protected void OnExceptionRaised(ExceptionEventArgs e)
        {
            ExceptionRaised?.Invoke(this, e);
        }
    }

    class ExceptionEventArgs : EventArgs
    {
        private Exception _ex;
        public ExceptionEventArgs(Exception ex)
        {
            _ex = ex;
        }

        public Exception Exception()
        {
            return _ex;
        }
    }
}
