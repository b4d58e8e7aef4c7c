/*
 * Scope for one running object-construct instance. It keeps declared field values in slot arrays,
 * keeps fields created at run time in localStore, and hands anything it does not own to
 * outerScope. The constructor numbers the field definitions through OffsetIndex, and the get and
 * set paths use that index, or -1 for dynamic fields, to pick storage. A static field touched from
 * a non-static instance is redirected to the owner found by GetInstance. Procedure, overload and
 * local-variable lookups try the definition first and then the outer scope, and event handlers
 * live in a lazily created dictionary.
 */
using System;
using System.Collections.Generic;
using Landero.CoreLibrary;
using Landero.TypeModel;
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.RuntimeModel {
	/// <summary>
	/// オブジェクトとして作られたコンストラクトのスコープです。
	/// </summary>
	internal partial class ObjectInstanceScope : ConstructScopeIL{

		internal ObjectInstanceScope(ScriptEngine engine, PObjectConstruct objectConstruct, bool allowPrivateMember) : base(engine){
			this.ResolveOuterScope(engine, objectConstruct.Inheritance);
			this.instance = objectConstruct;
			this.definition = objectConstruct.LanderoType as Construct;

			//フィールド変数の格納先配列のサイズを計算。
			int index = 0;
			// Slots cover all instance fields, plus the static variables only when
			// allowPrivateMember is set. Fields take offsets 0..n−1 and statics follow, so 3
			// fields and 2 statics give offsets 0 to 4. The offsets are written onto the
			// definition's variable objects, and the arrays are allocated only when at least one
			// slot is needed.
			int ct1 = this.definition.FieldVariables.Count + (allowPrivateMember? this.definition.StaticVariables.Count : 0);
			if (ct1 > 0) {
				this.fieldValues = new ILanderoValue[ct1];
				this.fieldAssigned = new bool[ct1];
				foreach (フィールド変数定義 var in this.definition.Fields) {
					var.OffsetIndex = index++;
				}
				if (allowPrivateMember) {
					foreach(フィールド変数定義 var in this.definition.StaticVariables) {
						var.OffsetIndex = index++;
					}
				}
			}
		}

		/// <summary>
		/// Order of preference: an inherited construct's CodeScope, then the engine's current
		/// CodeScope, and otherwise no outer scope, which ends every fallback chain here.
		/// </summary>
		internal void ResolveOuterScope(ScriptEngine engine, IPObject inheritance) {
			if(inheritance is PObjectConstruct) {
				this.outerScope = (inheritance as PObjectConstruct).CodeScope;
				return;
			}
			if(engine.Current != null) {
				this.outerScope = engine.Current.CodeScope;
				return;
			}
			this.outerScope = null;
		}
		
		public override bool TryGetVariable(フィールド変数定義 variable, out ILanderoValue value) {
			if(variable.DeclaringType == this.definition){
				// A static field reached from a non-static instance is read through the owner from
				// GetInstance, and no owner means not found. When the owner is this very instance,
				// the read falls through to the local slots.
				if(variable.IsStatic && !this.instance.IsStatic) {
					ILanderoValue owner = this.GetInstance(this.definition);
					if (owner == null) {
						value = null;
						return false;
					}
					if((object)owner != this.instance) {
						value = owner.LanderoType.GetFieldValue(owner, variable);
						return true;
					}
				}

				if(variable.OffsetIndex == -1){
					return this.localStore.TryGetValue(variable, out value);
				}
				// fieldAssigned separates slots that were never assigned, which count as not
				// found, from slots that hold null.
				if(this.fieldAssigned[variable.OffsetIndex]){
					value = this.fieldValues[variable.OffsetIndex];
					return true;
				}
				value = null;
				return false;
			}
			return base.TryGetVariable(variable, out value);
		}

		protected override bool TrySetVariable(PVariable variable, ILanderoValue value) {
			if(variable.Kind == PVariable.Kinds.Field) {
				フィールド変数定義 objField = variable as フィールド変数定義;
				if(objField.DeclaringType == this.definition) {
					if(objField.IsStatic && !this.instance.IsStatic) {
						ILanderoValue owner = this.GetInstance(this.definition);
						if(owner != null) {
							owner.LanderoType.SetFieldValue(owner, objField, value);
							return true;
						}
						return false;
					}
					// OffsetIndex −1 marks a field created at run time, which is kept in
					// localStore.
					if(objField.OffsetIndex == -1){
						//動的に作ったフィールド変数新たに登録する
						this.localStore[objField] = value;
					} else {
						this.fieldValues[objField.OffsetIndex] = value;
						this.fieldAssigned[objField.OffsetIndex] = true;
					}
					return true;
				}
			}
			// Non-field variables and fields of other constructs go to the outer scope, and the
			// set fails when there is none.
			return this.outerScope != null && this.outerScope.SetVariable(variable, value);
		}

		internal override PVariable AssignVariable(string name, ILanderoValue value, bool assignPrivate) {
			PVariable variable;
			// Resolution order is this scope's variables, then the outer scope's, then a new
			// dynamic field when assignPrivate is off. With assignPrivate set, an unknown name is
			// reported as a VariableNotDeclare error.
			if(this.TryGetVariable(name, out variable)) {
				this.TrySetVariable(variable, value);
			}
			else if (this.outerScope != null && this.outerScope.TryGetVariable(name, out variable)){
				this.outerScope.SetVariable(variable, value);
			}
			else if (!assignPrivate) {
				variable = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.definition);
				this.localStore.Add(variable, value);
			} else {
				Error(PErrors.VariableNotDeclare, name);
			}
			return variable;
		}
		internal override bool TryGetPropertyValue(IPhrase phrase, out ILanderoValue result) {

			IPPropertyInfo propertyInfo;
			if (this.definition.TryGetPropertyInfo(phrase.Text, out propertyInfo)) {
				try {
					result = this.definition.GetPropertyValue(this.instance, propertyInfo, this);
				}
				catch (LanderoException ex) {
					result = null;
					Error(ex);
					return false;
				}
			} else {
				return base.TryGetPropertyValue(phrase, out result);
			}
			return true;
		}
		public override bool TryGetVariable(PLocalVariable localVariable, out ILanderoValue value) {
			// Local variables are never held here; they are always looked up in the outer scope.
			if(this.outerScope != null) {
				return this.outerScope.TryGetVariable(localVariable, out value);
			}
			value = null;
			return false;
		}
		public override bool TryGetVariable(string name, out PVariable variable) {
			// Lookup order is instance fields, then the dynamic fields in localStore, then static
			// variables.
			if(!this.definition.FieldVariables.TryGetVariable(name, out variable)) {
				if(this.localStore.TryGetVariable(name, out variable)) {
					return true;
				}
				if(!this.definition.StaticVariables.TryGetVariable(name, out variable)) {
					return false;
				}
			}
			return true;
		}

		public override PVariable DeclareField(string name, TypeModel.PType type, bool assignPrivate) {
			// Only localStore is checked, so null means a dynamic field of that name already
			// exists.
			if (this.localStore.IsDeclared(name)) {
				return null;
			}
			var newVariable = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.Definition);
			this.localStore.Add(newVariable, null);
			return newVariable;
		}

		public override bool TryGetProcedure(string name, out Procedure procedure) {
			if(this.definition.Procedures.TryGetProcedure(name, out procedure)) {
				return true;
			}
			if(this.outerScope != null){
				return this.outerScope.TryGetProcedure(name, out procedure);
			}
			procedure = null;
			return false;
		}
		public override MatchState ResolveOverload(IProcedurePrototype prototype, out 手順定義 procedure) {
			// This definition's methods are tried first. Unless that gives a perfect match, the
			// outer scope is asked, and its candidate is added when outerState.Has() is true and
			// the candidate is not already collected. When the own lookup gave exactly one
			// candidate, the first collected item is used even if the outer scope added another;
			// otherwise several candidates mean Mismatch with no procedure.
			OverloadCollection overloads = new OverloadCollection();

			var matchstate = this.Definition.TryGetMethodInfo(prototype, overloads, false);

			bool singleOverload = overloads.Count == 1;

			if (matchstate != MatchState.PerfectMatch) {
				MatchState outerState;
				if(this.outerScope != null){
					outerState = this.outerScope.ResolveOverload(prototype, out procedure);
				} else {
					outerState = MatchState.Mismatch;
					procedure = null;
				}

				if (outerState.Has() && !overloads.Contains(procedure)) {
					overloads.Add(procedure);
				}
				if (outerState.Has()) {
					matchstate = outerState;
				}
			}

			if (overloads.Count == 1 | singleOverload) {
				procedure = overloads.FirstItem;
			} else {
				procedure = null;
				matchstate = MatchState.Mismatch;
			}

			return matchstate;
		}

		/// <summary>
		/// イベントハンドラを登録します。
		/// </summary>
		/// <param name="event">イベント種別</param>
		/// <param name="handler">デリゲート</param>
		internal void AddEventHandler(ConstructEvent @event, Delegate handler) {
			if(this.eventHandlers == null) {
				this.eventHandlers = new Dictionary<ConstructEvent, Delegate>();
			}
			// Dictionary.Add throws on a second handler for the same event, so each event holds at
			// most one handler.
			this.eventHandlers.Add(@event, handler);
		}

		/// <summary>
		/// 登録されたイベントハンドラを呼び出します。
		/// </summary>
		/// <param name="event">イベント種別</param>
		/// <param name="createdSender">作成されたオブジェクト</param>
		internal void RaiseEvent(ConstructEvent @event, PObjectConstruct createdSender) {
			if(this.eventHandlers == null){
				return;
			}
			Delegate target;
			if(this.eventHandlers.TryGetValue(@event, out target)) {
				// The stored delegate is invoked as a ConstructEventHandler, with this scope's
				// instance as the sender.
				var handler = target as ConstructEventHandler;
				handler(this.instance, createdSender);
			}
		}

		/// <summary>
		/// オブジェクトのイベントに手順を結び付けます。
		/// </summary>
		/// <param name="target">イベントを持つオブジェクト</param>
		/// <param name="eventInfo">イベント情報</param>
		/// <param name="procedure">呼び出す手順</param>
		internal bool BindEvent(IPObject target, IPEventInfo eventInfo, Procedure procedure) {
			TypeModel.PType targetType = ((ILanderoValue)target).LanderoType;
			// The procedure is wrapped in a ConstructMethodAdapter bound to this scope, with
			// target as cqj. The delegate from aoe for the event's handler type is then passed to
			// the target's type along with the event info.
			Delegate handler = new ConstructMethodAdapter(this, procedure){ cqj = target }.aoe(eventInfo.EventHandlerType);
			return targetType.__nd4735e3a265e16eee03f5971(target, eventInfo, handler);
		}

		internal override IDeclarationCode DeclaringCode {
			get { return definition; }
		}

		internal override Procedure EntryProcedure {
			get { return definition.EntryCode; }
		}
		
		public override Construct Definition {
			get { return definition; }
		}
		
		internal override PObjectConstruct Instance {
			get { return instance; }
		}

		internal override ILanderoValue PendingValue {
			get { return pendingValue; }
			set { pendingValue = value; }
		}

		internal override void CollectVariables(List<PVariable> dest) {
			// Gathers declared fields, static variables and the cpf.crk entries in that order,
			// then recurses only while the outer scope is another ObjectInstanceScope.
			foreach(PVariable var in this.definition.Fields) {
				dest.Add(var);
			}
			foreach (PVariable var in this.definition.StaticVariables) {
				dest.Add(var);
			}
			foreach (PVariable var in this.cpf.crk) {
				dest.Add(var);
			}
			if (this.outerScope is ObjectInstanceScope) {
				(this.outerScope as ObjectInstanceScope).CollectVariables(dest);
			}
		}
	}
}
