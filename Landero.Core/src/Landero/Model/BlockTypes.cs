namespace Landero.Model {
    using Landero.Model;
    
    
    /// <summary>
    /// ブロックの種類を表します。
    /// </summary>
    public enum BlockTypes {
        
        /// <summary>
        /// 種類ブロック。
        /// </summary>
        種類 = 0,
        
        /// <summary>
        /// 手順ブロック。
        /// </summary>
        手順 = 1,
        
        /// <summary>
        /// 設定項目ブロック。
        /// </summary>
        設定項目 = 2,
        
        /// <summary>
        /// もしブロック。
        /// </summary>
        もし = 3,
        
        /// <summary>
        /// 繰り返しブロック。
        /// </summary>
        繰り返し = 4,
        
        /// <summary>
        /// 表現分岐ブロック。
        /// </summary>
        分岐 = 5,
        
        /// <summary>
        /// 名前空間ブロック。
        /// </summary>
        名前空間 = 6,
        
        /// <summary>
        /// 監視領域。
        /// </summary>
        監視 = 7,
        
        /// <summary>
        /// 対象限定領域。
        /// </summary>
        対象限定 = 8,
    }
}
