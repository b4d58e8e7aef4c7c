/*
 * Executes one call of a procedure. It binds the caller's arguments to parameter slots, pushes
 * itself on the engine's scope stack and runs the statements. It then pops itself and checks the
 * loop signals and the result. Arguments and compiled locals live in arrays sized from the
 * declaration and indexed by each variable's position, while locals created at run time go in a
 * separate store. Other variables go to the enclosing object scope, as do new variables unless
 * they are requested as locals of a procedure other than the construct's entry code.
 */
using Landero.Model;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	/// <summary>手順内のスコープです。</summary>
	sealed partial class ProcedureScope : ExecutionScopeBase
	{
		#region インスタンスの作成

		/// <summary>インスタンスを初期化します。導出先が最上位スコープではなく、他の手順である場合のコンストラクタです。</summary>
		internal ProcedureScope (Procedure declaration, ObjectScope outer, ScopeBase fromMethodScope) : this (declaration, outer)
		{
			// The engine comes from the calling method scope instead of the object scope used by
			// the chained constructor.
			engine = fromMethodScope.engine;
			callerScope = fromMethodScope;
		}

		/// <summary>インスタンスを初期化します。</summary>
		internal ProcedureScope (Procedure declaration, ObjectScope outer) : base (outer.Engine)
		{
			entryCode = declaration;
			procedurce = declaration.Construct;
			construct = outer.InstanceObject;
			parentScope = outer;
			variables = new VariableStore();
			// One slot per parameter and per compiled local, sized once from the declaration.
			argValues = new ILanderoValue[declaration.Parameters.Length];
			localVariables = new ILanderoValue[declaration.LocalVariables.Count];
		}
		#endregion

		#region 外部から行う操作

		/// <summary>手順を実行します。</summary>
		internal ILanderoValue RunWithArguments (params ILanderoValue[] args)
		{
			//実引数を変数にセットします。
			if (args != null)
			{
				// Arguments are matched by position: args[i] goes to parameter i. Receiver
				// complements and non-variable parameters are skipped but still use up their
				// index. With parameters [receiver, A, B] and two arguments, A gets args[1] and B
				// fails the length check. Null args skip binding entirely.
				IProcedureParameter[] parameters = entryCode.Parameters;
				for (int i = 0; i < parameters.Length; i++)
				{
					IProcedureParameter parameter = parameters[i];
					if (!(parameter is IVariableParameter) || parameter is UserReceiverComplement) continue;

					IVariableParameter vp = (IVariableParameter)parameter;
					if (i >= args.Length)
					{
						FireError (new LanderoException ("必要な情報が不足しています。"));
						return null;
					}

					// A type mismatch reports error 114, naming the particle when the parameter
					// has one, and the call returns null without running the body.
					if (!CanAssign (vp.Variable, args[i]))
					{
						if (parameter is ParticleComplement)
						{
							FireError (114, ((ParticleComplement)parameter).Particle.Text, vp.Variable.ValueType.Name);
						}
						else
						{
							FireError (114, "", vp.Variable.ValueType.Name);
						}
						return null;
					}

					SetVariableValue ((PVariable)vp.Variable, args[i]);
				}
			}

			// If the engine refuses to push this scope, the body is not run and null is returned.
			if (!Engine.PushScope (this))
			{
				return null;
			}

			ExecuteStatements (entryCode.Statements);
			// A break or continue signal still set after the body means it was issued outside any
			// loop.
			switch (actionFlag)
			{
				case ExecutionState.AbortRepeat:
				case ExecutionState.ContinueRepeat:
					FireError (new LanderoException ("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
					break;
			}

			Engine.PopScope();

			//戻り値がなければエラー
			if (!returned &&
				entryCode.IsReturnRequired &&
				actionFlag == ExecutionState.Return)
			{
				// Raised only when the body ended on a return signal, the procedure requires a
				// result, and SetReturnValue never accepted a value.
				FireError (new LanderoException ("この手順では必ず結果を指定する必要があります。"));
			}

			return returnedValue;
		}

		/// <summary>手順の実行を終了し手順の呼出し元に戻ります。</summary>
		internal override void SetReturnValue (ILanderoValue value)
		{
			var return_type = entryCode.ReturnValueType;

			// A null value or an undeclared return type is accepted without checking. Otherwise
			// the value's type must be assignable to the resolved return type, or a
			// LanderoException is thrown.
			if (null == value || null == return_type || TypeResolver.Resolve (return_type).IsAssignable (value.LanderoType)){
				base.SetReturnValue (value);
				returned = true;
			}else{
				throw new LanderoException ("戻り値は、" + return_type + "型でなければなりません。");
			}
		}
		#endregion

		#region 変数操作
		/// <summary>変数の値を取得します。</summary>
		public override bool TryGetVariableValue (PVariable variable, out ILanderoValue value)
		{
			if(variable is PArgVariable){
				PArgVariable var = (PArgVariable)variable;
				// An argument variable declared by another procedure is rejected with
				// ArgumentException.
				if (var.Declared != entryCode)
				{
					throw new System.ArgumentException ("不適切な変数操作です。" + variable.Name);
				}
				value = argValues[var.Position];
			}else if(variable is PLocalVariable){
				PLocalVariable var = (PLocalVariable)variable;
				// Locals with no declaring procedure are accepted; locals bound to another
				// procedure are rejected.
				if (null != var.Declared && var.Declared != entryCode)
				{
					throw new System.ArgumentException ("不適切な変数操作です。" + variable.Name);
				}
				// VariableIndex -1 marks a local created at run time, which is read from the
				// variables store; other locals use their slot in localVariables.
				if (var.VariableIndex == -1){
					return variables.TryGetValue (variable, out value);
				}else{
					value = localVariables[var.VariableIndex];
				}
			}else{
				//次のスコープ
				return parentScope.TryGetVariableValue (variable, out value);
			}
			return true;
		}

		/// <summary>変数に値をセットします。</summary>
		protected override bool SetVariableValue (PVariable variable, ILanderoValue value)
		{
			if(variable is PArgVariable){
				PArgVariable var = (PArgVariable)variable;
				if(var.Declared != entryCode){
					throw new System.ArgumentException ("不適切な変数操作です。" + variable.Name);
				}
				argValues[var.Position] = value;
			}else if(variable is PLocalVariable){
				PLocalVariable var = (PLocalVariable)variable;
				if(null != var.Declared && var.Declared != entryCode){
					throw new System.ArgumentException ("不適切な変数操作です。" + variable.Name);
				}
				// Writes use the same split as reads: index -1 goes to the dynamic store, and
				// other indices go to the slot array.
				if (var.VariableIndex == -1){
					variables[variable] = value;
				}else{
					localVariables[var.VariableIndex] = value;
				}
			}else{
				//次のスコープ
				return parentScope.AssignVariable (variable, value);
			}
			return true;
		}

		/// <summary>導出先のスコープで変数を作成します。</summary>
		internal override PVariable DeclareVariable (string name, ILanderoValue initialValue, bool onlyParent)
		{
			PVariable ret;
			// Order: update a variable found here, else let the parent assign the name unless
			// onlyParent is set, which reports error 122.
			if(TryGetVariable(name, out ret)){
				SetVariableValue (ret, initialValue);
			}else if(!onlyParent){
				ret = this.parentScope.AssignVariable(name, initialValue, onlyParent);
			}else{
				FireError (122, name);
			}
			return ret;
		}

		/// <summary>ローカル変数を追加します。</summary>
		internal void AddLocalVariable (PVariable variable, ILanderoValue value)
		{
			variables.Add (variable, value);
		}

		/// <summary>手順が持つ変数を取得します。</summary>
		public override bool TryGetVariable(string name, out PVariable variable)
		{
			// Searches the declaration's compiled locals first, then locals created at run time.
			if(!(entryCode.LocalVariables.TryGetVariable(name, out variable))
				&& !variables.TryGetVariable(name, out variable))
			{
				return false;
			}
			return true;
		}

		/// <summary>導出先のスコープに引数を作成します。</summary>
		public override PVariable CreateVariable(string name, IPType type, bool onlyLocal)
		{
			PVariable variable;
			//プロデル文の動的変数は方法内の変数に作る。
			if(!onlyLocal || entryCode == this.OwnerConstruct.EntryCode){
				variable = parentScope.CreateVariable (name, type, onlyLocal);
			}else if(!variables.ContainsVariable(name)){
				variable = new PLocalVariable (name, type, entryCode);
				AddLocalVariable (variable, null);
			}else{
				variable = null;
			}
			return variable;
		}

		#endregion

		#region 内部用
		/// <summary>コード要素の宣言を取得します。</summary>
		internal override IDeclarationCode DeclarationCode
		{
			get
			{
				return entryCode;
			}
		}

		/// <summary>現在のスコープの所属する方法を取得します。</summary>
		internal override Procedure CurrentProcedure
		{
			get
			{
				return entryCode;
			}
		}

		/// <summary>スコープの元になっている変数宣言を取得します。</summary>
		public override Construct OwnerConstruct
		{
			get
			{
				return procedurce;
			}
		}

		/// <summary>現在のスコープが属しているオブジェクトを取得します。グローバルスコープでは null を返します。</summary>
		internal override PObjectConstruct InstanceObject
		{
			get
			{
				return construct;
			}
		}
		#endregion

		/// <summary>ローカル変数が参照できます。プロジェクタ用です。</summary>
		internal override void CollectInspectableVariables (System.Collections.Generic.List<Debugger.InspecterVariableInfo> variables)
		{
			// Lists compiled locals only, then continues with the parent's variables; run-time
			// locals in the dynamic store are not included.
			foreach(PVariable v in entryCode.LocalVariables){
				variables.Add (new Debugger.InspecterVariableInfo (v, DeclarationCode));
			}

			if(parentScope != null){
				parentScope.CollectInspectableVariables (variables);
			}
		}
	}
}
