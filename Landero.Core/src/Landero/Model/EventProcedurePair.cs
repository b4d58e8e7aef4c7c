/*
 * Pairs an event name with the Procedure to run when that event occurs; the constructor only
 * stores both values, and the public fields stay reassignable afterwards.
 */
namespace Landero.Model;

/// <summary>事象の名称と、その事象で実行される手続きの組。</summary>
public struct EventProcedurePair
{
    /// <summary>事象が生じるときに実行される手続き。</summary>
    public Procedure Procedure;

    /// <summary>事象の名称。</summary>
    public string EventName;

    /// <summary>
    /// 事象と、その事象が生じるときに実行される手続きの組み合わせを初期化する。
    /// </summary>
    /// <param name="eventName">名称</param>
    /// <param name="procedure">内容となる手続き</param>
    public EventProcedurePair(string eventName, Procedure procedure)
    {
        EventName = eventName;
        Procedure = procedure;
    }
}
