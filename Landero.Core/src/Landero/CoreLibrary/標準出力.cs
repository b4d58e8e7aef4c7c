/*
 * Wraps System.Console for Landero scripts. Static members of コンソール print values, read lines,
 * clear the screen and expose buffer, window and color settings, and 標準出力 inherits them and adds
 * an instance writer. The object-printing paths unwrap values that implement IPStringConvertable
 * to their 内容 before writing. 表示 and 表示して改行 first pass the value through PConverter.CreateValue.
 */
using System;

namespace Landero.CoreLibrary
{
    /// <summary>
    /// コンソール(コマンドプロンプト)に、文字を表示したり、入力したりするための部品です。
    /// </summary>
    [種類(DocUrl = "/core/console.htm")]
    public class 標準出力 : コンソール
    {
        /// <summary>
        /// Writes the string as it is, with no line break and no unwrapping.
        /// </summary>
        [自分へ] public void 書き出す([をと] string text)
        {
            Console.Write(text); // 「コンソールに出力」に丸投げ
        }
    }

    /// <summary>
    /// コンソール(コマンドプロンプト)に、文字を表示したり、入力したりするための部品です。
    /// </summary>
    [種類(DocUrl = "/core/console.htm")]
    [説明("コンソール(コマンドプロンプト)に、文字を表示したり、入力したりするための部品です。")]
    public class コンソール : ILanderoStaticClass, ILanderoClass
    {
        /// <summary>
        /// 指定された実行結果を、画面に出力します。
        /// 内容は、文字列から変換することもできます。
        /// </summary>
        [自分へ] public static void 表示([をと] object 内容)
        {
            // Convertible values are unwrapped to their 内容 so that Console.Write prints that
            // content instead of the object's ToString; a .NET value (a byte[] a call bound at run time gives) as its script value.
            内容 = PConverter.CreateValue(内容);
            if(内容 is IPStringConvertable)
                内容 = (内容 as IPStringConvertable).内容;

            Console.Write(内容);
            return;
        }
        /// <summary>
        /// 指定された実行結果を、改行付きで画面に出力します。
        /// 内容は、文字列から変換することもできます。
        /// </summary>

        [自分へ] public static void 表示して改行([をと] object 内容)
        {
            // Same conversion and unwrapping as 表示; only the trailing newline differs.
            内容 = PConverter.CreateValue(内容);
            if(内容 is IPStringConvertable)
                内容 = (内容 as IPStringConvertable).内容;

            Console.WriteLine(内容);
            return;
        }

        /// <summary>
        /// 指定された文字列を、画面に出力します。
        /// </summary>
        [自分へ] public static void 出力([をと] string 内容)
        {
            Console.Write(内容);
            return;
        }

        /// <summary>
        /// 指定された文字列を、改行付きで画面に出力します。
        /// </summary>

        [自分へ] public static void 出力して改行([をと] string 内容)
        {
            Console.WriteLine(内容);
            return;
        }

        /// <summary>
        /// Unlike 表示, this object overload skips PConverter.CreateValue, so only values that
        /// already implement IPStringConvertable are unwrapped. Any other object is printed through
        /// Console.Write's usual ToString formatting.
        /// </summary>
        [自分へ] public static void 出力([をと] object 内容){
            if(内容 is IPStringConvertable)
                内容 = (内容 as IPStringConvertable).内容;

            Console.Write(内容);
            return;
        }

        /// <summary>
        /// Object counterpart of 出力して改行, with the same unwrapping as 出力(object) and no CreateValue
        /// step.
        /// </summary>
        [自分へ] public static void 出力して改行([をと] object 内容){
            if(内容 is IPStringConvertable)
                内容 = (内容 as IPStringConvertable).内容;

            Console.WriteLine(内容);
            return;
        }

        /// <summary>
        /// キーボードから入力された文字列を、1行分読み取って、文字列に変換して返します。
        /// </summary>

        [自分から] public static string 受け取る()
        {
            // Returns null once input has reached its end, so callers can receive null as well as
            // an empty string.
            return Console.ReadLine();
        }

        /// <summary>
        /// キーボードから入力された文字列を、メッセージを指定した場合はメッセージを先に出力した後、1行分読み取って、文字列に変換して返します。
        /// </summary>

        [自分で] public static string 聞く([をと, 省略] string メッセージ)
        {
            // The prompt is written on its own line, and only when it is non-null and non-empty,
            // so an omitted message reads input with nothing printed first.
            if (!string.IsNullOrEmpty(メッセージ)) 
                Console.WriteLine(メッセージ);
            return Console.ReadLine();
        }

        /// <summary>
        /// 変更した設定を、標準に戻します。
        /// </summary>

        [自分を] public static void 初期化する(){
            // Restores both the foreground and background colors to the console defaults; buffer
            // and window sizes are left unchanged.
            Console.ResetColor();
            return;
        }

        /// <summary>
        /// クリアします。
        /// </summary>
        [自分を]
        public static void クリアする()
        {
            // Clears the console buffer and moves the cursor to the top-left position.
            Console.Clear();
            return;
        }

        [自分で]
        public static string 文字列化([を] ILanderoValue 内容){
            // The cast throws InvalidCastException when the value does not implement
            // IPConvertable.
            return PConverter.ToString((IPConvertable)内容);
        }

        /// <summary>
        /// 現在のコンソールバッファの幅を計算します。または、コンソールバッファの幅を設定します。
        /// </summary>

        public static int 桁数 { get => Console.BufferWidth; set => Console.BufferWidth = value; }

        /// <summary>
        /// 現在のコンソールバッファの高さを計算します。また、コンソールバッファの高さを設定します。
        /// </summary>

        public static int 行数 { get => Console.BufferHeight; set => Console.BufferHeight = value; }

        /// <summary>
        /// コンソールウィンドウの水平位置を左端から数えたウィンドウの左端として計算し、または、設定します。
        /// </summary>

        public static int 横 { get => Console.WindowLeft; set => Console.WindowLeft = value; }

        /// <summary>
        /// コンソールウィンドウの垂直位置を、ウィンドウの上端からの位置として計算し、または、設定します。
        /// </summary>

        public static int 縦 { get => Console.WindowTop; set => Console.WindowTop = value; }

        /// <summary>
        /// アクティブなコンソールバッファに対するコンソールウィンドウの幅を取得し、または、設定します。
        /// </summary>

        public static int 幅 { get => Console.WindowWidth; set => Console.WindowWidth = value; }

        /// <summary>
        /// アクティブなコンソールバッファに対するコンソールウィンドウの高さを取得し、または、設定します。
        /// </summary>

        public static int 高さ { get => Console.WindowHeight; set => Console.WindowHeight = value; }

        /// <summary>
        /// コンソールの前景色を取得し、または、設定します。
        /// </summary>

        public static ConsoleColor 文字色 { get => Console.ForegroundColor; set => Console.ForegroundColor = value; }

        /// <summary>
        /// コンソールバックグラウンド色を取得し、または、設定します。
        /// </summary>

        public static ConsoleColor 背景色 { get => Console.BackgroundColor; set => Console.BackgroundColor = value; }
    }
}
