/*
 * Runtime scopes that store and resolve script variables and procedures, each linked through _base
 * to an outer scope. ObjectScope keeps a construct instance's declared fields in array slots
 * numbered at construction and holds fields declared at run time in a VariableStore. It sends
 * static-field access on a non-static object to the object that Find returns for the construct.
 * ProcedureScope binds the arguments and locals of one procedure run and passes other variables to
 * its object scope, while PhraseScope keeps phrase-local variables and forwards the rest to its
 * base. GlobalScope is an ObjectScope that also binds static fields and stores any assignment its
 * base logic rejects.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
using Landero.Parser;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.RuntimeModel
{
	internal partial class ObjectScope : RuntimeScope
	{
		internal ObjectScope(ScriptEngine engine, PObjectConstruct po, bool bindStaticFields)
			: base(engine)
		{
			ResolveOuterScope(engine, po.Base);
			_construct = po;
			_construct_inline = po.LanderoType as Construct;
			_variables = new VariableStore();

			// Slots are numbered statics first, then instance fields, and each index is written
			// onto the shared field variable. Example: 2 statics and 3 fields with
			// bindStaticFields give statics 0-1, fields 2-4 and an array of 5; without it the
			// fields get 0-2. With no fields, _values is not created here.
			int offset = 0;
			int count = _construct_inline.Fields.Count;
			if (bindStaticFields) count += _construct_inline.StaticVariables.Count;
			if (count > 0) {
				_values = new ILanderoValue[count];

				if (bindStaticFields) {
					foreach (PFieldVariable fv in _construct_inline.StaticVariables) {
						fv.array_index = offset++;
					}
				}

				foreach (PFieldVariable fv in _construct_inline.Fields) {
					fv.array_index = offset++;
				}
			}
		}

		internal void ResolveOuterScope(ScriptEngine engine, PObject baseObj)
		{
			// The parent is the base object's own scope when the base is a construct object,
			// otherwise the main program's scope, otherwise none.
			if (baseObj is PObjectConstruct)
			{
				_base = ((PObjectConstruct)baseObj).Scope;
			}
			else if (engine._main != null)
			{
				_base = engine._main.Scope;
			}
			else {
				_base = null;
			}
		}

		public override bool TryGetValue(PVariable variable, out ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Field)
			{
				PFieldVariable fv = variable as PFieldVariable;
				if (fv.DeclaringType == _construct_inline) {

					//静的フィールド変数の場合、別の構築物を媒体としている可能性がある。

					if (fv.IsStatic && !_construct.IsStatic)
					{
						// A static field read through a non-static object lives on the object Find
						// returns for this construct. If there is none, the read fails; if it is
						// another object, that object is read directly; if it is this same object,
						// the read falls through to this object's own slots below.
						PObject po = Find(_construct_inline);
						if (po == null) {
							value = null;
							return false;
						}

						if (!object.ReferenceEquals(po, _construct)) {
							value = po.GetFieldValue(fv);
							return true;
						}
					}

					// An array_index of -1 marks a field that got no slot in the constructor; such
					// fields live in _variables.
					if (fv.array_index == -1) {
						value = _variables[fv];
					} else {
						value = _values[fv.array_index];
					}

					return true;
				}
			}

			return base.TryGetValue(variable, out value);
		}

		protected override bool TrySetValue(PVariable variable, ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Field)
			{
				PFieldVariable fv = variable as PFieldVariable;
				if (fv.DeclaringType == _construct_inline) {
					if (fv.IsStatic && !_construct.IsStatic) {
						// Static-field writes on a non-static object go through the object Find
						// returns, and they fail when there is none.
						PObject po = Find(_construct_inline);
						if (po == null)
							return false;

						po.SetFieldValue(fv, value);
						return true;
					}

					if (fv.array_index == -1) {
						_variables[fv] = value;
					} else {
						// For a DeferredValue, CopyValue may update the value already in the slot;
						// when it reports success, the slot is left as it is.
						if (value is DeferredValue) {
							if (VariableStore.CopyValue(ref value, _values[fv.array_index], variable.ValueType))
								return true;
						}

						_values[fv.array_index] = value;
					}

					return true;
				}
			}

			// Variables not declared by this construct are assigned through the outer chain; with
			// no outer scope, the write fails.
			return (_base != null && _base.Assign(variable, value));
		}

		internal override PVariable DeclareVariable(string variable, ILanderoValue value, bool isLocal)
		{
			PVariable fv;

			// An existing variable here is set first; otherwise one visible in the outer chain is
			// assigned there; otherwise a non-local name becomes a new run-time field of this
			// construct. A local name that is not found reports error 122.
			if (TryFindVariable(variable, out fv)) {
				TrySetValue(fv, value);
			} else if (_base != null && _base.TryFindVariable(variable, out fv)) {
				_base.Assign(fv, value);
			} else if (!isLocal){
				fv = new PFieldVariable(variable, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, _construct_inline);
				_variables.Assign(fv, value);
			} else {
				Error(122, variable);
			}

			return fv;
		}

		public override bool TryFindVariable(string name, out PVariable variable)
		{
			// Searched in order: declared fields, then run-time variables, then static variables,
			// so a declared field hides a static of the same name.
			if(!_construct_inline.Fields.TryGetVariable(name, out variable) 
				&& !_variables.Resolve(name, out variable) 
				&& !_construct_inline.StaticVariables.TryGetVariable(name, out variable))
			{
				return false;
			}

			return true;
		}

		public override PVariable CreateVariable(string name, PType type, bool isLocal)
		{
			// Only run-time variables are checked for a clash, and a duplicate name returns null
			// instead of a variable.
			if (_variables.Exists(name)) {
				return null;
			}

			PVariable var = new PFieldVariable(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, Construct);
			_variables.Assign(var, null);
			return var;
		}

		internal EventHandler CreateEventHandler(Procedure procedure)
		{
			return new EventHandlerFactory(this, procedure).ToEventHandler();
		}

		internal LanderoEventHandler CreateLanderoEventHandler(Procedure procedure)
		{
			return new EventHandlerFactory(this, procedure).ToLanderoEventHandler();
		}

		public override bool TryFindProcedure(string name, out Procedure procedure)
		{
			if (_construct_inline.Procedures.TryGetValue(name, out procedure))
				return true;

			if (_base != null)
				return _base.TryFindProcedure(name, out procedure);

			procedure = null;
			return false;
		}

		public override MatchLevel MatchProcedure(IProcedurePrototype prototype, out PMethodInfo mi)
		{
			OverloadCollection overloads = new OverloadCollection();
			// hasPermanent records that this construct alone produced exactly one candidate.
			MatchLevel level = Construct.ResolveOverloads(prototype, overloads, false);
			bool hasPermanent = overloads.Count == 1;

			if (level != MatchLevel.Perfect)
			{
				MatchLevel mlBase;

				if (_base != null)
				{
					mlBase = _base.MatchProcedure(prototype, out mi);
				}
				else
				{
					mlBase = MatchLevel.Mismatch;
					mi = null;
				}

				// A perfect match from the outer chain replaces this construct's candidates; any
				// other non-mismatch adds the outer method as one more candidate.
				if (mlBase != MatchLevel.Mismatch)
				{
					if (mlBase == MatchLevel.Perfect)
						overloads.Clear();

					level = mlBase;

					if (!overloads.ContainsMethod(mi))
						overloads.Add(mi);
				}
			}

			// One candidate wins, as does a single own candidate kept by hasPermanent; several
			// candidates are ambiguous and return Mismatch. Example: one own partial match plus an
			// outer partial match gives two candidates, and hasPermanent picks the own one at
			// index 0. A perfect outer match clears the list first, so the outer method is chosen.
			if (overloads.Count == 1 || hasPermanent)
			{
				mi = overloads[0];
			}
			else
			{
				mi = null;
				level = MatchLevel.Mismatch;
			}

			return level;
		}

		internal override IDeclarationCode DeclarationCode
		{
			get
			{
				return _construct_inline;
			}
		}

		internal override Procedure EntryProcedure
		{
			get
			{
				return _construct_inline.EntryCode;
			}
		}

		public override Construct Construct
		{
			get
			{
				return _construct_inline;
			}
		}

		internal override PObjectConstruct ObjectConstruct
		{
			get
			{
				return _construct;
			}
		}

		internal override void CollectVariables(List<PVariable> result)
		{
			foreach (PVariable vr in _construct_inline.Fields)
				result.Add(vr);

			foreach (PVariable vr in _construct_inline.StaticVariables)
				result.Add(vr);

			foreach (PVariable vr in LocalStore.Variables)
				result.Add(vr);

			// The walk continues only into object scopes, so variables of an outer scope of
			// another kind are not collected here.
			if (_base is ObjectScope) {
				ObjectScope fs = _base as ObjectScope;
				fs.CollectVariables(result);
			}
		}
	}

	internal class PhraseScope : LocalScope
	{
		/// <summary>
		/// st runs the phrase and supplies the depth, with a step one higher; b receives non-local
		/// variables and provides the entry procedure, construct and suspension state.
		/// </summary>
		internal PhraseScope(ScriptEngine engine, RuntimeScope b, RuntimeScope st)
			: base(engine, st)
		{
			_base = b;
			_variables = new VariableStore();

			this.depth = st.depth;
			this.step = st.Step + 1;
		}

		internal ILanderoValue RunPhrase(CodePhrase cp)
		{
			// Returns the _value left after the statements run.
			_Execute(cp.Statements);
			return _value;
		}

		internal override PVariable DeclareVariable(string variable, ILanderoValue value, bool isLocal)
		{
			PVariable vr;

			// A name already local here is set, other non-local names are assigned through _base,
			// and an unknown local name reports error 122.
			if (TryFindVariable(variable, out vr)) {
				TrySetValue(vr, value);
			} else if (!isLocal) {
				vr = _base.Assign(variable, value, isLocal);
			} else {
				Error(122, variable);
			}

			return vr;
		}

		public override bool TryFindVariable(string name, out PVariable variable)
		{
			// Only this phrase's own variables are searched; the outer chain is not consulted.
			if (_variables.Resolve(name, out variable))
			{
				return true;
			}

			return false;
		}

		public override PVariable CreateVariable(string name, PType type, bool isLocal)
		{
			PVariable var;

			if (!isLocal)
			{
				var = _base.CreateVariable(name, type, isLocal);
			}
			else if(!_variables.Exists(name))
			{
				// New locals belong to the enclosing entry procedure and are also added to
				// ParserContext.LocalItems so later parsing can see them; a name already present
				// returns null.
				var = new PLocalVariable(name, type, EntryProcedure);

				_variables.Assign(var, null);
				ParserContext.LocalItems.Add(new VariableWrapper(var), var.Name);
			}
			else
			{
				var = null;
			}

			if (var == null)
				return null;

			return var;
		}

		internal override void CollectVariables(List<PVariable> result)
		{
			foreach (PVariable vr in _variables.Variables)
				result.Add(vr);

			if (_base != null)
				_base.CollectVariables(result);
		}

		internal override Procedure EntryProcedure
		{
			get
			{
				return _base.EntryProcedure;
			}
		}

		public override Construct Construct
		{
			get
			{
				return _base.Construct;
			}
		}

		internal override PObjectConstruct ObjectConstruct
		{
			get
			{
				return _base.ObjectConstruct;
			}
		}

		internal override ObjectScope ObjectFrame
		{
			get
			{
				return _base.ObjectFrame;
			}
		}

		public override bool IsSuspended
		{
			get
			{
				return _base.IsSuspended;
			}
			set
			{
				_base.IsSuspended = value;
			}
		}

		internal override IDeclarationCode DeclarationCode
		{
			get
			{
				return _base.DeclarationCode;
			}
		}
	}

	internal sealed partial class ProcedureScope : LocalScope
	{
		/// <summary>
		/// When a calling scope is given, the new scope takes its depth, goes one step deeper and
		/// keeps it as caller for error reporting and CollectCallees.
		/// </summary>
		internal ProcedureScope(Procedure procedure, ObjectScope project, RuntimeScope st)
			: this(procedure, project)
		{
			if (st != null)
			{
				depth = st.depth;
				caller = st;
				step = st.Step + 1;
			}
		}

		internal ProcedureScope(Procedure code, ObjectScope project)
			: base(project._engine, null)
		{
			_procedure = code;
			_typeInfo = code.Construct;
			_pobject = project.ObjectConstruct;

			_base = project;

			int c = 0;

			// _physicalArgs is sized as Parameters.Length plus the count of parameters. Locals of
			// type PLocalVariable get fixed slots in _pvLocals, and locals created later go into
			// _variables.
			if (code.parameters != null)
				c += code.parameters.Count;

			_variables = new VariableStore();
			_physicalArgs = new ILanderoValue[code.Parameters.Length + c];

			int lvCount = 0;
			foreach (PVariable lv in code.LocalVariables)
			{
				if (lv is PLocalVariable)lvCount++;
			}

			_pvLocals = new ILanderoValue[lvCount];
		}

		internal ILanderoValue Invoke(params ILanderoValue[] args)
		{
			// Binding is skipped when args is null. Parameters that carry a variable are bound by
			// position. Too few arguments, or a value of the wrong type, is reported on the caller
			// (or on this scope when there is no caller), and the call returns null before any
			// statement runs.
			if(args != null)
			{
				IUserComplement[] parameters = _procedure.Parameters;
				for (int i = 0; i < parameters.Length; i++)
				{
					IUserComplement comp = parameters[i];
					IVariableParameter vv = comp as IVariableParameter;

					if (vv != null)
					{
						if (i >= args.Length)
						{
							RuntimeScope ss = caller != null ? caller : this;
							ss.Error(new LanderoException("必要な情報が不足しています。"));
							return null;
						}

						if (!vv.Variable.IsAssignableFrom(args[i]))
						{
							RuntimeScope ss = caller != null ? caller : this;
							if (comp is ParticleComplement)
								ss.Error(114, (comp as ParticleComplement).Particle.Text, vv.Variable.ValueType.Name);
							else
								ss.Error(114, "", vv.Variable.ValueType.Name);
							return null;
						}

						Assign(vv.Variable, args[i]);
					}
				}
			}

			// Create must succeed after arguments are bound and before the body runs; otherwise
			// the call returns null.
			if (!Create()) return null;

			_Execute(_procedure.Statements);

			// A break or continue that escapes the body was not inside a loop and is reported; a
			// pending return is consumed here so it does not reach the caller.
			switch (_etype)
			{
				case FlowState.BreakWhile:
				case FlowState.ContinueWhile:
					Error(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
					break;
				case FlowState.Return:
					SetFlowState(FlowState.NoException);
					break;
			}

			// The required-result error is raised only when the procedure ended normally, with no
			// other flow state pending at this point.
			if (!_returned && _procedure.IsReturnRequired) {
				if (_etype == FlowState.NoException) {
					Error(new LanderoException("この手順では必ず結果を指定する必要があります。"));
				}
			}

			return _value;
		}

		internal override void SetReturnValue(ILanderoValue value)
		{
			PType type = _procedure.ReturnValueType;
			// A null value, or a procedure with no declared return type, is always accepted; any
			// other type mismatch throws. _returned is the flag Invoke checks for required
			// results.
			if (value == null || type == null || type.IsAssignable(value.LanderoType))
			{
				base.SetReturnValue(value);
				_returned = true;
			}
			else {
				throw new LanderoException("戻り値は、" + type.Name + "型でなければなりません。");
			}
		}

		internal override void CollectCallees(List<InspectorCalleeInfo> vic)
		{
			base.CollectCallees(vic);

			// Callees are gathered from this scope and then up the caller chain.
			if (caller != null)
				caller.CollectCallees(vic);
		}

		public override bool TryGetValue(PVariable variable, out ILanderoValue value)
		{
			if (variable is PArgVariable)
			{
				PArgVariable av = variable as PArgVariable;
				// Arguments must belong to this procedure, and a variable from another procedure
				// throws ArgumentException; locals with a null Declared are also accepted.
				if (!object.ReferenceEquals(av.Declared, _procedure))
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);

				value = _physicalArgs[av.array_index];
				return true;
			}
			else if (variable is PLocalVariable)
			{
				PLocalVariable pv = variable as PLocalVariable;
				if(pv.Declared != null && !ReferenceEquals(pv.Declared, _procedure))
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);

				// Locals created at run time have no slot and are read from _variables.
				if (pv.array_index == -1) {
					return _variables.ResolveValue(variable, out value);
				}

				value = _pvLocals[pv.array_index];
				return true;
			}
			else
			{
				return _base.TryGetValue(variable, out value);
			}
		}

		protected override bool TrySetValue(PVariable variable, ILanderoValue value)
		{
			if (variable.Kind == VariableKind.Argument)
			{
				PArgVariable av = variable as PArgVariable;
				if (!object.ReferenceEquals(av.Declared, _procedure))
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);

				if (value is DeferredValue)
				{
					if (VariableStore.CopyValue(ref value, _physicalArgs[av.array_index], variable.ValueType))
						return true;
				}

				_physicalArgs[av.array_index] = value;
			}
			else if(variable is PLocalVariable)
			{
				PLocalVariable pv = variable as PLocalVariable;
				if (pv.Declared != null && !ReferenceEquals(pv.Declared, _procedure))
					throw new ArgumentException("不適切な変数操作です。" + variable.Name);

				AssignLocalVariable(variable, value, pv);
			}
			else
			{
				// A variable that is neither an argument nor a local is written through the object
				// scope.
				return _base.Assign(variable, value);
			}

			return true;
		}

		internal override PVariable DeclareVariable(string variable, ILanderoValue value, bool isLocal)
		{
			PVariable vr;

			if (TryFindVariable(variable, out vr)) {
				TrySetValue(vr, value);
			} else if (!isLocal){
				vr = _base.Assign(variable, value, isLocal);
			} else {
				Error(122, variable);
			}

			return vr;
		}


		internal void DeclareLocal(PVariable variable, ILanderoValue value)
		{
			_variables.Assign(variable, value);
		}

		public override bool TryFindVariable(string name, out PVariable variable)
		{
			if (!_procedure.LocalVariables.TryGetVariable(name, out variable)
				&& !_variables.Resolve(name, out variable))
			{
				return false;
			}

			return true;
		}

		public override PVariable CreateVariable(string name, PType type, bool isLocal)
		{
			PVariable var;

			// Non-local names, and every variable created while the construct's entry code runs,
			// are created in the object scope, so entry-code variables become object variables; a
			// duplicate local name returns null.
			if (!isLocal || object.ReferenceEquals(_procedure, Construct.EntryCode))
			{
				var = _base.CreateVariable(name, type, isLocal);
			}
			else if (!_variables.Exists(name))
			{
				var = new PLocalVariable(name, type, _procedure);
				DeclareLocal(var, null);
			}
			else
			{
				var = null;
			}

			return var;
		}

		internal override void CollectVariables(List<PVariable> result)
		{
			foreach (PVariable vr in _procedure.LocalVariables)
				result.Add(vr);

			if (_base != null)
				_base.CollectVariables(result);
		}

		internal override Procedure EntryProcedure
		{
			get { return _procedure; }
		}

		internal override IDeclarationCode DeclarationCode
		{
			get { return _procedure; }
		}

		public override Construct Construct
		{
			get { return _typeInfo; }
		}

		internal override PObjectConstruct ObjectConstruct
		{
			get { return _pobject; }
		}
	}

	internal sealed partial class GlobalScope : ObjectScope
	{
		internal GlobalScope(ScriptEngine engine, PObjectConstruct po)
			: base(engine, po, true)
		{
		}

		public override bool IsVisibleMember(IPMemberInfo mi)
		{
			// A member is visible if its declaring type is inherited by the primary file's Global
			// or is a global class in any referenced namespace; otherwise ObjectScope's rule
			// applies.
			if (_engine.PrimaryLanderoFile.Global.IsInherit(mi.DeclaringType))
				return true;

			bool isGlobal = false;
			foreach (IPNamespace ns in Runtime.References.Namespaces.Values)
			{
				foreach (PType pt in ns.Types.List)
				{
					if (pt.IsGlobalClass && object.ReferenceEquals(pt, mi.DeclaringType))
					{
						isGlobal = true;
						break;
					}
				}

				if (isGlobal) break;
			}

			if (isGlobal)
				return true;

			return base.IsVisibleMember(mi);
		}

		public override MatchLevel MatchProcedure(IProcedurePrototype prototype, out PMethodInfo mi)
		{
			// Overloads are resolved directly against the prototype's own overload set, without
			// ObjectScope's search through the construct and the outer chain.
			if (prototype is OverloadPrototype)
				return (prototype as OverloadPrototype).Overloads.MatchProcedure(prototype, out mi, null);

			return prototype.PVerb.Overloads.MatchProcedure(prototype, out mi, null);
		}

		protected override bool TrySetValue(PVariable variable, ILanderoValue value)
		{
			if (base.TrySetValue(variable, value))
				return true;


			// Any variable the object-scope logic cannot set is stored here, so an assignment at
			// this level always reports success.
			_variables[variable] = value;
			return true;
		}

		internal override void AddDisposable(IDisposable disp)
		{
			if (disposables == null)
				disposables = new List<IDisposable>();

			disposables.Add(disp);
		}

		internal void DisposeAll()
		{
			if (disposables != null)
			{
				// Disposes the objects in the order they were registered.
				for (int i = 0; i < disposables.Count; i++)
				{
					disposables[i].Dispose();
				}
			}
		}

		internal override ParserContext ParserContext
		{
			get
			{
				return _parserContext;
			}
			set
			{
				_parserContext = value;
			}
		}
	}
}
