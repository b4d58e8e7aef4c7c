namespace Landero.Multimedia.Melody {
    /// <summary>臨時記号を表します。</summary>
    public enum 臨時記号 {
        /// <summary>臨時記号なしを表します。</summary>
        なし,
        /// <summary>シャープを表します。</summary>
        シャープ,
        /// <summary>フラットを表します。</summary>
        フラット,
        /// <summary>ナチュラルを表します。</summary>
        ナチュラル
    }
}
