/*
 * Runtime scope for one construct object, the outermost scope that statements of a construct type
 * run in. Field storage has two parts: a fixed array indexed by each declared field's
 * VariableIndex, and a VariableSet for fields created at run time by assignment. Static fields
 * read or written from an instance are redirected to the type's static object. Lookups that miss,
 * whether for variables, procedures or method overloads, go to `superScope`. That is the inherited
 * object's scope, or else the engine container's scope.
 */
using System;
using System.Collections.Generic;
using Landero.TypeModel;
using Landero.Model;
using Landero.Parser;

namespace Landero.RuntimeModel
{
	#region ConstructScope
	partial class ConstructScope : IScopeImpl
	{
		/// <summary>
		/// Slots are numbered with declared fields first and statics after. With 3 fields, 2
		/// statics and `staticVar` true, the array has 5 entries: fields use 0–2 and statics 3–4.
		/// The numbers are written onto the field definitions of `cspTypeDef` itself. When the
		/// count is 0, no array is made and no index is assigned.
		/// </summary>
		internal ConstructScope(ScriptEngine runtime, PObjectConstruct baseObject, bool staticVar)
			: base(runtime)
		{
			this.SetInheritance(runtime, baseObject.Inheritance);
			this.instance = baseObject;
			this.cspTypeDef = baseObject.LanderoType as Landero.Model.Construct;
			this.variables = new VariableSet();
			int i = 0;
			int c = this.cspTypeDef.FieldVariables.Count + (staticVar ? this.cspTypeDef.StaticVariables.Count : 0);
			if (c > 0) {
				this.fieldValues = new ILanderoValue[c];
				foreach (var item in this.cspTypeDef.Fields) {
					item.VariableIndex = i++;
				}
				if (staticVar) {
					foreach (var item in this.cspTypeDef.StaticVariables) {
						item.VariableIndex = i++;
					}
				}
			}
		}

		/// <summary>
		/// Picks the scope that misses fall through to. A PObjectConstruct parent wins; otherwise
		/// the engine's container scope is used, if there is one; otherwise the chain ends here.
		/// </summary>
		internal void SetInheritance(ScriptEngine runtime, IPObject inheritance)
		{
			if (inheritance is PObjectConstruct) {
				this.superScope = (inheritance as PObjectConstruct).ScopeImplement;
				return;
			}
			if (runtime.Container != null) {
				this.superScope = runtime.Container.ScopeImplement;
				return;
			}
			this.superScope = null;
		}


		/// <summary>
		/// Only fields declared by this exact construct type are answered here. A static field read
		/// from an instance comes from the static object: if none exists the read fails, and if the
		/// static object is this instance, the normal slot read below applies. An index of -1 means
		/// a field kept in `variables` instead of the array.
		/// </summary>
		public override bool TryGet(Landero.Model.PFieldVariable key, out ILanderoValue outobj)
		{
			if (key.DeclaringType == this.cspTypeDef) {
				//満たされた要件
				//(1)変数のDeclaringType==現在のDeclaringType

				if (key.IsStatic && !this.instance.IsStatic) {
					//(2)静的変数である
					//(3)インスタンスでソースコードを実行している

					var o = this.GetStaticObject(this.cspTypeDef);
					if (o == null) {
						outobj = null;
						return false;
					}
					if (o != this.instance) { //ほぼ仕様なのでエラーにする前に回避しちゃう
						outobj = o.LanderoType.GetFieldValue(o, key);
						return true;
					}
				}

				if (key.VariableIndex == -1) {
					outobj = this.variables[key];
				} else {
					outobj = this.fieldValues[key.VariableIndex];
				}
				return true;
			}
			return base.TryGet(key, out outobj);
		}

		/// <summary>
		/// Mirrors the field read: static fields set from an instance go to the static object, and
		/// the write fails if there is none. Any key this construct does not declare goes up the
		/// chain, and false is returned at the top.
		/// </summary>
		protected override bool TrySetVariable(PVariable key, ILanderoValue value)
		{
			//ローカルかつデフォルトを操作する場合はスコープをさかのぼらずにすぐ戻る
			if (key.Kind == VariableKinds.Field) {
				var pf = key as Landero.Model.PFieldVariable;
				if (pf.DeclaringType == this.cspTypeDef) {
					if (pf.IsStatic && !this.instance.IsStatic) {
						var o = this.GetStaticObject(this.cspTypeDef);
						if (o != null) {
							o.LanderoType.SetFieldValue(o, pf, value);
							return true;
						} else {
							return false; //インスタンス化できない時の対応
						}
					}

					if (pf.VariableIndex == -1) {
						this.variables[pf] = value;
					} else {
						// When a ValueDictionary is assigned, DoAssignCollection may take it into
						// the field's current collection. When it reports true, the slot is left
						// as it is.
						if (value is ValueDictionary && VariableSet.DoAssignCollection(ref value, this.fieldValues[pf.VariableIndex], key.ValueType)) {
							return true;
						}
						this.fieldValues[pf.VariableIndex] = value;
					}
					return true;
				}
			}
			if (this.superScope != null) {
				return this.superScope.SetVariable(key, value);
			}
			return false;
		}

		/// <summary>
		/// Lookup order is this scope, then `superScope`. An unknown name assigned non-locally
		/// becomes a new untyped read-write field of this construct, held in `variables`. An
		/// unknown local name aborts with error 122.
		/// </summary>
		internal override PVariable TrySetVariable(string name, ILanderoValue value, bool local)
		{
			PVariable v;
			if (this.TryGetVariable(name, out v)) {
				this.TrySetVariable(v, value);
			} else if (this.superScope != null && this.superScope.TryGetVariable(name, out v)) {
				this.superScope.SetVariable(v, value);
			} else if (local == false) {
				v = new PFieldVariable(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.cspTypeDef);
				this.variables.Add(v, value);
			} else {
				this.Abort(122, name);
			}
			return v;
		}


		/// <summary>
		/// A construct scope keeps no locals of its own, so it always forwards, and the read fails
		/// at the top of the chain.
		/// </summary>
		public override bool TryGet(Landero.Model.PLocalVariable key, out ILanderoValue result)
		{
			if (this.superScope != null) {
				return this.superScope.TryGetValue(key, out result);
			}
			result = null;
			return false;
		}


		/// <summary>
		/// Declared instance fields are searched first, then run-time fields, then statics; the
		/// first match wins.
		/// </summary>
		public override bool TryGetVariable(string key, out PVariable variable)
		{
			if (this.cspTypeDef.FieldVariables.TryGetVariable(key, out variable) ||
				this.variables.TryGetVariable(key, out variable) ||
				this.cspTypeDef.StaticVariables.TryGetVariable(key, out variable)) {
				return true;
			}
			return false;

		}

		/// <summary>
		/// At construct level a declared local becomes a run-time field. `setUpping` is ignored,
		/// and a name already in `variables` yields null.
		/// </summary>
		public override PVariable DeclareLocalVariable(string name, PType type, bool setUpping)
		{
			if (this.variables.Contains(name)) {
				return null;
			}
			var pv = new Landero.Model.PFieldVariable(name, type, AccessModifiers.None,
													FieldAccessTypes.ReadAndWrite,
													Construct);
			this.variables.Add(pv, null);
			return pv;
		}


		public override bool TryGetProcedure(string key, out Procedure procedure)
		{
			if (this.cspTypeDef.Procedures.TryGetProcedure(key, out procedure)) {
				return true;
			} else if (this.superScope != null) {
				return this.superScope.TryGetProcedure(key, out procedure);
			} else {
				procedure = null;
				return false;
			}
		}

		/// <summary>
		/// Gathers overload candidates from this construct. Only when they are not a Full match is
		/// `superScope` asked; a Full result from above discards the local candidates, and any
		/// other non-mismatch result is added beside them. The result is chosen only if one
		/// candidate remains, or if this construct alone produced exactly one. Example: two local
		/// Full candidates give Mismatch and null. Two partial local candidates plus a Full match
		/// above give that one method at Full.
		/// </summary>
		public override Landero.TypeModel.MatchLevel GetPMethodInfo(Landero.TypeModel.IProcedurePrototype callInfo, out Landero.TypeModel.PMethodInfo methodInfo)
		{
			var cr = new OverloadCollection();
			Landero.TypeModel.MatchLevel ml = this.Construct.TryGetMethodInfo(callInfo, cr, false);
			bool mcr = cr.Count == 1;
			if (ml != MatchLevel.Full) {
				Landero.TypeModel.MatchLevel mlp;
				if (this.superScope != null) {
					mlp = superScope.GetPMethodInfo(callInfo, out methodInfo);
				} else {
					mlp = Landero.TypeModel.MatchLevel.Mismatch;
					methodInfo = null;
				}

				if (mlp != Landero.TypeModel.MatchLevel.Mismatch) {
					if (mlp == MatchLevel.Full) {
						cr.Clear();
					}
					ml = mlp;
					if (!cr.IsInclude(methodInfo)) {
						cr.Add(methodInfo);
					}
				}
			}
			if (cr.Count == 1 || mcr) {
				methodInfo = cr.FirstItem;
			} else {
				methodInfo = null;
				ml = Landero.TypeModel.MatchLevel.Mismatch;
			}

			return ml;
		}

		/// <summary>
		/// Handlers are stored lazily. A second registration for the same event key throws, as
		/// Dictionary.Add does on duplicate keys.
		/// </summary>
		internal void AddConstructEvent(Landero.Model.ConstructEvent key, Delegate eventHandler)
		{
			if (this.constructEvents == null) {
				this.constructEvents = new Dictionary<Landero.Model.ConstructEvent, Delegate>();
			}
			this.constructEvents.Add(key, eventHandler);
		}

		/// <summary>
		/// Does nothing when no handler is registered. The stored delegate is called as a
		/// ConstructEventHandler with this scope's instance as the sender.
		/// </summary>
		internal void InvokeConstructEvent(Landero.Model.ConstructEvent key, PObjectConstruct parameters)
		{
			if (this.constructEvents == null) return;
			Delegate t;
			if (this.constructEvents.TryGetValue(key, out t)) {
				ConstructEventHandler mi = t as ConstructEventHandler;
				mi(this.instance, parameters);
			}
		}


		internal override IDeclarationCode SrcCode
		{
			get { return this.cspTypeDef; }
		}

		internal override Procedure Procedure
		{
			// Code run at construct level belongs to the type's entry procedure, and block scopes
			// inside it forward to this value.
			get { return this.cspTypeDef.EntryCode; }
		}

		public override Construct Construct
		{
			get { return this.cspTypeDef; }
		}

		internal override PObjectConstruct Container
		{
			get
			{
				return this.instance;
			}
		}

		/// <summary>
		/// Collects declared fields, statics and run-time fields, then recurses only while the
		/// parent is another ConstructScope. Any other kind of scope ends the listing.
		/// </summary>
		internal override void __Rec(List<PVariable> variableSet)
		{
			foreach (var item in this.cspTypeDef.Fields) {
				variableSet.Add(item);
			}
			foreach (var item in this.cspTypeDef.StaticVariables) {
				variableSet.Add(item);
			}
			foreach (var item in this.Variables.Items) {
				variableSet.Add(item);
			}
			if (this.superScope is ConstructScope) {
				var obj = this.superScope as ConstructScope;
				obj.__Rec(variableSet);
			}
		}
	}
	#endregion
}
