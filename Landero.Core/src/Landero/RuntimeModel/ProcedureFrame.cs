/*
 * Execution frame for one call of a script procedure. The constructor sizes an argument array for
 * the parameters plus any extra arguments, and a locals array for the PLocalVariable entries.
 * Invoke binds and checks the arguments, runs the statements, and then turns the final exit state
 * into an error or a cleared Return. Names resolve to this procedure's variables first, with other
 * variables and declarations delegated to the parent object context. Throw and the reset to None
 * are passed on to the caller frame.
 */
using System;
using System.Collections.Generic;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	internal sealed partial class ProcedureFrame : StatementRunner
	{
		internal ProcedureFrame(Landero.Model.Procedure a, ConstructInstance b, ExecutionContext e) :
			this(a, b)
		{
			// Without a caller, the frame keeps the shared state and depth set up by the other
			// constructor.
			if (e != null)
			{
				this.SharedState = e.SharedState;
				this.caller = e;
				// Example: a caller at depth 2 gives this frame depth 3.
				this.depth = e.Depth + 1;
			}
		}

		internal ProcedureFrame(Landero.Model.Procedure a, ConstructInstance b) :
			base(b.Engine, b)
		{
			this.procedure = a;
			this.construct = a.Construct;
			this.instance = b.ObjectInstance;
			int num = 0;
			// Example: 2 parameters and 1 extra argument give an arguments array of length 3.
			if (a.ExtraArguments != null) num += a.ExtraArguments.Count;
			this.arguments = new ILanderoValue[a.Parameters.Length + num];
			int num2 = 0;
			// Only PLocalVariable entries get a slot; other entries of LocalVariables are not
			// counted.
			foreach (PVariable variable in a.LocalVariables)
			{
				if (variable is PLocalVariable) num2++;
			}
			this.locals = new ILanderoValue[num2];
			return;
		}

		/// <summary>
		/// Values are matched to parameters by position, and only IVariableParameter parameters
		/// take one, though the index counts every parameter. Too few values, or a value the
		/// variable cannot accept, is reported on the caller (or on this frame) and returns null
		/// before any statement runs. Passing null skips binding entirely.
		/// </summary>
		internal ILanderoValue Invoke(params ILanderoValue[] a)
		{
			if (a != null)
			{
				IUserParameter[] parameters = this.procedure.Parameters;
				for (int index = 0; index < parameters.Length; index++)
				{
					IUserParameter p = parameters[index];
					if (p is IVariableParameter)
					{
						PArgVariable b = (p as IVariableParameter).Variable;
						if (index >= a.Length)
						{
							(this.caller != null ? this.caller : this).ReportError(new LanderoException("必要な情報が不足しています。"));
							return null;
						}
						ILanderoValue c = a[index];
						if (!b.TryAcceptValue(ref c))
						{
							ExecutionContext d = (this.caller != null ? this.caller : this);
							if (p is 実補語定義)
							{
								// Error 114 carries the particle text for a 実補語定義 parameter and an
								// empty string otherwise, together with the expected type name.
								d.ReportError(114, new object[] { (p as 実補語定義).Particle.Text, b.ValueType.Name });
							}
							else
							{
								d.ReportError(114, new object[] { "", b.ValueType.Name });
							}
							return null;
						}
						this.SetVariable(b, c);
					}
				}
			}
			if (!this.BeginExecution()) return null;
			this.RunStatements(this.procedure.Statements);
			// Break or Continue reaching the procedure boundary is reported as an error. Return is
			// reset to None so the caller continues normally.
			switch (this.exitState)
			{
				case ExitState.Break:
				case ExitState.Continue:
					this.ReportError(new LanderoException("繰り返しで囲まれていない部分で『繰り返しから抜ける』ことや「繰り返しを続ける」ことはできません。"));
					break;
				case ExitState.Return:
					this.SetExitState(ExitState.None);
					break;
			}
			// A required result is demanded only when no SetReturnValue succeeded and the exit
			// state is None, so a Throw suppresses this error.
			if (!hasReturned && procedure.ReturnRequest == Procedure.ReturnRequestType.Required && exitState == ExitState.None)
				ReportError(new LanderoException("この手順は必ず結果を返す必要があります。"));
			return this.returnValue;
		}

		/// <summary>
		/// The value is converted to the declared return type. A failed conversion throws instead
		/// of reporting, and hasReturned is set only on success.
		/// </summary>
		internal override void SetReturnValue(ILanderoValue a)
		{
			if (this.TryConvert(ref a, this.procedure.ReturnValueType))
			{
				base.SetReturnValue(a);
				hasReturned = true;
				return;
			}
			throw new LanderoException("戻り値は、" + this.procedure.ReturnValueType.Name + "型でなければなりません。");
		}

		/// <summary>
		/// The callee list is built from this frame outward through the chain of callers.
		/// </summary>
		internal override void CollectCallees(List<InspectorCalleeInfo> a)
		{
			base.CollectCallees(a);
			if (this.caller != null)
			{
				this.caller.CollectCallees(a);
			}
			return;
		}

		internal override void SetExitState(ExitState a)
		{
			base.SetExitState(a);
			if (this.caller != null)
			{
				if (a == ExitState.Throw)
				{
					this.caller.SetExitState(a);
				}
				else
				{
					// Only a reset to None is passed on, and only while the caller is in Throw.
					// Break, Continue and Return stay in this frame.
					if (this.caller.CurrentExitState == ExitState.Throw && a == ExitState.None)
					{
						this.caller.SetExitState(a);
					}
				}
			}
		}

		/// <summary>
		/// The argument must belong to this procedure. A by-ref argument holds a ReferenceCell in
		/// its slot and is read through it. The method returns true whenever no exception is
		/// thrown.
		/// </summary>
		public override bool TryGetArgumentValue(PArgVariable a, out ILanderoValue b)
		{
			PArgVariable d1 = a;
			if (d1.Declared != this.procedure)
			{
				throw new System.ArgumentException("不適切な変数操作です。" + a.Name);
			}
			if (d1.IsByRef)
			{
				ReferenceCell d2 = this.arguments[d1.ArgumentIndex] as ReferenceCell;
				b = d2.GetValue<ILanderoValue>();
			}
			else
			{
				b = this.arguments[d1.ArgumentIndex];
			}
			return true;
		}

		public override bool TryGetLocalValue(PLocalVariable a, out ILanderoValue b)
		{
			PLocalVariable d1 = a;
			// A local with a null Declared passes the ownership check.
			if (d1.Declared != null && d1.Declared != this.procedure)
			{
				throw new System.ArgumentException("不適切な変数操作です。" + a.Name);
			}
			// SlotIndex -1 marks a local added at run time, which lives in DynamicVariables.
			if (d1.SlotIndex == -1)
			{
				return this.DynamicVariables.TryGetValue(a, out b);
			}
			b = this.locals[d1.SlotIndex];
			return true;
		}

		protected override bool TrySetVariable(PVariable a, ILanderoValue b)
		{
			if (a.Kind == VariableKind.Argument)
			{
				PArgVariable b1 = a as PArgVariable;
				if (b1.Declared != this.procedure)
				{
					throw new System.ArgumentException("不適切な変数操作です。" + a.Name);
				}
				// A by-ref write goes into the ReferenceCell unless the value is a PVariableName,
				// which replaces the slot content itself. When the slot holds no cell, nothing is
				// stored.
				if (b1.IsByRef && !(b is PVariableName))
				{
					ReferenceCell cell = this.arguments[b1.ArgumentIndex] as ReferenceCell;
					if (cell != null)
					{
						cell.SetValue<ILanderoValue>(b);
					}
				}
				else
				{
					this.arguments[b1.ArgumentIndex] = b;
				}
			}
			else if (a is PLocalVariable)
			{
				PLocalVariable d = a as PLocalVariable;
				if (d.Declared != null && d.Declared != this.procedure)
				{
					throw new System.ArgumentException("不適切な変数操作です。" + a.Name);
				}
				this.SetLocalValue(a, b, d);
			}
			else return this.parent.SetVariable(a, b);
			return true;
		}

		/// <summary>
		/// Unlike ConstructInstance, an unknown name is created through the parent's SetVariable
		/// rather than in this frame.
		/// </summary>
		internal override PVariable CreateVariable(string a, ILanderoValue b, bool e)
		{
			PVariable i;
			if (this.TryGetVariable(a, out i))
			{
				this.TrySetVariable(i, b);
			}
			else if (!e)
			{
				i = this.parent.SetVariable(a, b, e);
			}
			else
			{
				this.ReportError(122, new object[] { a });
			}
			return i;
		}

		internal void AddLocalVariable(PVariable a, ILanderoValue b)
		{
			this.DynamicVariables.Add(a, b);
		}

		public override bool TryGetVariable(string a, out PVariable b)
		{
			// Declared locals are searched before dynamically added ones.
			if (!this.procedure.LocalVariables.TryGetVariable(a, out b) && !this.DynamicVariables.TryGetVariable(a, out b) ) return false;
			return true;
		}

		public override PVariable DeclareVariable(string a, PType b, bool e)
		{
			PVariable i;
			// When e is false, or this procedure is the construct's EntryCode, the declaration
			// goes to the parent. Otherwise a new dynamic local is added, or null is returned if
			// the name is already dynamic.
			if (!e || this.procedure == this.ConstructDefinition.EntryCode)
			{
				i = this.parent.DeclareVariable(a, b, e);
			}
			else
			{
				if (!this.DynamicVariables.Contains(a))
				{
					i = new PLocalVariable(a, b, this.procedure);
					this.AddLocalVariable(i, null);
				}
				else
				{
					i = null;
				}
			}
			return i;
		}

		/// <summary>
		/// Order is declared locals, then dynamic locals, then everything the parent collects.
		/// </summary>
		internal override void CollectVariables(List<PVariable> a)
		{
			foreach (PVariable variable in this.procedure.LocalVariables)
			{
				a.Add(variable);
			}
			foreach (PVariable variable in this.DynamicVariables.Variables)
			{
				a.Add(variable);
			}
			if (this.parent != null)
			{
				this.parent.CollectVariables(a);
			}
			return;
		}

		internal override Procedure ScriptProcedure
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

		internal override PObjectConstruct ObjectInstance
		{
			get { return this.instance; }
		}

		internal override ILanderoValue ResultValue
		{
			get { return this.resultValue; }
			set { this.resultValue = value; }
		}
	}
}
