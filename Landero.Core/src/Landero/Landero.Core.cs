/*
 * Runs script procedures inside a chain of scopes: an object scope holds a construct's field
 * values, a procedure scope holds argument and local values for one call, and block and loop
 * scopes add their own variables on top. Each scope keeps its enclosing scope in za. When a name
 * or variable is not its own, a scope passes the lookup or assignment outward, so reads and writes
 * walk from the innermost block up to the object scope and then to whatever za that scope was
 * given. Field and local values sit in arrays indexed by slot numbers stored on the variables
 * (beu, bna), and a slot of -1 sends field and local reads to the yz store instead.
 * EventHandlerBridge runs a procedure as an event handler in a fresh procedure scope over its
 * owning object scope.
 */
using System;
using System.Collections.Generic;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero {
	internal partial class EventHandlerBridge : aa {
		/// <summary>
		/// Keeps the object scope and the procedure so that each invocation can build its frame
		/// over that scope.
		/// </summary>
		public EventHandlerBridge(ObjectScope owner, Procedure procedure) : base(owner.yv) {
			ownerScope = owner;
			handlerProcedure = procedure;
		}
		/// <summary>
		/// Each call builds a new ProcedureScope over the owner scope with no caller, so handler
		/// locals do not carry over from one invocation to the next.
		/// </summary>
		protected override ExecutionFrame __n4e07408562bedb8b60ce05c1() {
			return new ProcedureScope(handlerProcedure, ownerScope);
		}
		protected override void __n7902699be42c8a8e46fbbb45(ExecutionFrame frame) {
			if (frame.cil != 0) {
				// すでにエラーあり。
				return;
			}
			frame.zh(handlerProcedure.Statements);
			// A ThrowException state left after the statements is reset to None, in the same way
			// BindArguments does for ordinary procedure calls.
			if (frame.civ == af.ThrowException) {
				frame.__n59e19706d51d39f66711c265(af.None);
			}
		}
		/// <summary>
		/// Assigns a named value only when the procedure declares a special variable with that
		/// name; any other name is ignored without an error.
		/// </summary>
		protected override void __n2c624232cdd221771294dfbb(ExecutionFrame frame, string name, ILanderoValue value) {
			PVariable variable = handlerProcedure.GetSpecialVariable(name, false);
			if (variable != null) {
				frame.zo(variable, value);
			}
		}
	}
}
namespace Landero.RuntimeModel {
	internal partial class ObjectScope : ScopeBase {

		/// <summary>
		/// Field slots are numbered from 0 in the order of construct.Fields, and static variables
		/// follow when includeStatic is true. For example, 3 fields and 2 statics with
		/// includeStatic give an array of 5, with the fields at 0–2 and the statics at 3–4. The
		/// numbers are written onto the variable definitions themselves, and when the total is zero
		/// no array is made and no numbers are written.
		/// </summary>
		internal ObjectScope(ScriptEngine engine, PObjectConstruct instance, bool includeStatic) : base(engine) {
			SetOuterScope(engine, instance.Inheritance);
			objectConstruct = instance;
			// construct is used without a null check afterwards, so the instance's LanderoType
			// must be a Construct.
			construct = instance.LanderoType as Construct;
			int n = 0;
			int i = construct.FieldVariables.Count + (includeStatic ? construct.StaticVariables.Count : 0);
			if (i > 0) {
				fieldValues = new ILanderoValue[i];
				foreach (フィールド変数定義 v in construct.Fields) {
					v.beu = n++;
				}
				if (includeStatic) {
					foreach (フィールド変数定義 v in construct.StaticVariables) {
						v.beu = n++;
					}
				}
			}
		}

		/// <summary>
		/// The outer scope is the inherited object's cjb when the inheritance is a
		/// PObjectConstruct, otherwise the engine's ma.cjb, or null when ma is null. A null za
		/// makes lookups and writes stop at this scope.
		/// </summary>
		internal void SetOuterScope(ScriptEngine runtime, IPObject inheritance) {
			if (inheritance is PObjectConstruct) {
				za = (inheritance as PObjectConstruct).cjb;
			}
			else {
				if (runtime.ma != null) {
					za = runtime.ma.cjb;
				}
				else {
					za = null;
				}
			}
		}

		/// <summary>
		/// Reads a field declared by this construct. A static field read from a non-static instance
		/// is taken from the object that zx returns for the construct, unless that object is this
		/// one. Otherwise the value comes from fieldValues at the field's slot, or from yz when the
		/// slot is -1. Fields of other types are left to the base class.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(フィールド変数定義 v, out ILanderoValue value) {
			if (v.DeclaringType == construct) {
				if (v.IsStatic && !objectConstruct.IsStatic) {
					IPObject staticConstruct = zx(construct);
					// With no object for the static part, the read fails and yields null.
					if (staticConstruct == null) {
						value = null;
						return false;
					}
					// When zx returns this very object, the read falls through to this scope's own
					// slot.
					if (staticConstruct != objectConstruct) {
						value = staticConstruct.LanderoType.GetFieldValue(staticConstruct, v);
						return true;
					}
				}
				if (v.beu == -1) {
					return yz.bdy(v, out value);
				}
				value = fieldValues[v.beu];
				return true;
			}
			return base.__n25fc0e7096fc653718202dc3(v, out value);
		}

		/// <summary>
		/// Writes mirror the reads. Static fields written from a non-static instance go to the
		/// object from zx, this construct's own fields go to their slot or to yz, and any other
		/// variable is handed to za; the write fails when there is no outer scope.
		/// </summary>
		protected override bool __n86e50149658661312a9e0b35(PVariable variable, ILanderoValue value) {
			if (variable.Kind == VariableKind.Field) {
				フィールド変数定義 v = variable as フィールド変数定義;
				if (v.DeclaringType == construct) {
					if (v.IsStatic && !objectConstruct.IsStatic) {
						IPObject staticConstruct = zx(construct);
						if (staticConstruct != null) {
							staticConstruct.LanderoType.SetFieldValue(staticConstruct, v, value);
							return true;
						}
						return false;
					}
					if (v.beu == -1) {
						yz[v] = value;
					} else {
						fieldValues[v.beu] = value;
					}
					return true;
				}
			}
			return za != null && za.zo(variable, value);
		}

		/// <summary>
		/// Assigns by name. A variable found here or in za receives the value. Otherwise, unless
		/// mustExist is set, a new field with a null type is created on the spot and stored in yz.
		/// With mustExist, error 122 is raised with the name.
		/// </summary>
		internal override PVariable __nc6f3ac57944a531490cd3990(string name, ILanderoValue value, bool mustExist) {
			PVariable variable;
			if (__nd59eced1ded07f84c145592f(name, out variable)) {
				__n86e50149658661312a9e0b35(variable, value);
			}
			else if (za != null && za.__nd59eced1ded07f84c145592f(name, out variable)) {
				za.zo(variable, value);
			}
			else if (!mustExist) {
				variable = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, construct);
				yz.bdt(variable, value);
			}
			else {
				aao(122, name);
			}
			return variable;
		}

		/// <summary>
		/// This scope keeps no locals, so a local's read is forwarded to za and fails with null
		/// when there is no outer scope.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(Landero.Model.PLocalVariable variable, out ILanderoValue value) {
			if (za != null) {
				return za.zq(variable, out value);
			}
			value = null;
			return false;
		}

		/// <summary>
		/// Lookup order is instance fields, then names added at run time in yz, then static
		/// variables. The first match wins, so a declared field hides a run-time variable with the
		/// same name.
		/// </summary>
		public override bool __nd59eced1ded07f84c145592f(string name, out PVariable variable) {
			if (!construct.FieldVariables.TryGetVariable(name, out variable)) {
				if (!yz.bdw(name, out variable)) {
					if (!construct.StaticVariables.TryGetVariable(name, out variable)) {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Only yz is checked for an existing name, not the construct's declared fields. A
		/// duplicate gives null, and otherwise the new field of cih is stored in yz with a null
		/// value.
		/// </summary>
		public override PVariable __ne7f6c011776e8db7cd330b54(string name, PType type, bool local) {
			if (yz.bdx(name)) {
				return null;
			}
			フィールド変数定義 v = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, cih);
			yz.bdt(v, null);
			return v;
		}

		/// <summary>
		/// This construct's own procedures take precedence, and names it lacks are looked up
		/// through za.
		/// </summary>
		public override bool __n73475cb40a568e8da8a045ce(string name, out Procedure procedure) {
			if (construct.Procedures.TryGetProcedure(name, out procedure)) {
				return true;
			}
			if (za != null) {
				return za.__n73475cb40a568e8da8a045ce(name, out procedure);
			}
			procedure = null;
			return false;
		}

		/// <summary>
		/// Candidates come from cih first. If none is a perfect match, the outer scope's choice is
		/// added when bd.bke accepts its state and it is not already present. A procedure is
		/// returned only when exactly one candidate remains or cih alone found one; otherwise the
		/// result is Mismatch with null.
		/// </summary>
		public override MatchState __n3d914f9348c9cc0ff8a79716(IProcedurePrototype prototype, out 手順定義 procedure) {
			OverloadCollection overloads = new OverloadCollection();
			MatchState state = cih.TryGetMethodInfo(prototype, overloads, false);
			bool unique = overloads.Count == 1;
			if (state != MatchState.PerfectMatch) {
				if (za != null) {
					state = za.__n3d914f9348c9cc0ff8a79716(prototype, out procedure);
				} else {
					state = MatchState.Mismatch;
					procedure = null;
				}
				if (bd.bke(state) && (!overloads.aho(procedure))) {
					overloads.Add(procedure);
				}
			}
			// The non-short-circuit | checks both sides. unique was captured before the outer
			// candidate was added, so one local overload plus one outer overload gives Count 2 but
			// still returns FirstItem.
			if (overloads.Count == 1 | unique) {
				procedure = overloads.FirstItem;
			} else {
				procedure = null;
				state = MatchState.Mismatch;
			}
			return state;
		}

		/// <summary>
		/// The dictionary is created on the first registration, and Dictionary.Add throws if the
		/// same event is registered twice.
		/// </summary>
		internal void RegisterConstructEvent(ConstructEvent constructEvent, Delegate handler) {
			if (constructEventHandlers == null) {
				constructEventHandlers = new Dictionary<ConstructEvent, Delegate>();
			}
			constructEventHandlers.Add(constructEvent, handler);
		}

		/// <summary>
		/// Does nothing when no handler has been registered. The stored delegate must be a
		/// ConstructEventHandler, and it receives this scope's object and the target.
		/// </summary>
		internal void InvokeConstructEvent(ConstructEvent constructEvent, PObjectConstruct target) {
			if (constructEventHandlers == null) {
				return;
			}
			Delegate d;
			if (constructEventHandlers.TryGetValue(constructEvent, out d)) {
				(d as ConstructEventHandler).Invoke(objectConstruct, target);
			}
		}

		/// <summary>
		/// Wraps the procedure in an EventHandlerBridge, lets the bridge build a delegate of the
		/// event's handler type, and asks the target's type to attach it. The returned bool comes
		/// from that type.
		/// </summary>
		internal bool BindEventHandler(IPObject target, IPEventInfo eventInfo, Procedure procedure) {
			PType t = target.LanderoType;
			EventHandlerBridge bridge = new EventHandlerBridge(this, procedure);
			Delegate d = bridge.ast(eventInfo.EventHandlerType);
			return t.__n4e07408562bedb8b60ce05c1(target, eventInfo, d);
		}

		internal override IDeclarationCode cir {
			get { return construct; }
		}
		internal override Procedure cik {
			get { return construct.EntryCode; }
		}
		public override Construct cih {
			get { return construct; }
		}
		internal override PObjectConstruct cii {
			get { return objectConstruct; }
		}

		/// <summary>
		/// Collects the visible variables in this order: fields, statics, cig.ckn, then those of an
		/// outer ObjectScope. An outer scope of any other kind adds nothing.
		/// </summary>
		internal override void __n5f9c4ab08cac7457e9111a30(List<PVariable> list) {
			foreach (PVariable s in construct.Fields) {
				list.Add(s);
			}
			foreach (PVariable s in construct.StaticVariables) {
				list.Add(s);
			}
			foreach (PVariable s in cig.ckn) {
				list.Add(s);
			}
			if (za is ObjectScope) {
				(za as ObjectScope).__n5f9c4ab08cac7457e9111a30(list);
			}
		}
	}
}
namespace Landero.RuntimeModel {
	internal sealed partial class ProcedureScope : ExecutionFrame {
		/// <summary>
		/// With a caller, the frame shares the caller's zc, keeps the caller as outerScope for
		/// error reporting and callee listing, and sets zf one above the caller's ciw.
		/// </summary>
		internal ProcedureScope(Procedure procedure, ObjectScope scope, ScopeBase caller) : this(procedure, scope) {
			if (caller != null) {
				zc = caller.zc;
				outerScope = caller;
				zf = caller.ciw + 1;
			}
		}
		/// <summary>
		/// Arguments get one slot per parameter plus one per aqp entry, and locals get one slot per
		/// PLocalVariable in the procedure's list. For example, 2 parameters, 1 aqp entry and the
		/// locals [PLocalVariable, other, PLocalVariable] give 3 argument slots and 2 local slots.
		/// </summary>
		internal ProcedureScope(Procedure procedure, ObjectScope scope) : base(scope.yv, null) {
			this.procedure = procedure;
			construct = procedure.Construct;
			objectConstruct = scope.cii;
			za = scope;
			int n = 0;
			if (procedure.aqp != null) {
				n += procedure.aqp.Count;
			}
			arguments = new ILanderoValue[procedure.Parameters.Length + n];
			int i = 0;
			foreach (PVariable v in procedure.LocalVariables) {
				if (v is PLocalVariable) {
					i++;
				}
			}
			localValues = new ILanderoValue[i];
		}

		/// <summary>
		/// Binds the values, runs the body and returns asu. It returns null early when binding
		/// fails or aas() is false.
		/// </summary>
		internal ILanderoValue BindArguments(params ILanderoValue[] values) {
			if (values != null) {
				IUserParameter[] parameters = procedure.Parameters;
				for (int i = 0; i < parameters.Length; i++) {
					IUserParameter p = parameters[i];
					// Only variable parameters take a value, but every parameter uses up an index,
					// so values are matched to parameters by position.
					if (p is IVariableParameter) {
						IVariableParameter vp = p as IVariableParameter;
						// Too few values is reported on the caller when there is one, otherwise on
						// this frame.
						if (i >= values.Length) {
							(outerScope != null ? outerScope : this).aao(new LanderoException("必要な情報が不足しています。"));
							return null;
						}
						ILanderoValue v = values[i];
						// A null value skips the type check. A mismatch raises error 114 with the
						// particle text for complement parameters, and with an empty string
						// otherwise.
						if (v != null && !vp.Variable.auk(v.LanderoType)) {
							ScopeBase ctx = outerScope != null ? outerScope : this;
							if (p is 実補語定義) {
								ctx.aao(114, (p as 実補語定義).Particle.Text, vp.Variable.ValueType.Name);
							}
							else {
								ctx.aao(114, "", vp.Variable.ValueType.Name);
							}
							return null;
						}
						zo(vp.Variable, values[i]);
					}
				}
			}
			if (!aas()) {
				return null;
			}
			zh(procedure.Statements);
			// Break or Continue reaching the end of the procedure means no loop handled it, so an
			// error is raised. ThrowException, which LoopScope.ReturnResult sets, is cleared back
			// to None here.
			switch (ze) {
				case af.Break:
					aao(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
					break;
				case af.Continue:
					aao(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
					break;
				case af.ThrowException:
					__n59e19706d51d39f66711c265(af.None);
					break;
			}
			// The missing-result check applies only when the body ended in the None state.
			if (!returnValueSet && procedure.IsReturnRequired && ze == af.None) {
				aao(new LanderoException("この手順では必ず結果を返す必要があります。"));
			}
			return asu;
		}

		/// <summary>
		/// Accepts null, any value when no return type is declared, or an assignable value, and
		/// then sets returnValueSet. Any other value throws at once instead of going through aao.
		/// </summary>
		internal override void __ne29c9c180c6279b0b02abd6a(ILanderoValue value) {
			PType type1 = procedure.ReturnValueType;
			if (value == null || type1 == null || type1.IsAssignable(value.LanderoType)) {
				base.__ne29c9c180c6279b0b02abd6a(value);
				returnValueSet = true;
			}
			else {
				throw new LanderoException("戻り値は、" + type1.Name + "型でなければなりません。");
			}
		}

		/// <summary>
		/// Callee listing continues into the caller's frame after this one.
		/// </summary>
		internal override void __n2c624232cdd221771294dfbb(List<InspectorCalleeInfo> callees) {
			base.__n2c624232cdd221771294dfbb(callees);
			if (outerScope != null) {
				outerScope.__n2c624232cdd221771294dfbb(callees);
			}
		}

		/// <summary>
		/// Argument reads must belong to this procedure. A by-reference slot holds an aj, and the
		/// value is read through it.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(Landero.Model.PArgVariable variable, out ILanderoValue value) {
			PArgVariable v = variable;
			if (v.Declared != procedure) {
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
			if (v.IsRef) {
				aj r = arguments[v.aup] as aj;
				value = r.GetValue<ILanderoValue>();
			}
			else {
				value = arguments[v.aup];
			}
			return true;
		}

		/// <summary>
		/// Locals of another procedure are rejected, but a null Declared is allowed. Slot -1 reads
		/// from yz.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(Landero.Model.PLocalVariable variable, out ILanderoValue value) {
			Landero.Model.PLocalVariable v = variable;
			if (v.Declared != null && v.Declared != procedure) {
				throw new ArgumentException("不適切な変数操作です。" + variable.Name);
			}
			if (v.bna == -1) {
				return yz.bdy(variable, out value);
			}
			value = localValues[v.bna];
			return true;
		}

		/// <summary>
		/// By-reference arguments are written through their aj, unless the value is a
		/// PVariableName, which replaces the slot itself. A missing aj drops the write. Locals go
		/// through asx, and any other variable goes to za.
		/// </summary>
		protected override bool __n86e50149658661312a9e0b35(PVariable variable, ILanderoValue value) {
			if (variable.Kind == VariableKind.Argument) {
				PArgVariable argument = variable as PArgVariable;
				if (argument.Declared != procedure) {
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				if (argument.IsRef && !(value is PVariableName)) {
					aj r = arguments[argument.aup] as aj;
					if (r != null) {
						r.SetValue<ILanderoValue>(value);
					}
				}
				else {
					arguments[argument.aup] = value;
				}
			}
			else if (variable is PLocalVariable) {
				PLocalVariable local = variable as PLocalVariable;
				if (local.Declared != null && local.Declared != procedure) {
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);
				}
				asx(variable, value, local);
			}
			else {
				return za.zo(variable, value);
			}
			return true;
		}

		/// <summary>
		/// An unknown name is created in za when mustExist is false, so it lands in the object
		/// scope rather than among this procedure's locals.
		/// </summary>
		internal override PVariable __nc6f3ac57944a531490cd3990(string name, ILanderoValue value, bool mustExist) {
			PVariable variable;
			if (__nd59eced1ded07f84c145592f(name, out variable)) {
				__n86e50149658661312a9e0b35(variable, value);
			}
			else if (!mustExist) {
				variable = za.zo(name, value, mustExist);
			}
			else {
				aao(122, name);
			}
			return variable;
		}

		internal void AddLocalVariable(PVariable variable, ILanderoValue value) {
			yz.bdt(variable, value);
		}

		public override bool __nd59eced1ded07f84c145592f(string name, out PVariable variable) {
			if (!procedure.LocalVariables.TryGetVariable(name, out variable)) {
				if (!yz.bdw(name, out variable)) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Non-local declarations, and any declaration made while running the construct's entry
		/// code, go to the object scope. Otherwise a new PLocalVariable is added to yz, or null is
		/// returned when yz already holds the name.
		/// </summary>
		public override PVariable __ne7f6c011776e8db7cd330b54(string name, PType type, bool local) {
			PVariable variable;
			if ((!local) || (procedure == cih.EntryCode)) {
				variable = za.__ne7f6c011776e8db7cd330b54(name, type, local);
			}
			else {
				if (yz.bdx(name)) {
					variable = null;
				}
				else {
					variable = new PLocalVariable(name, type, procedure);
					AddLocalVariable(variable, null);
				}
			}
			return variable;
		}

		internal override void __n5f9c4ab08cac7457e9111a30(List<PVariable> l) {
			foreach (PVariable v in procedure.LocalVariables) {
				l.Add(v);
			}
			foreach (PVariable v in yz.ckn) {
				l.Add(v);
			}
			if (za != null) {
				za.__n5f9c4ab08cac7457e9111a30(l);
			}
		}

		internal override Procedure cik {
			get { return procedure; }
		}
		internal override IDeclarationCode cir {
			get { return procedure; }
		}
		public override Construct cih {
			get { return construct; }
		}
		internal override PObjectConstruct cii {
			get { return objectConstruct; }
		}
	}
	/// <summary>
	/// Forwards its procedure, construct, object and similar properties to za, and keeps only its
	/// own variables in yz.
	/// </summary>
	internal class BlockScope : ExecutionFrame {
		/// <summary>
		/// za is the lexical outer scope, which may differ from caller. Depth comes from the
		/// caller: zf is caller.ciw + 1 and zc is the caller's.
		/// </summary>
		internal BlockScope(ScriptEngine engine, ScopeBase outer, ScopeBase caller)
			: base(engine, caller) {
			za = outer;
			zc = caller.zc;
			zf = caller.ciw + 1;
		}
		internal ILanderoValue RunBlock(ブロック句 block) {
			zh(block.Statements);
			return asu;
		}
		internal override PVariable __nc6f3ac57944a531490cd3990(string name, ILanderoValue value, bool mustExist) {
			PVariable variable;
			if (__nd59eced1ded07f84c145592f(name, out variable)) {
				__n86e50149658661312a9e0b35(variable, value);
			} else if (!mustExist) {
				variable = za.zo(name, value, mustExist);
			} else {
				aao(122, name);
			}
			return variable;
		}
		public override bool __nd59eced1ded07f84c145592f(string name, out PVariable variable) {
			return yz.bdw(name, out variable);
		}
		/// <summary>
		/// A local not found in yz is looked up outward through za, so a block sees the locals of
		/// enclosing scopes.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(Landero.Model.PLocalVariable variable, out ILanderoValue value) {
			if (yz.bdy(variable, out value)) {
				return true;
			}
			if (za != null) {
				return za.zq(variable, out value);
			}
			value = null;
			return false;
		}
		/// <summary>
		/// An argument name redeclared in this block is read from the block's own variable;
		/// otherwise the base class handles the read.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(Landero.Model.PArgVariable variable, out ILanderoValue value) {
			PVariable pa; 
			if (__nd59eced1ded07f84c145592f(variable.Name, out pa)) {
				return zq(pa, out value);
			}
			return base.__n25fc0e7096fc653718202dc3(variable, out value);
		}
		/// <summary>
		/// A new local is stored in yz with cik as its declaring procedure. When ciu is set, it is
		/// also registered through ciu.cmf under its name.
		/// </summary>
		public override PVariable __ne7f6c011776e8db7cd330b54(string name, PType type, bool local) {
			PVariable variable;
			if (!local) {
				variable = za.__ne7f6c011776e8db7cd330b54(name, type, local);
			} else if (yz.bdx(name)) {
				variable = null;
			} else {
				variable = new PLocalVariable(name, type, cik);
				yz.bdt(variable, null);
				if (ciu != null) {
					ciu.cmf.bob(new ce(variable), variable.Name);
				}
			}
			return variable;
		}
		internal override void __n5f9c4ab08cac7457e9111a30(List<PVariable> l) {
			foreach (PVariable v in yz.ckn) {
				l.Add(v);
			}
			if (za != null) {
				za.__n5f9c4ab08cac7457e9111a30(l);
			}
		}
		internal override Procedure cik {
			get { return za.cik; }
		}
		public override Construct cih {
			get { return za.cih; }
		}
		internal override PObjectConstruct cii {
			get { return za.cii; }
		}
		internal override ObjectScope cij {
			get { return za.cij; }
		}
		/// <summary>
		/// Setting cin or ciu writes through to za, so the block holds no value of its own for
		/// them.
		/// </summary>
		public override bool cin {
			get { return za.cin; }
			set { za.cin = value; }
		}
		internal override IDeclarationCode cir {
			get { return za.cir; }
		}
		internal override cb ciu {
			get { return za.ciu; }
			set { za.ciu = value; }
		}
	}

	internal sealed partial class LoopScope : BlockScope {
		/// <summary>
		/// Passes outer as both the lexical scope and the caller, then sets zf to outerScope.ciw,
		/// replacing the +1 that BlockScope applied. Loop variables get one slot each.
		/// </summary>
		internal LoopScope(ScriptEngine engine, ScopeBase outer, VariableList loopVariables) : base(engine, outer, outer) {
			zf = outerScope.ciw;
			localValues = new ILanderoValue[loopVariables.Count];
			variables = loopVariables;
		}

		/// <summary>
		/// An inner variable is this loop's own only when it comes from the same VariableList and
		/// has a slot; otherwise BlockScope's lookup is used.
		/// </summary>
		public override bool __n25fc0e7096fc653718202dc3(PInnerVariable variable, out ILanderoValue value) {
			if (variable.LocalVariables == variables && variable.bna != -1) {
				value = localValues[variable.bna];
				return true;
			}
			return base.__n25fc0e7096fc653718202dc3(variable, out value);
		}

		protected override bool __n86e50149658661312a9e0b35(PVariable av, ILanderoValue value) {
			if (av.Kind == VariableKind.Inner) {
				PInnerVariable v = av as PInnerVariable;
				if (v.LocalVariables == variables && v.bna != -1) {
					asx(av, value, v);
					return true;
				}
			}
			return base.__n86e50149658661312a9e0b35(av, value);
		}

		/// <summary>
		/// Copies this loop's asu to target as its return value and sets ThrowException there;
		/// ProcedureScope.BindArguments later resets that state to None.
		/// </summary>
		internal void ReturnResult(ScopeBase target) {
			target.__ne29c9c180c6279b0b02abd6a(asu);
			target.__n59e19706d51d39f66711c265(af.ThrowException);
		}

		/// <summary>
		/// Lists only the outer scope's callees and adds nothing for this frame.
		/// </summary>
		internal override void __n2c624232cdd221771294dfbb(List<InspectorCalleeInfo> callees) {
			outerScope.__n2c624232cdd221771294dfbb(callees);
		}
		internal override void __n5f9c4ab08cac7457e9111a30(List<PVariable> l) {
			foreach (PVariable v in variables) {
				l.Add(v);
			}
			foreach (PVariable v in yz.ckn) {
				l.Add(v);
			}
			if (za != null) {
				za.__n5f9c4ab08cac7457e9111a30(l);
			}
		}

		/// <summary>
		/// Reads and writes of cim go to the outer scope.
		/// </summary>
		internal override ILanderoValue cim {
			get { return outerScope.cim; }
			set { outerScope.cim = value; }
		}
	}
}
