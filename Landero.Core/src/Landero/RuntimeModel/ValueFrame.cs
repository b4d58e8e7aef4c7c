/*
 * Scope frame that shares its parent's depth, result value, returning flag and callee list.
 * PassResultTo copies this frame's return value into a target context and sets that context's exit
 * state to Return.
 */
using System.Collections.Generic;
using Landero;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	internal sealed class ValueFrame : ScopeFrame
	{
		internal ValueFrame(ScriptEngine a, ExecutionContext b, VariableList e):base(a, b, e)
		{
			depth = b.Depth;
		}

		internal void PassResultTo(ExecutionContext a)
		{
			a.SetReturnValue(this.returnValue);
			a.SetExitState(ExitState.Return);
		}

		internal override void CollectCallees(List<InspectorCalleeInfo> a)
		{
			parent.CollectCallees(a);
		}

		internal override ILanderoValue ResultValue
		{
			get { return parent.ResultValue; }
			set { parent.ResultValue = value; }
		}

		public override bool IsReturning
		{
			get { return parent.IsReturning; }
			set { parent.IsReturning = value; }
		}
	}
}
