/*
 * Named cursor table for Windows Forms: each public static property maps a name to one of the
 * stock Cursors. GetNames lists those names by reflection and caches the result on first use.
 */
using System;
using System.Reflection;
using System.Windows.Forms;


namespace Landero
{
    internal class PCursorTable
    {
        /// <summary>
        /// Cache filled by the first GetNames call; later calls reuse it.
        /// </summary>
        private static string[] array;

        public static Cursor 標準
        {
            get
            {
                return Cursors.Default;
            }
        }

        public static Cursor 矢印
        {
            get
            {
                return Cursors.Arrow;
            }
        }

        public static Cursor 十文字
        {
            get
            {
                return Cursors.Cross;
            }
        }

        public static Cursor テキスト選択
        {
            get
            {
                return Cursors.IBeam;
            }
        }

        public static Cursor 手
        {
            get
            {
                return Cursors.Hand;
            }
        }


        public static Cursor 移動
        {
            get
            {
                return Cursors.SizeAll;
            }
        }

        public static Cursor 右上左下
        {
            get
            {
                return Cursors.SizeNESW;
            }
        }

        public static Cursor 上下
        {
            get
            {
                return Cursors.SizeNS;
            }
        }

        public static Cursor 左上右下
        {
            get
            {
                return Cursors.SizeNWSE;
            }
        }

        public static Cursor 左右
        {
            get
            {
                return Cursors.SizeWE;
            }
        }


        public static Cursor 上矢印
        {
            get
            {
                return Cursors.UpArrow;
            }
        }

        public static Cursor 砂時計
        {
            get
            {
                return Cursors.WaitCursor;
            }
        }

        public static Cursor 禁止
        {
            get
            {
                return Cursors.No;
            }
        }

        public static Cursor 矢印とヘルプ
        {
            get
            {
                return Cursors.Help;
            }
        }

        public static Cursor 縦分割
        {
            get
            {
                return Cursors.VSplit;
            }
        }

        public static Cursor 横分割
        {
            get
            {
                return Cursors.HSplit;
            }
        }

        public static string[] GetNames()
        {
            if (array == null)
            {
                // Only public static properties count, so the private cache field is excluded.
                Type type = typeof(PCursorTable);

                // The order is whatever GetProperties returns, which is not guaranteed to follow
                // declaration order.
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Static);

                // One slot per property with no suffix form, unlike the color table's list, so the
                // length equals the number of public static properties.
                array = new string[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                {
                    array[i] = properties[i].Name;
                }
            }

            // The same cached array instance is returned on every call, so writing into it affects
            // all later callers.
            return array;
        }
    }
}
