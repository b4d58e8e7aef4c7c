/*
 * Declares the debugger contracts: IInspectorScope exposes evaluation, the call stack, variables
 * and the current statement and last result of a paused program, StepAction picks how execution
 * resumes, and IDebugBreakService is a host service asked to break at a BreakRange.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;

namespace Landero.Debugger
{
    public interface IInspectorScope
    {
        string Eval(string expression);

        List<InspectorCalleeInfo> GetCallStack();

        /// <summary>
        /// Variables are listed separately from their values, so a value is read by passing a
        /// PVariable from this list to GetVariableValue.
        /// </summary>
        IEnumerable<PVariable> GetVariableList();

        IInspectData GetVariableValue(PVariable variable);

        IStatement CurrentElement { get; }

        IInspectData LastResultValue { get; }
    }

    /// <summary>
    /// 動作モード。
    /// </summary>
    public enum StepAction
    {
        /// <summary>
        /// 現状を保つ。
        /// </summary>
        None = 0,

        /// <summary>
        /// 実行中は停止。
        /// 停止中は一単位ステップ実行。
        /// </summary>
        Step = 1,

        /// <summary>
        /// 現在の呼び出しから脱出するまで実行する。
        /// </summary>
        StepOut = 2,

        StepOver = 3,
    }

    public interface IDebugBreakService : IIreHostService
    {
        bool Break(BreakRange breakRange);
    }
}
