/*
 * Function scope that gives a fixed VariableList its own value slots, indexed by each variable's
 * LocalIndex. The result value, the callee list and the depth come from the caller scope.
 */
namespace Landero.RuntimeModel
{
	using System.Collections.Generic;

	using Landero.Debugger;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;

	/// <summary>
	/// 関数スコープを表します。
	/// </summary>
	internal sealed partial class InnerScope : CodeBlockScope
    {
		#region コンストラクタ
		internal InnerScope( ScriptEngine engine, ScopeBase parent, VariableList variables )
						: base( engine, parent, parent )
        {
			// Replaces the depth set by the base constructor, so this scope reports the caller's
			// depth rather than one more than its parent's.
			depth = this.callerScope.Depth;
            localValues = new ILanderoValue[variables.Count];
            this.innerVariables = variables;
        }
        #endregion コンストラクタ

        #region メソッド

        #region 変数操作
        public override bool TryGetInnerValue(PInnerVariable variable, out ILanderoValue value )
        {
			// Only variables from this scope's own list that have an assigned index use the slots.
			// All others fall through to the base lookup.
			if (variable.LocalVariables == this.innerVariables && variable.LocalIndex != -1 )
            {
				value = localValues[variable.LocalIndex];
				return true;
			}
			return base.TryGetInnerValue(variable, out value);
		}

		protected override bool TrySetVariableValue( PVariable variable, ILanderoValue value )
		{
			if(variable.Kind == VariableKind.Inner)
			{
				PInnerVariable local = variable as PInnerVariable;
				if (local.LocalVariables == innerVariables && local.LocalIndex != -1)
				{
					this.SetLocalValue( variable, value, local );
					return true;
				}
			}
			return base.TrySetVariableValue(variable, value);
		}

		#endregion 変数操作

		#region 自身の手順実行
		/// <summary>
		/// Hands this scope's result to processor and puts processor in the Return state, so it
		/// stops as if it had returned itself.
		/// </summary>
		internal void PropagateExit( ScopeBase processor )
        {
            processor.SetReturnValue(this.resultValue);
            processor.SetFlowState(FlowState.Return);
        }

        #endregion 自身の手順実行

        internal override void CollectCallees(List<InspectorCalleeInfo> calleeInfos)
        {
            callerScope.CollectCallees(calleeInfos);
        }
        internal override void CollectVariables( List<PVariable> list )
        {
            foreach (var variable in innerVariables)
            {
                list.Add( variable );
            }
            foreach (var variable in this.variableStore.Variables)
            {
                list.Add( variable );
            }
            if (this.parentScope != null)
            {
                this.parentScope.CollectVariables(list);
            }
        }
		#endregion メソッド

		#region プロパティ
		/// <summary>
		/// Reading or setting the result goes straight to the caller, so a value set inside this
		/// scope becomes the caller's result.
		/// </summary>
		internal override ILanderoValue ResultValue
        {
            get
            {
                return callerScope.ResultValue;
            }
            set
            {
                callerScope.ResultValue = value;
            }
        }
        #endregion プロパティ
    }
}
