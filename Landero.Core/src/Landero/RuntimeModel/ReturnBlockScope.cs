/*
 * Block scope whose result belongs to another scope: it passes the caller as both owner and
 * caller. It replaces the level set by BlockScope with byv.cln and reads and writes ReturnValue
 * through byv. PropagateReturn stores byu as the given scope's return value and puts that scope
 * into return flow. Listing callees adds byv's callees after its own.
 */
using System.Collections.Generic;
using Landero.Model;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
	sealed class ReturnBlockScope : BlockScope
	{

		internal ReturnBlockScope(ScriptEngine engine, ScopeBase caller)
			:base(engine,caller,caller)
		{
			this.aol = byv.cln;
		}

		/// <summary>
		/// 戻り値型については、宣言側で作ってくれる。こっちはそのまま吐き出せばよい。
		/// </summary>
		/// <param name="engine"></param>
		internal void PropagateReturn(ScopeBase engine)
		{
			engine.SetReturnValue(this.byu);
			engine.__n535fa30d7e25dd8a49f15367(FlowState.ReturnProcedure);
		}

		internal override void CollectCallees(List<InspectorCalleeInfo> tree)
		{
			base.CollectCallees(tree);
			this.byv.CollectCallees(tree);
		}

		protected override bool TryWriteVariable(PVariable variable, ILanderoValue value)
		{
			if (variable is PLocalVariable)
			{
				PLocalVariable lv = variable as PLocalVariable;
				if (lv.Declared == null)
				{
					// A local without a declaring procedure gets a null entry in this block before
					// the base write.
					this.aof[variable] = null;
				}
			}
			return base.TryWriteVariable(variable, value);
		}

		internal override void CollectVariables(List<PVariable> dest)
		{
			foreach (PVariable var in this.aof.clr)
			{
				dest.Add(var);
			}

			if (this.aog != null)
			{
				this.aog.CollectVariables(dest);
			}
		}

		internal override ILanderoValue ReturnValue
		{
			get
			{
				return this.byv.ReturnValue;
			}
			set
			{
				this.byv.ReturnValue = value;
			}
		}
	}
}
