/*
 * Named color table: each public static property maps a name to a System.Drawing Color, which is a
 * named constant, a system color or a color parsed from a hex string. GetNames finds the names by
 * reflection and caches them, so a new public static property becomes a listed name with no other
 * change.
 */
using System;
using System.Reflection;
using System.Drawing;


namespace Landero
{
    internal class PColorTable
    {
        /// <summary>
        /// Cache filled by the first GetNames call and reused afterwards.
        /// </summary>
        private static string[] array;

        /// <summary>
        /// This first block uses fixed System.Drawing named colors, which do not depend on system
        /// settings.
        /// </summary>
        public static Color 黒
        {
            get
            {
                return Color.Black;
            }
        }

        public static Color 白
        {
            get
            {
                return Color.White;
            }
        }

        public static Color 赤
        {
            get
            {
                return Color.Red;
            }
        }

        public static Color 青
        {
            get
            {
                return Color.Blue;
            }
        }

        public static Color 緑
        {
            get
            {
                return Color.Green;
            }
        }

        public static Color 黄緑
        {
            get
            {
                return Color.YellowGreen;
            }
        }

        public static Color 黄
        {
            get
            {
                return Color.Yellow;
            }
        }

        public static Color 紺
        {
            get
            {
                return Color.DarkBlue;
            }
        }

        public static Color 茶
        {
            get
            {
                return Color.DarkRed;
            }
        }

        public static Color 紫
        {
            get
            {
                return Color.Magenta;
            }
        }

        public static Color ピンク
        {
            get
            {
                return Color.Pink;
            }
        }


        public static Color 水
        {
            get
            {
                // 水 and 深い水 are Aqua and DeepSkyBlue, and 深い黄 is Olive, so the 深い names are not
                // derived from their base entries by any rule.
                return Color.Aqua;
            }
        }

        public static Color 深い水
        {
            get
            {
                return Color.DeepSkyBlue;
            }
        }


        public static Color 深い黄
        {
            get
            {
                return Color.Olive;
            }
        }

        public static Color 灰
        {
            get
            {
                return Color.Gray;
            }
        }

        public static Color ネズミ
        {
            get
            {
                return Color.Silver;
            }
        }

        public static Color 透明
        {
            get
            {
                // Color.Transparent has an alpha of 0, so drawing with it leaves what is beneath
                // visible.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// From here down to オブジェクトの文字 the values come from SystemColors, so they follow the
        /// current system color settings and can differ between machines or after the scheme
        /// changes.
        /// </summary>
        public static Color 標準
        {
            get
            {
                return SystemColors.Window;
            }
        }

        public static Color 標準のウィンドウ
        {
            get
            {
                // Same system color as 標準, so the two names give an identical value.
                return SystemColors.Window;
            }
        }

        public static Color 標準の文字
        {
            get
            {
                return SystemColors.WindowText;
            }
        }

        public static Color デスクトップ
        {
            get
            {
                return SystemColors.Desktop;
            }
        }

        public static Color チップヘルプ
        {
            get
            {
                return SystemColors.Info;
            }
        }

        public static Color チップヘルプの文字
        {
            get
            {
                return SystemColors.InfoText;
            }
        }

        public static Color アクティブウィンドウ
        {
            get
            {
                return SystemColors.ActiveCaption;
            }
        }

        public static Color アクティブウィンドウの文字
        {
            get
            {
                return SystemColors.ActiveCaptionText;
            }
        }

        public static Color 非アクティブウィンドウ
        {
            get
            {
                return SystemColors.InactiveCaption;
            }
        }

        public static Color 非アクティブウィンドウの文字
        {
            get
            {
                return SystemColors.InactiveCaptionText;
            }
        }

        public static Color 選択
        {
            get
            {
                return SystemColors.Highlight;
            }
        }

        public static Color 選択の文字
        {
            get
            {
                return SystemColors.HighlightText;
            }
        }

        public static Color メニュー
        {
            get
            {
                return SystemColors.Menu;
            }
        }

        public static Color メニューの文字
        {
            get
            {
                return SystemColors.MenuText;
            }
        }

        public static Color オブジェクト
        {
            get
            {
                return SystemColors.Control;
            }
        }

        public static Color オブジェクトの文字
        {
            get
            {
                return SystemColors.ControlText;
            }
        }


        /// <summary>
        /// From here on, colors are parsed from #RRGGBB strings by ColorTranslator.FromHtml on
        /// every read, so each access parses again and yields a fully opaque color.
        /// </summary>
        public static Color 肌
        {
            get
            {
                return ColorTranslator.FromHtml("#FFD8B5");
            }
        }


        public static Color オレンジ
        {
            get
            {
                return ColorTranslator.FromHtml("#FF8000");
            }
        }

        public static Color さくら
        {
            get
            {
                return ColorTranslator.FromHtml("#FFD5EA");
            }
        }

        public static Color 森
        {
            get
            {
                return ColorTranslator.FromHtml("#008040");
            }
        }

        public static Color マスカット
        {
            get
            {
                return ColorTranslator.FromHtml("#80FF00");
            }
        }
        public static Color レモン
        {
            get
            {
                return ColorTranslator.FromHtml("#FFFFAA");
            }
        }

        public static Color メロン
        {
            get
            {
                return ColorTranslator.FromHtml("#80FF80");
            }
        }

        public static Color ライム
        {
            get
            {
                // Lower-case hex digits are accepted by FromHtml just as upper-case ones are.
                return ColorTranslator.FromHtml("#d7ff44");
            }
        }

        public static Color スカイブルー
        {
            get
            {
                return ColorTranslator.FromHtml("#86ddff");
            }
        }

        public static Color 青りんご
        {
            get
            {
                return ColorTranslator.FromHtml("#a2f07c");
            }
        }

        public static Color ベージュ
        {
            get
            {
                return ColorTranslator.FromHtml("#e6c58d");
            }
        }

        public static Color マリンブルー
        {
            get
            {
                return ColorTranslator.FromHtml("#00688e");
            }
        }

        /// <summary>
        /// #37b471
        /// </summary>
        public static Color 若竹
        {
            get
            {
                return ColorTranslator.FromHtml("#37b471");
            }
        }

        public static Color ミントグリーン
        {
            get
            {
                return ColorTranslator.FromHtml("#22fab9");
            }
        }

        public static Color ミントブルー
        {
            get
            {
                return ColorTranslator.FromHtml("#22e4fa");
            }
        }

        /// <summary>
        /// #9ae800
        /// </summary>
        public static Color 若葉
        {
            get
            {
                return ColorTranslator.FromHtml("#9ae800");
            }
        }







        public static string[] GetNames()
        {
            if (array == null)
            {
                // Only public static properties are collected, so GetNames itself and the private
                // cache field never appear.
                Type type = typeof(PColorTable);

                // The order is whatever GetProperties returns, which the runtime does not promise
                // to be declaration order, so callers cannot rely on positions.
                PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Static);

                int num = 0;
                // Two slots per property: the bare name and the same name with 色 appended.
                array = new string[properties.Length * 2];
                // For example, with 黒 and 白 returned in that order the result is 黒, 黒色, 白, 白色.
                for (int i = 0; i < properties.Length; i++)
                {
                    array[num++] = properties[i].Name;
                    // The 色 form exists only in this list and matches no property of the class.
                    array[num++] = properties[i].Name + "色";
                }
            }

            // Later calls return the same cached array instance, so a caller that writes into it
            // changes what every later caller sees.
            return array;
        }
    }
}
