/*
 * Executes one procedure call with its own storage for arguments and locals. Argument variables
 * are kept in the bza array by their arn index. Compiled locals are kept in bzb by their ahp
 * index, and locals added at run time, with index -1, are kept in the aof table. Other variables
 * are passed to the object scope in aog. Invoke binds the caller's values to the declared variable
 * parameters, runs the statements, clears the return flow state and checks the result rule.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.TypeModel;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
	sealed class ProcedureScope : ExecutionScope
	{
		internal ProcedureScope(Procedure procedure, ObjectScope instance, ScopeBase origin)
			:this(procedure, instance)
		{

			// With an origin, the call takes over the origin's aoi, keeps the origin in byv for
			// reporting errors and listing callees, and takes a level one above the origin's cln.
			if (origin != null)
			{
				this.aoi = origin.aoi;
				this.byv = origin;
				this.aol = origin.cln + 1;
			}
		}

		internal ProcedureScope(Procedure procedure, ObjectScope reference)
			: base(reference.aoc,null)
		{

			this.byy = procedure;

			this.byw = procedure.Construct;
			this.byx = reference.ObjectConstruct;
			this.aog = reference;

			int varindex = 0;
			// Argument variables in the local list get extra slots after the parameters. For
			// example, 2 parameters and 1 PArgVariable local give bza 3 entries.
			foreach (var var in procedure.LocalVariables)
			{
				if (var is PArgVariable)
				{
					varindex++;
				}
			}

			this.aof = new VariableTable();
            this.bza = new ILanderoValue[procedure.Parameters.Length + varindex];
            this.bzb = new ILanderoValue[procedure.LocalVariables.Count];
		}


        internal ILanderoValue Invoke(params ILanderoValue[] parameters)
        {
            if (parameters != null)
            {
                Landero.Model.IUserComplement[] complements = this.byy.Parameters;
                // Only variable parameters are bound, and each takes the argument at its own
                // position, so other kinds of complement still use up an index.
                for (int index = 0; index < complements.Length; index++)
                {
                    var complemen = complements[index];
                    if (complemen is Landero.Model.IVariableParameter)
                    {
                        Landero.Model.IVariableParameter PVarparameter = complemen as Landero.Model.IVariableParameter;
                        if (index >= parameters.Length)//足りない場合はエラー。
                        {
                            // Errors are reported through the origin scope in byv when it is set,
                            // otherwise through this scope.
                            ScopeBase express = this.byv != null ? this.byv : this;
                            express.app(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        // An argument that id rejects for the variable stops the call with error
                        // 114, which names the particle text when the parameter has one.
                        if (!PVarparameter.Variable.id(parameters[index]))
                        {
                            ScopeBase express = this.byv != null ? this.byv : this;
                            if (complemen is ParticleComplement)
                            {
                                express.app(114, (complemen as ParticleComplement).Particle.Text, PVarparameter.Variable.ValueType.Name);
                            }
                            else
                            {
                                express.app(114, "", PVarparameter.Variable.ValueType.Name);
                            }
                            return null;
                        }
                        //代入の実行
                        this.aov(PVarparameter.Variable, parameters[index]);
                    }
                }
            }

            // When aps returns false, the statements are not run and null is returned.
            if (!aps())
            {
                return null;
            }

            base.aon(this.byy.Statements);

            bool returned = (aok == FlowState.ReturnProcedure);
            // A break or continue reaching the procedure level is an error. A return is turned
            // back into Normal flow here.
            switch (aok)
            {
                case FlowState.Break:
                case FlowState.Continue:
                    this.app(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                case FlowState.ReturnProcedure:
                    this.__n535fa30d7e25dd8a49f15367(FlowState.Normal);
                    break;
            }

            // aok was reset to Normal above after a return, so the state before the reset is
            // used to tell whether a return was executed.
            if (((!byz) &&
                (byy.IsReturnRequired)) && returned)
            {
                this.app(new LanderoException("この手順では必ず結果を指定する必要があります。"));
            }

            return this.byu;
        }

        internal override void SetReturnValue(ILanderoValue result)
        {
            PType type = byy.ReturnValueType;

            // A null result, an untyped procedure or an assignable result type is accepted and
            // sets byz. Anything else throws instead of storing the value.
            if (result == null || type == null || type.IsAssignable(result.LanderoType))
            {
                base.SetReturnValue(result);
                this.byz = true;
            }else{
                throw new LanderoException(string.Concat("戻り値は、",type.Name,"型でなければなりません。"));
            }
        }

        internal override void CollectCallees(List<InspectorCalleeInfo> tree)
        {
            base.CollectCallees(tree);
            if (this.byv != null)
            {
                this.byv.CollectCallees(tree);
            }
        }

		public override bool TryReadVariable(PVariable variable, out ILanderoValue result)
		{
			if (variable is PArgVariable)
			{
				PArgVariable avar = variable as PArgVariable;
				// An argument variable declared by another procedure throws rather than reading
				// bza.
				if (avar.Declared != this.byy)
				{
					throw new ArgumentException(string.Concat("不適切な変数操作です。",variable.Name));
                }
                result = this.bza[avar.arn];
			}
			else if (variable is PLocalVariable)
			{
				PLocalVariable lvar = variable as PLocalVariable;
				// Locals with no declaring procedure are accepted, as are locals of this
				// procedure. Index -1 sends the read to aof, and the result of that lookup is
				// returned.
				if (lvar.Declared != null && lvar.Declared != this.byy)
				{
					throw new ArgumentException(string.Concat("不適切な変数操作です。",variable.Name));
				}
                if (lvar.ahp == -1)
                {
                    return this.aof.aqc(variable, out result);
                }
                else {
                    result = this.bzb[lvar.ahp];
                }
			}
			else
			{
				return this.aog.TryReadVariable(variable, out result);
			}
			return true;
		}

		protected override bool TryWriteVariable(PVariable variable, ILanderoValue value)
		{
			if (variable is PArgVariable)
			{
				PArgVariable avar = variable as PArgVariable;
				if (avar.Declared != this.byy)
				{
					throw new ArgumentException(string.Concat("不適切な変数操作です。", variable.Name));
				}

				//同じならば代入してよい
				if (value is PlaceholderValue)
				{
                    // When aow accepts the placeholder against the current slot value, the slot is
                    // left unchanged.
                    if (ScopeBase.aow(ref value, this.bza[avar.arn], variable.ValueType))
					{
						return true;
					}
				}
                this.bza[avar.arn] = value;
			}else if(variable is PLocalVariable){
				PLocalVariable lvar = variable as PLocalVariable;
				if (lvar.Declared != null && lvar.Declared != this.byy)
				{
					throw new ArgumentException(string.Concat("不適切な変数操作です。", variable.Name));
				}

				//同じならば代入してよい
				if (value is PlaceholderValue)
				{
					ILanderoValue OldVal;
					if (lvar.ahp == -1)
					{
						this.aof.aqc(variable, out OldVal);
					}else{
						OldVal = this.bzb[lvar.ahp];
					}

					if (ScopeBase.aow(ref value, OldVal, variable.ValueType))
					{
						
						return true;
					}
                }
                // Index -1 marks a run-time local that is stored by variable in aof. Any other
                // local uses its ahp slot in bzb.
                if (lvar.ahp == -1)
                {
                    this.aof[variable] = value;
                }
                else {
                    bzb[lvar.ahp] = value;
                }
			}
            else {
                // Variables that are neither arguments nor locals are written through the object
                // scope in aog.
                return this.aog.aov(variable, value);
			}

			return true;
		}

		internal override PVariable DeclareAndAssign(string name, ILanderoValue value, bool secure)
		{
			PVariable pvar;
			//ローカル変数
			if (TryFindVariable(name, out pvar))
			{
				TryWriteVariable(pvar, value);
				return pvar;
			}
			else if (!secure)
			{
				return aog.aov(name, value, secure);
			}
			app(122, name);//"インスタンス変数「{0}」は使用していません。"
			return null;
		}

		/// <summary>
		/// nameなローカル変数を探します。見つからなかったらfalse。
		/// </summary>
		public override bool TryFindVariable(string name, out PVariable variable)
		{
			// The procedure's declared locals are searched before the run-time additions in aof.
			if (!byy.LocalVariables.TryGetVariable(name, out variable) && (!aof.aqa(name, out variable)))
			{
				return false;
			}
			return true;
		}

        internal void AddLocalVariable(PVariable variable, ILanderoValue value)
        {
            this.aof.apx(variable, value);
        }

		public override PVariable DeclareVariable(string name, PType type, bool issecure)
		{
			PVariable pvar;

			// Secure declarations inside a procedure other than the construct's entry code become
			// locals of this call. All other declarations are made by the object scope.
			if (issecure && byy != ConstructType.EntryCode)
			{
				if (!aof.aqb(name))
				{
					pvar = new PLocalVariable(name, type, byy);
					//procedureの内包するローカルスコープに入れてよ。
					this.AddLocalVariable(pvar, null);
				}
				else {
					pvar = null;
				}
			}
			else {
				//PLocalVariableを作ってもらう。
				pvar = aog.DeclareVariable(name, type, issecure);
			}

			return pvar;
		}

		internal override void CollectVariables(List<PVariable> dest)
		{
			// Declared locals come first, followed by the object scope's variables.
			foreach (PVariable var in this.byy.LocalVariables)
			{
				dest.Add(var);
			}

			if (this.aog != null)
			{
				this.aog.CollectVariables(dest);
			}
		}

		internal override Landero.Model.Procedure EntryProcedure
		{
			get
			{
				return this.byy;
			}
		}

		internal override IDeclarationCode DeclaringCode
		{
			get
			{
				return this.byy;
			}
		}

		public override Construct ConstructType
		{
			get
			{
				return this.byw;
			}
		}

		internal override PObjectConstruct ObjectConstruct
		{
			get { return this.byx; }
		}
	}
}
