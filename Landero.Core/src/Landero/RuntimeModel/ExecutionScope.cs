/*
 * Defines two execution contexts. ProcedureCallScope runs one procedure call: it sizes its
 * argument and local arrays from the procedure definition, binds and type-checks the supplied
 * arguments, and runs the statements. It then turns leftover control-flow states into errors or a
 * reset and enforces the declared return rules. It rejects, with ArgumentException, any argument
 * or local declared by another procedure. BlockScope runs a statement block inside another scope:
 * it stores only the variables it declares itself, in yv, and defers procedure, construct, object,
 * fault flag and handler to yw.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;
	using Landero.Runtime;
	using Landero.Parser;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;
	using Landero.Debugger;

	internal sealed class ProcedureCallScope : ExecutionContext
	{
		Procedure procedure;
		Construct construct;
		PObjectConstruct instance;
		ILanderoValue[] arguments;
		bool returnValueSet;

		/// <summary>
		/// With a caller, this copies the caller's yy and keeps the caller in arv, which later
		/// receives error reports and call-stack collection. It also sets zb to father.chz + 1.
		/// </summary>
		internal ProcedureCallScope(Procedure proc, ConstructInstanceScope proto, ExecutionScope father) : this(proc, proto)
		{
			if (father != null)
			{
				this.yy = father.yy;
				arv = father;
				this.zb = father.chz + 1;
			}
		}
		/// <summary>
		/// arguments gets one slot per parameter plus one per aqa entry, and arw gets one slot per
		/// PLocalVariable among the locals. For example, 2 parameters, 1 aqa entry and 3
		/// PLocalVariable locals give 3 and 3 slots.
		/// </summary>
		internal ProcedureCallScope(Procedure proc, ConstructInstanceScope proto) : base(proto.yr, null)
		{
			this.procedure = proc;
			this.construct = proc.Construct;
			this.instance = proto.ObjectConstruct;
			this.yw = proto;
			int capacity = 0;
			if (proc.aqa != null)
				capacity += proc.aqa.Count;
			this.arguments = new ILanderoValue[proc.Parameters.Length + capacity];
			int c = 0;
			foreach (var pvar in proc.LocalVariables)
			{
				if (pvar is PLocalVariable) c++;
			}
			arw = new ILanderoValue[c];
		}
		/// <summary>
		/// 初期化後の状態で内部手順を呼び出す。
		/// </summary>
		/// <param name="argList">引数。</param>
		/// <returns>内部手順の実行結果。</returns>
		internal ILanderoValue ExecuteWithArguments(params ILanderoValue[] argList)
		{
			// 引数を引数変数に設定する。
			if (argList != null)
			{
				// A null argList skips binding entirely. Only IVariableParameter entries are
				// bound, each to the argument at the same position; other parameters are skipped
				// but still use up their index.
				IUserParameter[] parameters = this.procedure.Parameters;
				for (int i = 0; i < parameters.Length; i++)
				{
					IUserParameter parameter = parameters[i];
					if (parameter is IVariableParameter)
					{
						IVariableParameter variableInfo = parameter as IVariableParameter;
						// A missing argument reads as null, so it passes the type check and then
						// fails the length check below.
						ILanderoValue val = i < argList.Length ? argList[i] : null;
						//　範囲チェック
						if (val != null && !variableInfo.Variable.atl(val.LanderoType))
						{
							// Errors are reported on the caller frame when there is one. The body
							// is then not run and null is returned.
							ExecutionScope frame = this.arv != null ? this.arv : this;
							// For a 実補語定義 parameter the message includes its particle text;
							// otherwise the first message argument is empty.
							if (parameter is 実補語定義)
								frame.aaj(114,
									new object[]
									{
										((実補語定義)parameter).Particle.Text,
										variableInfo.Variable.ValueType.Name
									});
							else
								frame.aaj(114,
									new object[]
									{
										"",
										variableInfo.Variable.ValueType.Name
									});
							return null;
						}
						if (i >= argList.Length)
						{
							var fr = this.arv != null ? this.arv : this;
							fr.aaj(new LanderoException("必要な情報が不足しています。"));
							return null;
						}
						else
						{
							this.zk(variableInfo.Variable, argList[i]);
						}
					}
				}
			}
			// When aan() returns false, the body is skipped and null is returned.
			if (!this.aan())
			{
				return null;
			}
			this.zd(this.procedure.Statements);
			// A Break or Continue that reaches procedure level is reported as an error. A Return
			// is reset to None, so the caller does not see it.
			switch (za)
			{
				case ControlFlowState.Continue:
				case ControlFlowState.Break:
					aaj(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
					break;
				case ControlFlowState.Return:
					__n670671cd97404156226e5079(ControlFlowState.None);
					break;
			}
			if (!this.returnValueSet)
			{
				// This check runs after the state reset, so it fires only when the body ended
				// normally or by returning.
				if (this.procedure.IsReturnRequired && za==ControlFlowState.None)
					aaj(new LanderoException("この手順では必ず結果を返す必要があります。"));
			}
			// aru is returned even when one of the errors above was reported.
			return aru;
		}
		/// <summary>
		/// A null value, or a procedure with no declared return type, is always accepted. Otherwise
		/// the value's type must be assignable to the return type; if not, a LanderoException is
		/// thrown and returnValueSet stays false.
		/// </summary>
		internal override void SetReturnValue(ILanderoValue val)
		{
			PType returnType = this.procedure.ReturnValueType;
			if (val == null || returnType == null || returnType.IsAssignable(val.LanderoType))
			{
				base.SetReturnValue(val);
				this.returnValueSet = true;
			}
			else
			{
				throw new LanderoException("戻り値は、" + returnType.Name + "型でなければなりません。");
			}
		}
		/// <summary>
		/// After the base adds this frame, collection continues through the caller frame arv, if
		/// any.
		/// </summary>
		internal override void CollectCalleeInfo(List<InspectorCalleeInfo> callStack)
		{
			base.CollectCalleeInfo(callStack);
			if (arv != null)
				arv.CollectCalleeInfo(callStack);
		}
		/// <summary>
		/// Only this procedure's arguments may be read. A by-reference argument's slot holds a
		/// ValueReference, and the referenced value is returned rather than the slot content.
		/// </summary>
		public override bool TryGetArgumentValue(PArgVariable variable, out ILanderoValue val)
		{
			PArgVariable v = variable as PArgVariable;
			if (v.Declared != this.procedure)
			{
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
			if (v.IsRef)
			{
				ValueReference pv = this.arguments[v.atq] as ValueReference;
				val = pv.GetValue<ILanderoValue>();
			}
			else
			{
				val = this.arguments[v.atq];
			}
			return true;
		}
		/// <summary>
		/// Locals declared by another procedure are rejected, but a null Declared is allowed. A bly
		/// of -1 means the local has no array slot and is looked up in yv.
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue val)
		{
			PLocalVariable v = variable as PLocalVariable;
			if (v.Declared != null && v.Declared != this.procedure)
			{
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
			if (v.bly == -1) return this.yv.bcx(v, out val);
			val = this.arw[v.bly];
			return true;
		}
		/// <summary>
		/// A by-reference argument is written through its ValueReference unless the value is a
		/// PVariableName, which replaces the slot itself. Locals are written through arx, and every
		/// other kind is delegated to yw.zk.
		/// </summary>
		protected override bool SetVariableValue(PVariable variable, ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Argument)
			{
				PArgVariable v = variable as PArgVariable;
				if (v.Declared != this.procedure)
				{
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				if (v.IsRef && !(value is PVariableName))
				{
					ValueReference pv = this.arguments[v.atq] as ValueReference;
					if (pv != null)
						pv.SetValue<ILanderoValue>(value);
				}
				else
				{
					this.arguments[v.atq] = value;
				}
				return true;
			}
			else if (variable is PLocalVariable)
			{
				var lv = variable as PLocalVariable;
				if (lv.Declared != null && lv.Declared != this.procedure)
				{
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				this.arx(variable, value, lv);
				return true;
			}
			else
			{
				return this.yw.zk(variable, value);
			}
		}
		/// <summary>
		/// A non-local unknown name is handed to yw.zk, and the variable it returns is passed back.
		/// A local unknown name is reported through aaj with code 122.
		/// </summary>
		internal override PVariable AssignVariable(string name, ILanderoValue value, bool isLocal)
		{
			PVariable v;
			if (this.TryGetVariable(name, out v))
			{
				this.SetVariableValue(v, value);
			}
			else if (!isLocal)
			{
				v = this.yw.zk(name, value, isLocal);
			}
			else
			{
				aaj(122, new object[] { name });
			}
			return v;
		}
		internal void RegisterVariable(PVariable variable, ILanderoValue value)
		{
			this.yv.bcs(variable, value);
		}
		/// <summary>
		/// Only this procedure's declared locals and names registered at run time in yv are
		/// searched; fields are not.
		/// </summary>
		public override bool TryGetVariable(string name, out PVariable result)
		{
			if (!this.procedure.LocalVariables.TryGetVariable(name, out result))
			{
				if (!this.yv.bcv(name, out result))
				{
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Non-local declarations, and any declaration made while running the construct's
		/// EntryCode, are passed to yw. Otherwise a new PLocalVariable tied to this procedure is
		/// registered with a null value, unless yv already has the name, in which case null is
		/// returned.
		/// </summary>
		public override PVariable __nef2d127de37b942baad06145(string name, PType type, bool isLocal)
		{
			PVariable result;
			if (isLocal == false || this.procedure == this.ConstructDefinition.EntryCode)
			{
				result = this.yw.__nef2d127de37b942baad06145(name, type, isLocal);
			}
			else
			{
				if (this.yv.bcw(name))
				{
					result = null;
				}
				else
				{
					result = new PLocalVariable(name, type, procedure);
					RegisterVariable(result, null);
				}
			}
			return result;
		}
		/// <summary>
		/// Collects this procedure's locals, then yv entries, then everything along the yw chain.
		/// </summary>
		internal override void CollectVariables(List<PVariable> variables)
		{
			foreach (PVariable v in this.procedure.LocalVariables)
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
		internal override Procedure EntryProcedure
		{
			get { return this.procedure; }
		}
		internal override IDeclarationCode DeclarationCode
		{
			get { return this.procedure; }
		}
		public override Construct ConstructDefinition
		{
			get { return this.construct; }
		}
		internal override PObjectConstruct ObjectConstruct
		{
			get { return this.instance; }
		}
	}

	/// <summary>
	/// 句や文の実行を管理するシーン。
	/// </summary>
	internal class BlockScope : ExecutionContext
	{
		/// <summary>
		/// サブシーンクラスの新しいインスタンスを生成します。
		/// </summary>
		/// <param name="host">実行に使用するエンジン。</param>
		/// <param name="parent">親シーン。</param>
		internal BlockScope(ScriptEngine host, ExecutionScope parent, ExecutionScope root) : base(host, root)
		{
			// yy and zb come from root, while yw points at parent for every fallback below.
			this.yw = parent;
			this.yy = root.yy;
			this.zb = root.chz + 1;
		}

		/// <summary>
		/// Runs the block's statements in this scope and returns aru afterwards.
		/// </summary>
		internal ILanderoValue ExecuteBlock(ブロック句 codeBlock)
		{
			zd(codeBlock.Statements);
			return aru;
		}

		/// <summary>
		/// Only names this block declared are set here. Other non-local names go to yw.zk, and
		/// local ones are reported with code 122.
		/// </summary>
		internal override PVariable AssignVariable(string name, ILanderoValue value, bool isLocal)
		{
			PVariable v;
			if (this.TryGetVariable(name, out v))
			{
				this.SetVariableValue(v, value);
			}
			else if (!isLocal)
			{
				v = this.yw.zk(name, value, isLocal);
			}
			else
			{
				aaj(122, new object[] { name });
			}
			return v;
		}
		/// <summary>
		/// Searches only the variables this block declared itself.
		/// </summary>
		public override bool TryGetVariable(string name, out PVariable result)
		{
			if (!this.yv.bcv(name, out result))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// Tries this block's own storage first, then yw, and fails when there is no yw.
		/// </summary>
		public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue val)
		{
			if (this.yv.bcx(variable, out val))
			{
				return true;
			}
			else
			{
				if (this.yw != null)
				{
					return this.yw.zm(variable, out val);
				}
				else
				{
					val = null;
					return false;
				}
			}
		}
		/// <summary>
		/// An argument whose name is declared in this block resolves to the block's variable;
		/// otherwise the base lookup decides.
		/// </summary>
		public override bool TryGetArgumentValue(PArgVariable variable, out ILanderoValue val)
		{
			PVariable v;
			if (TryGetVariable(variable.Name, out v))
			{
				return zm(v, out val);
			}
			return base.TryGetArgumentValue(variable, out val);
		}
		/// <summary>
		/// Non-local declarations go to yw. A local one is tied to the EntryProcedure of the
		/// enclosing chain and registered with a null value. When a CurrentHandler exists, the new
		/// variable also gets a VariableWatcher under its name. Null is returned if the name
		/// already exists here.
		/// </summary>
		public override PVariable __nef2d127de37b942baad06145(string name, PType type, bool isLocal)
		{
			PVariable result;
			if (!isLocal)
			{
				result = this.yw.__nef2d127de37b942baad06145(name, type, isLocal);
			}
			else
			{
				if (this.yv.bcw(name))
				{
					result = null;
				}
				else
				{
					result = new PLocalVariable(name, type, EntryProcedure);
					this.yv.bcs(result, null);
					if (CurrentHandler != null)
						CurrentHandler.cld.bmz(new VariableWatcher(result), result.Name);
				}
			}
			if (result == null)
			{
				return null;
			}
			return result;
		}
		internal override void CollectVariables(List<PVariable> variables)
		{
			foreach (PVariable v in this.yv.cjn)
			{
				variables.Add(v);
			}
			if (this.yw != null)
			{
				this.yw.CollectVariables(variables);
			}
		}
		/// <summary>
		/// These members read through yw, so a block reports the procedure, construct, object and
		/// construct scope of its enclosing scope.
		/// </summary>
		internal override Procedure EntryProcedure
		{
			get { return this.yw.EntryProcedure; }
		}
		public override Construct ConstructDefinition
		{
			get { return this.yw.ConstructDefinition; }
		}
		internal override PObjectConstruct ObjectConstruct
		{
			get { return this.yw.ObjectConstruct; }
		}
		internal override ConstructInstanceScope ConstructScope
		{
			get { return this.yw.ConstructScope; }
		}
		/// <summary>
		/// The fault flag is shared with yw, so faulting inside a block faults the enclosing scope.
		/// </summary>
		public override bool IsFaulted
		{
			get { return this.yw.IsFaulted; }
			set { this.yw.IsFaulted = value; }
		}
		internal override IDeclarationCode DeclarationCode
		{
			get { return yw.DeclarationCode; }
		}
		/// <summary>
		/// The handler also lives on yw; setting it here replaces the enclosing scope's handler.
		/// </summary>
		internal override CurrentHandler CurrentHandler
		{
			get { return this.yw.CurrentHandler; }
			set { this.yw.CurrentHandler = value; }
		}
	}
}
