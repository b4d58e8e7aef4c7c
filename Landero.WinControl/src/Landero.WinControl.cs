/*
 * Declares enums that give their own member names to WinForms enum values, plus drawing delegates,
 * a canvas-panel interface, task dialog enums and an underline-style enum. Every enum in the
 * Landero namespaces carries 列挙体Attribute. Most pass it the WinForms type whose values they copy,
 * so a cast in either direction keeps the same number. The rest pass no type and number their
 * members themselves. The code holds no state and runs no logic; its only rule is that each
 * member's number equals the value written on its right.
 */
using Microsoft.WindowAPI;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Landero
{
    /// <summary>
    /// Each member takes its number straight from CloseReason, so a CloseReason cast to this enum
    /// lands on the member of the same meaning.
    /// </summary>
    [Landero.列挙体Attribute(typeof(CloseReason))]
    public enum 閉じる理由列挙
    {
        なし = CloseReason.None,
        シャットダウン = CloseReason.WindowsShutDown,
        MDI閉じる = CloseReason.MdiFormClosing,
        ユーザ操作 = CloseReason.UserClosing,
        タスクマネージャ = CloseReason.TaskManagerClosing,
        親ウィンドウ = CloseReason.FormOwnerClosing,
        終了命令 = CloseReason.ApplicationExitCall
    }
    namespace WinControl
    {
        /// <summary>
        /// With [Flags] and values copied from DragDropEffects, combined effects such as Copy |
        /// Move cast across as one value and can be tested bit by bit.
        /// </summary>
        [列挙体Attribute(typeof(DragDropEffects))]
        [Flags]
        public enum ドラッグドロップ列挙体
        {
            コピー = DragDropEffects.Copy,
            なし = DragDropEffects.None,
            ショートカット = DragDropEffects.Link,
            移動 = DragDropEffects.Move,
            スクロール = DragDropEffects.Scroll,
            すべて = DragDropEffects.All
        }
        [列挙体Attribute(typeof(DockStyle))]
        public enum ドッキング方向enum
        {
            上 = DockStyle.Top,
            下 = DockStyle.Bottom,
            左 = DockStyle.Left,
            右 = DockStyle.Right,
            全体 = DockStyle.Fill,
            なし = DockStyle.None
        }
        [列挙体Attribute(typeof(FlatStyle))]
        public enum フラットスタイルenum
        {
            システム = FlatStyle.System,
            ポップアップ = FlatStyle.Popup,
            標準 = FlatStyle.Standard,
            フラット = FlatStyle.Flat
        }
        /// <summary>
        /// ContentAlignment values are single bits rather than 0, 1, 2, so the numbers here follow
        /// that pattern and the member order carries no meaning.
        /// </summary>
        [Landero.列挙体Attribute(typeof(ContentAlignment))]
        public enum 配置enum
        {
            上中央 = ContentAlignment.TopCenter,
            左上 = ContentAlignment.TopLeft,
            右上 = ContentAlignment.TopRight,
            左 = ContentAlignment.MiddleLeft,
            左下 = ContentAlignment.BottomLeft,
            下中央 = ContentAlignment.BottomCenter,
            右下 = ContentAlignment.BottomRight,
            右 = ContentAlignment.MiddleRight,
            中央 = ContentAlignment.MiddleCenter,
        }
        /// <summary>
        /// Uses literals 0 to 4 instead of ImageLayout members; they match ImageLayout's None,
        /// Tile, Center, Stretch and Zoom values in that order, so a cast keeps its meaning.
        /// </summary>
        [列挙体Attribute(typeof(ImageLayout))]
        public enum 画像配置enum
            : int
        {
            なし = 0,
            タイル = 1,
            中央 = 2,
            伸縮= 3,
            拡大 = 4
        }
        [列挙体Attribute(typeof(DateTimePickerFormat))]
        public enum 日付選択書式enum
        {
            短い形式 = DateTimePickerFormat.Short,
            長い形式 = DateTimePickerFormat.Long,
            時刻形式 = DateTimePickerFormat.Time,
            カスタム = DateTimePickerFormat.Custom
        }
        [列挙体Attribute(typeof(Orientation))]
        public enum 方向enum
        {
            水平 = Orientation.Horizontal,
            垂直 = Orientation.Vertical
        }
        [列挙体Attribute(typeof(ProgressBarStyle))]
        public enum プログレスバー見た目enum
        {
            標準 = ProgressBarStyle.Blocks,
            連続 = ProgressBarStyle.Continuous,
            スクロール = ProgressBarStyle.Marquee,
        }
        /// <summary>
        /// No type is passed, so the members number from 0: 自動 is 0 and VS2012 is 5.
        /// </summary>
        [列挙体Attribute]
        public enum テーマ選択肢
        {
            自動, 標準, Office2003, Office2007, VS2010, VS2012
        }
        /// <summary>
        /// Numbers come from TaskbarProgress.TaskbarStates rather than a WinForms enum.
        /// </summary>
        [列挙体Attribute(typeof(TaskbarProgress.TaskbarStates))]
        public enum タスクバープログレス状態
        {
            なし = TaskbarProgress.TaskbarStates.NoProgress,
            標準 = TaskbarProgress.TaskbarStates.Normal,
            エラー = TaskbarProgress.TaskbarStates.Error,
            中断 = TaskbarProgress.TaskbarStates.Paused,
            連続 = TaskbarProgress.TaskbarStates.Indeterminate,
        }
        [列挙体Attribute(typeof(TextImageRelation))]
        public enum 文字図形配置enum
        {
            横に画像と文字 = TextImageRelation.ImageBeforeText,
            横に文字と画像 = TextImageRelation.TextBeforeImage,
            縦に画像と文字 = TextImageRelation.ImageAboveText,
            縦に文字と画像 = TextImageRelation.TextAboveImage,
            重ねる = TextImageRelation.Overlay,
        }
        /// <summary>
        /// Copies HorizontalAlignment, so 左 is 0, 右 is 1 and 中央 is 2.
        /// </summary>
        [列挙体Attribute(typeof(HorizontalAlignment))]
        public enum 縦配置選択肢
        {
            左 = HorizontalAlignment.Left,
            右 = HorizontalAlignment.Right,
            中央 = HorizontalAlignment.Center
        }
        [列挙体Attribute(typeof(TickStyle))]
        public enum 目盛りenum
        {
            なし = TickStyle.None,
            両方 = TickStyle.Both,
            下 = TickStyle.BottomRight,
            上 = TickStyle.TopLeft
        }
        [列挙体Attribute(typeof(SearchDirectionHint))]
        public enum 移動enum
        {
            上 = SearchDirectionHint.Up,
            左 = SearchDirectionHint.Left,
            右 = SearchDirectionHint.Right,
            下 = SearchDirectionHint.Down
        }
        /// <summary>
        /// No type is passed; the members number 0 to 7 in declaration order, so reordering them
        /// changes every stored value.
        /// </summary>
        [列挙体Attribute]
        public enum メニュー項目部品名
        {
            なし,
            メニュー項目,
            項目,
            区切り線,
            境界線,
            区切り線部品,
            ラベル,
            ボタン,
        }
        /// <summary>
        /// Only two BorderStyle values have names here, so BorderStyle.Fixed3D cast to this enum
        /// gives a number with no member.
        /// </summary>
        [列挙体Attribute(typeof(BorderStyle))]
        public enum 枠enum
        {
            なし = BorderStyle.None,
            線 = BorderStyle.FixedSingle
        }
        [列挙体Attribute(typeof(AutoSizeMode))]
        public enum 自動調整方法enum
        {
            伸縮 = AutoSizeMode.GrowAndShrink,
            拡大のみ = AutoSizeMode.GrowOnly
        }
        [列挙体Attribute(typeof(LeftRightAlignment))]
        public enum 左右配置選択肢
        {
            左 = LeftRightAlignment.Left,
            右 = LeftRightAlignment.Right,
        }
        [列挙体Attribute(typeof(View))]
        public enum 表示方法enum
        {
            大きいアイコン = View.LargeIcon,
            詳細 = View.Details,
            小さいアイコン = View.SmallIcon,
            一覧 = View.List,
            縮小版 = View.Tile,
        }
        /// <summary>
        /// The explicit 0, 1 and 2 fix the numbers so adding members cannot shift them.
        /// </summary>
        [列挙体Attribute]
        public enum 左右中央選択肢
        {
            左 = 0,
            中央 = 1,
            右 = 2
        }
        [列挙体Attribute]
        public enum 左右中央ボタン選択肢
        {
            左ボタン = 0,
            中央ボタン = 1,
            右ボタン = 2
        }
        namespace Strip
        {
            /// <summary>
            /// Twenty-two members numbered 0 to 21 in declaration order.
            /// </summary>
            [Landero.列挙体Attribute]
            public enum バー部品名列挙体
            {
                メニュー付きボタン,
                メニュー付きボタン部品,
                メニューボタン,
                メニューボタン部品,
                メニュー項目,
                メニュー,
                プログレスバー,
                プログレスバー部品,
                状況ラベル,
                状況ラベル部品,
                ラベル,
                ラベル部品,
                選択リスト,
                選択リスト部品,
                テキスト,
                テキスト部品,
                区切り線,
                区切り線部品,
                境界線,
                ボタン,
                ボタン部品,
                項目
            }
            [Landero.列挙体Attribute(typeof(ToolStripItemAlignment))]

            public enum ToolStrip配置enum
            {
                左 = ToolStripItemAlignment.Left,
                右 = ToolStripItemAlignment.Right,
            }
            /// <summary>
            /// Landero.列挙体 names the same attribute as Landero.列挙体Attribute, because C# adds the
            /// Attribute suffix when it looks the name up. なし maps to Border3DStyle.Flat.
            /// </summary>
            [Landero.列挙体(typeof(Border3DStyle))]
            public enum 立体枠enum
            {
                なし = Border3DStyle.Flat,
                浮き出し = Border3DStyle.Raised,
                くぼみ = Border3DStyle.Sunken
            }
            /// <summary>
            /// ToolStripStatusLabelBorderSides is a bit set, so sides combined with | cast back and
            /// forth even though this enum lacks [Flags].
            /// </summary>
            [Landero.列挙体Attribute(typeof(ToolStripStatusLabelBorderSides))]
            public enum 境界線enum
            {
                なし = ToolStripStatusLabelBorderSides.None,
                左 = ToolStripStatusLabelBorderSides.Left,
                右 = ToolStripStatusLabelBorderSides.Right,
                上 = ToolStripStatusLabelBorderSides.Top,
                下 = ToolStripStatusLabelBorderSides.Bottom,
                すべて = ToolStripStatusLabelBorderSides.All
            }
        }
        /// <summary>
        /// The Point carries an offset, so a handler can draw with coordinates shifted by it.
        /// </summary>
        public delegate void DrawerEventHandler(Graphics g, Point offset);
        public delegate void DrawerInvokeHandler(Graphics g);
        /// <summary>
        /// Members a panel exposes to its drawer: GetDrawer returns the CanvasDrawer, Invalidate
        /// marks a rectangle for repaint, and CanvasSize is read-only.
        /// </summary>
        public interface IDrawPanel
        {
            [除外]
            void Invalidate(Rectangle clip);
            CanvasDrawer GetDrawer();
            [除外]
            Graphics CreateGraphics();
            Color BackColor { get; set; }
            Size CanvasSize { get; }
        }
    }
}
namespace Microsoft.WindowAPI
{
    /// <summary>
    /// Declared as uint; None is 0 and the other four count down by one from 0xFFFF to 0xFFFC.
    /// </summary>
    public enum TaskDialogIcon : uint
    {
        None,
        Warning = 0xFFFF,
        Error = 0xFFFE,
        Information = 0xFFFD,
        Shield = 0xFFFC,
    }
    /// <summary>
    /// Created is 0 and ButtonClicked is set to 2, so the members after it number on from 3 through
    /// ExpandoButtonClicked at 10. No member has the value 1.
    /// </summary>
    public enum TaskDialogNotification
    {
        Created,
        ButtonClicked = 2,
        HyperlinkClicked,
        Timer,
        Destroyed,
        RadioButtonClicked,
        DialogConstructed,
        VerificationClicked,
        Help,
        ExpandoButtonClicked
    }
}
namespace brirevo.Controls
{
    /// <summary>
    /// The first eleven names number 0 to 10, so HairLine is 10.
    /// </summary>
    public enum UnderlineStyle
    {
        None,
        Line,
        Word,
        Double,
        Dotted,
        Linedash,
        Dashdot,
        Dashdotdot,
        Wave,
        Thick,
        HairLine,
        // Names the designer's RTF writer (016 RTFCodeBuilder) uses, joined to the styles above by
        // the RTF control word it writes for each: \ul, \ulth, \uld, \uldash, \uldashd, \uldashdd.
        Single = Line,
        /// <summary>
        /// Each alias shares its target's number, so SingleThick and Thick are both 9.
        /// Enum.ToString on such a value may return either name, so compare values rather than
        /// names.
        /// </summary>
        SingleThick = Thick,
        Dot = Dotted,
        DashSpace = Linedash,
        Dash = Dashdot,
        ThickDash = Dashdotdot
    }
}
