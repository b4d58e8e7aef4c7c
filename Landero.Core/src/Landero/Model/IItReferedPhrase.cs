/*
 * Declares a phrase whose referenced state is read through IsRefered and set through SetRefered.
 */
namespace Landero.Model {
    using Landero.Model;
    
    
    /// <summary>
    /// 前後のコードから後ろが参照される状態にできるもの。
    /// </summary>
    public interface IItReferedPhrase: IPhrase, IStatement, ICodeElement {
        
        bool IsRefered { get; }
        
        void SetRefered();
    }
}
