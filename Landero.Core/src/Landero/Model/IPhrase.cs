namespace Landero.Model {
    using Landero.Model;
    using Landero.TypeModel;
    
    
    /// <summary>
    /// 称具構文の文末もしくは言語化される要素を表します。
    /// </summary>
    public interface IPhrase: IStatement, ICodeElement {
        /// <summary>
        /// このコード要素によって表される Landero の型を取得します。
        /// </summary>
        Landero.TypeModel.PType GetPType();

        string ActualText { get; }

        /// <summary>
        /// Text meant for display. Some implementations return ActualText unchanged.
        /// </summary>
        string DisplayText { get; }
    }
    
    /// <summary>
    /// 評価式を引数として与える対象を持つことを表す。
    /// </summary>
    public interface IReceiverExpression {
        
        /// <summary>
        /// 与える式を表す句を取得する。
        /// </summary>
        IPhrase Receiver { get; }

    }
}
