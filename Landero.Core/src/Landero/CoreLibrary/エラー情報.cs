namespace Landero.CoreLibrary
{
    /// <summary>
    /// The error a script caught: number, message, file and line. A scope that holds one records
    /// its errors here instead of stopping the engine.
    /// </summary>
    [種類(LoadMode = ClassLoadMode.ObjectOnly)]
    public class エラー情報 : ILanderoClass
    {
        [設定項目("番号")]
        public int 番号 { get; set; }

        [設定項目("メッセージ")]
        public string メッセージ { get; set; }

        [設定項目("ファイル")]
        public string ファイル { get; set; }

        [設定項目("行番号")]
        public int 行番号 { get; set; }
    }
}
