/*
 * A block scope with its own array of inner variables. A PInnerVariable from the matching
 * VariableList that has a slot index is stored in arw, and everything else falls through to
 * BlockScope. ReturnValue is read and written on arv, and call-stack collection starts at arv
 * instead of this scope.
 */
namespace Landero.RuntimeModel
{
	using System.Collections.Generic;
	using Landero.Runtime;
	using Landero.Parser;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;
	using Landero.Debugger;

	internal sealed class InnerBlockScope : BlockScope
	{
		VariableList innerVariables;

		#region コンストラクタ
		internal InnerBlockScope(ScriptEngine host, ExecutionScope parent, VariableList vars)
			: base(host, parent, parent)
		{
			// Replaces the zb the base set (parent.chz + 1) with arv.chz.
			this.zb = arv.chz;
			this.arw = new ILanderoValue[vars.Count];
			this.innerVariables = vars;
		}
		#endregion

		public override bool TryGetInnerValue(PInnerVariable variable, out ILanderoValue val)
		{
			// Both conditions are needed: a variable from another list, or one with bly of -1, is
			// resolved by the base.
			if (variable.LocalVariables == this.innerVariables && variable.bly != -1)
			{
				val = this.arw[variable.bly];
				return true;
			}
			else
			{
				return base.TryGetInnerValue(variable, out val);
			}
		}
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Inner)
			{
				var v = variable as PInnerVariable;
				if (v.LocalVariables == this.innerVariables && v.bly != -1)
				{
					this.arx(variable, value, v);
					return true;
				}
			}
			return base.SetVariableValue(variable, value);
		}
		/// <summary>
		/// Copies this block's aru into f as its return value, then sets f's state to Return.
		/// </summary>
		internal void ReturnFromBlock(ExecutionScope f)
		{
			f.SetReturnValue(this.aru);
			f.__n670671cd97404156226e5079(ControlFlowState.Return);
		}
		internal override void CollectCalleeInfo(List<InspectorCalleeInfo> callStack)
		{
			arv.CollectCalleeInfo(callStack);
		}
		internal override void CollectVariables(List<PVariable> variables)
		{
			foreach (PVariable v in this.innerVariables)
			{
				variables.Add(v);
			}
			foreach (PVariable v in this.yv.cjn)
			{
				variables.Add(v);
			}
			if (this.yw != null)
			{
				this.yw.CollectVariables(variables);
			}
		}
		internal override ILanderoValue ReturnValue
		{
			get { return arv.ReturnValue; }
			set { arv.ReturnValue = value; }
		}
	}

}
