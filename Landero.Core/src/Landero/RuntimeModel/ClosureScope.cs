/*
 * Runs the statements inside a repetition as a code scope whose loop variables live in a fixed
 * slot array indexed by each inner variable's LocalIndex. Reads and writes use those slots only
 * for inner variables from this exact variable list; everything else falls back to the ordinary
 * code-scope chain. The current result and the callee list are shared with the caller, and
 * ExitWithValue hands the accumulated result to another scope as an instructed exit.
 */
using System.Collections.Generic;
using Landero.Parser;
using Landero.Model;
using Landero.TypeModel;
using Landero.Model.Phrase;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Messaging;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// 繰り返し内部の書式の実行操作を提供します。
    /// </summary>
    internal sealed class ClosureScope : CodeScope
    {
        internal ClosureScope(ScriptEngine a, ScopeBase b, VariableList c)
            : base(a, b, b)
        {
            // This replaces the caller-plus-one depth set by the base constructor, so the closure
            // reports the same depth as its caller.
            depth = caller.Depth;
            localValues = new ILanderoValue[c.Count];
            innerVariables = c;
        }

        public override bool TryGetVariable(PVariable a, out ILanderoValue b)
        {
            if (a is PInnerVariable)
            {
                var gw = a as PInnerVariable;
                // Reference equality on the list ties the slot index to this closure; an inner
                // variable from another list, or one without a slot (-1), goes up the chain
                // instead.
                if (gw.LocalVariables == innerVariables && gw.LocalIndex != -1)
                {
                    b = localValues[gw.LocalIndex];
                    return true;
                }
            }
            return base.TryGetVariable(a, out b);
        }
        protected override bool TrySetVariableValue(PVariable a, object b)
        {
            if (a is PInnerVariable)
            {
                var gw = a as PInnerVariable;
                if (gw.LocalVariables == innerVariables && gw.LocalIndex != -1)
                {
                    SetLocalValue(a, b, gw);
                    return true;
                }
            }
            return base.TrySetVariableValue(a, b);
        }

        internal void ExitWithValue(ScopeBase a)
        {
            // The return value and the Instructed state together end the target scope's flow; a
            // ProcedureFrame later turns Instructed back into Normal.
            a.SetReturnValue(resultValue);
            a.SetFlowState(FlowState.Instructed);
        }

        /// <summary>
        /// 呼び出し元を含めた検査情報を集めます。
        /// </summary>
        internal override void CollectCallees(List<InspectorCalleeInfo> a)
        {
            base.CollectCallees(a);
            caller.CollectCallees(a);
        }

        internal override void CollectVariables(List<PVariable> a)
        {
            // Inner variables are listed first, then this scope's own store, then each parent
            // scope's variables.
            foreach (PVariable b in innerVariables)
            {
                a.Add(b);
            }
            foreach (PVariable b in variables.Variables)
            {
                a.Add(b);
            }
            if (parentScope != null)
            {
                parentScope.CollectVariables(a);
            }
        }

        internal override ILanderoValue CurrentResult
        {
            get
            {
                return caller.CurrentResult;
            }
            set
            {
                caller.CurrentResult = value;
            }
        }
    }
}
