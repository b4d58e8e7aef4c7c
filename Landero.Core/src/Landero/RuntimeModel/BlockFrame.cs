/*
 * Scope frame for a block phrase. It uses the block's variable list and the outer context's shared
 * state, runs the block's statements and returns whatever return value they set. A Throw is pushed
 * outward to the outer context.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	internal partial class BlockFrame : ScopeFrame
	{
		internal BlockFrame(ScriptEngine a, ExecutionContext b, ExecutionContext e, ブロック句 i) :
			base(a, b, i.Variables)
		{
			this.outer = e;
			this.block = i;
			this.SharedState = e.SharedState;
		}

		internal ILanderoValue EvaluateBlock()
		{
			this.RunStatements(this.block.Statements);
			return this.returnValue;
		}

		internal override void SetExitState(ExitState a)
		{
			base.SetExitState(a);
			if (this.outer != null)
			{
				if (a == ExitState.Throw)
				{
					this.outer.SetExitState(a);
				}
				else
				{
					// Only a reset to None is passed outward, and only while the outer context is
					// in Throw. Break, Continue and Return stay local to the block.
					if (this.outer.CurrentExitState == ExitState.Throw && a == ExitState.None)
					{
						this.outer.SetExitState(a);
					}
				}
			}
		}
	}
}
