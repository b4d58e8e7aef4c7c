/*
 * Runs one procedure call. Arguments are checked and bound to a slot array, declared locals get a
 * slot array sized from the procedure, and names created at run time go to a VariableStore.
 * Statements run through RunStatements, after which Invoke checks the flow state and whether a
 * required result was set. Arguments and locals of other procedures are rejected, and other
 * variables are handed to the object scope given as parent.
 */
using System;
using Landero.Debugger;
using Landero.Model;
using Landero.TypeModel;
using System.Collections.Generic;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// 手順実行スコープを表します。
    /// </summary>
    internal sealed partial class ProcedureScope : ChildScope
    {
		#region コンストラクタ
		internal ProcedureScope(Procedure procedure, ObjectScope rootSpace, ScopeBase parentSpace) : this(procedure, rootSpace)
        {
			// With a calling scope, this call shares its context, raises its argument errors there
			// and sits one level deeper. Without one, these stay as the base constructor set them.
			if (parentSpace != null)
			{
				this.sharedContext = parentSpace.sharedContext;
				this.callerScope = parentSpace;
				this.depth = parentSpace.Depth + 1;
			}
        }
        internal ProcedureScope(Procedure procedure, ObjectScope rootSpace)
            : base(rootSpace.Engine, null)
        {
            this.currentProcedure = procedure;
            this.construct = procedure.Construct;
            this.ownerObject = rootSpace.OwnerObject;

            // Argument slots cover the declared parameters plus any ExtraParameters; for example,
            // 2 parameters and 1 extra give 3 slots.
            int varCount = 0;
            if (procedure.ExtraParameters != null)
                varCount += procedure.ExtraParameters.Count;

            this.parentScope = rootSpace;
            this.variableStore = new VariableStore();
            this.argumentValues = new ILanderoValue[procedure.Parameters.Length + varCount];
            int count = 0;
            // Only PLocalVariable entries get a slot, so other kinds in LocalVariables take no
            // room in localValues.
            foreach (var local in procedure.LocalVariables)
            {
                if (local is PLocalVariable )
                {
                    count++;
                }
            }
            this.localValues = new ILanderoValue[count];
        }
        #endregion コンストラクタ

        internal ILanderoValue Invoke( params ILanderoValue[] arguments )
        {
            // With null arguments, no binding or checking happens and the body runs on whatever
            // the slots hold.
            if (arguments != null)
            {
                var parameters = currentProcedure.Parameters;
                for (int i = 0; i < parameters.Length; i++)
                {
                    var iparam = parameters[i];
                    // Only variable-bearing parameters consume an argument, yet the argument is
                    // read at the parameter's own position i.
                    if (iparam is IVariableParameter)
					{
						var paramVariable = iparam as IVariableParameter;
                        if (i >= arguments.Length)
                        {
                            // Errors are raised on the caller when there is one. The call then
                            // returns null without running the body.
                            var processor = callerScope != null ? callerScope : this;
                            processor.RaiseError(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
						// A type mismatch raises error 114 with the expected type name. The
						// particle text is added when the parameter is a particle complement,
						// otherwise an empty string.
						if (!paramVariable.Variable.CanAssign( arguments[i] ) )
                        {
							var processor = callerScope != null ? callerScope : this;
                            if (iparam is ParticleComplement)
                            {
                                processor.RaiseError(114, (iparam as ParticleComplement).Particle.Text, paramVariable.Variable.ValueType.Name);
                            }
                            else
                            {
                                processor.RaiseError(114, "", paramVariable.Variable.ValueType.Name);
                            }
                            return null;
                        }
                        else
                        {
                            this.Assign( paramVariable.Variable, arguments[i] );
                        }
                    }
                }
            }
            if (!CanExecute())
			{
				return null;
			}

            RunStatements(this.currentProcedure.Statements);
            // Break or Continue left over at procedure level is an error. Return is consumed here
            // so the caller continues normally.
            switch (flowState)
            {
                case FlowState.Break:
                case FlowState.Continue:
                    RaiseError(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                case FlowState.Return:
                    SetFlowState(FlowState.None);
                    break;
            }
            // A procedure that requires a result must have set one before it ends normally or by
            // returning (a Return state was reset to None above).
            if (!hasReturned && this.currentProcedure.IsReturnRequired && flowState == FlowState.None)
            {
                RaiseError(new LanderoException("この手順では必ず結果を指定する必要があります。"));
            }
            return resultValue;
        }

        /// <summary>
        /// A null value, or a procedure with no declared return type, skips the type check. A wrong
        /// type throws rather than raising a script error.
        /// </summary>
        internal override void SetReturnValue(ILanderoValue value)
        {
            var rtype = currentProcedure.ReturnValueType;
            if (value == null || rtype == null || rtype.IsAssignable(value.LanderoType))
            {
                base.SetReturnValue(value);
                hasReturned = true;
            }
            else
            {
                throw new LanderoException("戻り値は、" + rtype.Name + "型でなければなりません。");
            }
        }
        /// <summary>
        /// Adds this scope's callees and then walks the calling chain, so the list runs from this
        /// call outward.
        /// </summary>
        internal override void CollectCallees(List<InspectorCalleeInfo> calleeInfos)
        {
            base.CollectCallees(calleeInfos);
            if (this.callerScope != null)
            {
                this.callerScope.CollectCallees(calleeInfos);
            }
        }

		public override bool TryGetArgumentValue( PArgVariable variable, out ILanderoValue value )
		{
			PArgVariable arg = variable;
			// Arguments of another procedure cannot be read from this scope.
			if ( arg.Declared != currentProcedure)
			{
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
            value = argumentValues[arg.ArgumentIndex];
            return true;
		}


		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
        {
            PLocalVariable local = variable;
            if (local.Declared != null && local.Declared != currentProcedure)  // エントリコードブロックだったら(null)
			{
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
            // Index -1 marks a local without a slot, whose value is read from variableStore.
            if (local.LocalIndex == -1)
            {
                return variableStore.TryGetValue( variable, out value );
            }
            value = localValues[local.LocalIndex];
            return true;
        }


        protected override bool TrySetVariableValue(PVariable variable, ILanderoValue value)
		{
            if (variable.Kind == VariableKind.Argument )
            {
                PArgVariable arg = variable as PArgVariable;
                if (arg.Declared != currentProcedure)
				{
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				// A deferred value is resolved against the current argument value first. If that
				// finishes the job, the slot is not overwritten.
				if (value is DeferredValue &&
                    VariableStore.ResolveDeferred( ref value, argumentValues[arg.ArgumentIndex], variable.ValueType) )
				{
					return true;
				}
				argumentValues[arg.ArgumentIndex] = value;
			}
			else if (variable is PLocalVariable)
			{
				PLocalVariable local = variable as PLocalVariable;
				if ( local.Declared != null && local.Declared != currentProcedure)
				{
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				this.SetLocalValue( variable, value, local );
			}
            else
            {
				// Variables that are neither arguments nor locals are assigned through the object
				// scope.
				return parentScope.Assign(variable, value);
			}
			return true;
		}

		/// <summary>
		/// A known name is assigned here. Outside a declaring area an unknown name goes to the
		/// object scope, and inside one it raises error 122.
		/// </summary>
		internal override PVariable SetVariable( string name, ILanderoValue value, bool isDeclaringArea )
        {
			PVariable variable;
			if (TryGetVariable( name, out variable ) )
			{
				TrySetVariableValue(variable, value);
			}
			else if (!isDeclaringArea)
			{
				variable = parentScope.Assign( name, value, isDeclaringArea );
			}
			else
			{
				RaiseError(122, name );
			}
			return variable;
        }
        internal void AddLocalVariable(PVariable variable, ILanderoValue value)
        {
            variableStore.Add( variable, value );
        }

        public override bool TryGetVariable(string name, out PVariable retVar)
        {
            // Declared locals are searched before run-time names.
            if (currentProcedure.LocalVariables.TryGetVariable( name, out retVar ) ||
                variableStore.TryGetVariable( name, out retVar ))
            {
                return true;
            }
            return false;
        }

        public override PVariable DeclareVariable(string name, PType type, bool isDeclaringArea)
        {
            PVariable variable;
            // Outside a declaring area, and always in the entry code, declarations go to the
            // object scope, so entry-code names become object-level names.
            if (!isDeclaringArea || this.currentProcedure == this.OwnerConstruct.EntryCode) // エントリコードブロックだったら(null)
            {
				variable = parentScope.DeclareVariable(name, type, isDeclaringArea);
			}
			else if (!variableStore.Contains( name ) )
            {
                variable = new PLocalVariable(name, type, currentProcedure);
                AddLocalVariable( variable, null );
            }
            else
            {
                // A name already in the run-time store yields null.
                variable = null;
            }
            return variable;
        }

        internal override void CollectVariables( List<PVariable> list )
        {
            foreach (var variable in this.currentProcedure.LocalVariables)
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

		#region プロパティ
		internal override Procedure EntryProcedure => currentProcedure;

		internal override IDeclarationCode DeclarationCode => currentProcedure;

		public override Construct OwnerConstruct => construct;

		internal override PObjectConstruct OwnerObject => ownerObject;
		#endregion プロパティ
	}
}
