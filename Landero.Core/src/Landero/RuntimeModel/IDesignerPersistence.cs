namespace Landero.RuntimeModel
{
    using Model;

    /// <summary>
    /// サイト内に本文書を反映するためのデザイナー類を定義する。
    /// </summary>
    [非表示]
    public interface IDesignerPersistence : ILanderoClass, IPConvertable
    {
        /// <summary>
        /// 内容を取得する。デザイナー類で作成したもののみ有効
        /// </summary>
        string 内容 { get; }

    }

}
