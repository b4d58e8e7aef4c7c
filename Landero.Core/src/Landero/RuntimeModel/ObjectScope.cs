/*
 * Holds the variables of one script object. Declared fields live in a fixed array indexed by
 * FieldIndex, while names created at run time live in a VariableStore. Static fields read or
 * written through an instance are redirected to the type's static instance. Names, procedures and
 * overloads not found here are looked up in the parent scope, which is the enclosing object's
 * scope or the global object's. The scope also builds delegates for script procedures and keeps
 * the handlers for construct events.
 */
namespace Landero.RuntimeModel
{
	using System;
	using System.Collections.Generic;
	using Landero.Debugger;
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.TypeModel;

	/// <summary>
	/// オブジェクトのスコープを表します。
	/// </summary>
	internal partial class ObjectScope : ScopeBase
    {
        #region 定数・静的メンバ
        /// <summary>
        /// Caches the two delegate types that CreateDelegate compares against.
        /// </summary>
        static ObjectScope()
        {
            landeroEventHandlerType = typeof(LanderoEventHandler);
            constructEventHandlerType = typeof(LanderoConstructEventHandler);
        }
        #endregion 定数・静的メンバ

        #region コンストラクタ
        internal ObjectScope(ScriptEngine engine, PObjectConstruct construct, bool isStatic) : base(engine)
        {
			SetParentScope(engine, construct.ParentObject);

			constructObject = construct;
            constructType = construct.LanderoType as Construct;
            variableStore = new VariableStore();

            // Indices are handed out in order. In a static scope with 2 fields and 3 static
            // variables, the array has 5 slots: fields get 0 and 1, statics get 2 to 4. An
            // instance scope of the same type gets only 2 slots and leaves the static indices as
            // they are.
            int count = 0;
            int variablesTotal = constructType.Fields.Count + (isStatic ? constructType.StaticVariables.Count : 0);
            if (variablesTotal > 0)
            {
                fieldValues = new ILanderoValue[variablesTotal];
                foreach (var field in constructType.Fields)
                {
                    field.FieldIndex = count++;
                }
                if (isStatic)
                {
                    foreach (var field in constructType.StaticVariables)
                    {
                        field.FieldIndex = count++;
                    }
                }
            }
        }

		internal void SetParentScope(ScriptEngine engine, IPObject parent)
		{
			// The parent is the enclosing object's scope, otherwise the global object's scope, and
			// null when the engine has no global object.
			if (parent is PObjectConstruct)
			{
				parentScope = (parent as PObjectConstruct).Scope;
			}
			else if (engine.GlobalObject != null)
			{
				parentScope = engine.GlobalObject.Scope;
			}
			else
			{
				parentScope = null;
			}
		}
        #endregion コンストラクタ

        #region メソッド

        #region 変数操作

        public override bool TryGetFieldValue( PFieldVariable variable, out ILanderoValue value )
        {
            // Only fields declared by this scope's own type are served here. Fields of other types
            // go to the base lookup.
            if (variable.DeclaringType == this.constructType )
			{
				// A static field read through an instance is taken from the type's static
				// instance. If no static instance exists, the read fails with a null value.
				if (variable.IsStatic && !constructObject.IsStatic )
				{
					var parent = GetStaticInstance(constructType);
					if (parent == null)
					{
						value = null;
						return false;
					}
					if (parent != constructObject)
					{
						value = parent.LanderoType.GetFieldValue(parent, variable);
						return true;
					}
				}
				if (variable.FieldIndex == -1)
				{
					value = variableStore[variable];
				}
				else
				{
					value = fieldValues[variable.FieldIndex];
				}
                return true;
			}
			return base.TryGetFieldValue(variable, out value);
		}

		protected override bool TrySetVariableValue( PVariable variable, ILanderoValue value )
		{
            if (variable.Kind == VariableKind.Field)
			{
                var fieldVariable = variable as PFieldVariable;
                if (fieldVariable.DeclaringType == this.constructType )
				{
					if (fieldVariable.IsStatic && !constructObject.IsStatic )
					{
						var parent = GetStaticInstance(constructType);
						if (parent != null)
						{
							parent.LanderoType.SetFieldValue(parent, fieldVariable, value);
							return true;
						}
						else
						{
							return false;
						}
					}
					if (fieldVariable.FieldIndex == -1)
					{
						variableStore[fieldVariable] = value;
					}
					else
					{
						// A deferred value is first resolved against the current slot value. When
						// that resolution reports it is done, the slot is left unchanged.
						if (value is DeferredValue &&
                            VariableStore.ResolveDeferred( ref value, fieldValues[fieldVariable.FieldIndex], variable.ValueType ) )
						{
							return true;
						}
                        fieldValues[fieldVariable.FieldIndex] = value;
					}
					return true;
				}
			}
			// Variables that are not this type's fields are passed to the parent. With no parent,
			// the assignment fails.
			return parentScope != null && parentScope.Assign( variable, value );
		}

		/// <summary>
		/// Lookup order is this object's names, then the parent's. After that, outside a declaring
		/// area, a new untyped field holding value is created in variableStore; inside a declaring
		/// area an unknown name raises error 122.
		/// </summary>
		internal override PVariable SetVariable(string name, ILanderoValue value, bool isDeclaringArea)
        {
            PVariable variable;
            if (TryGetVariable( name, out variable ) )
            {
				TrySetVariableValue(variable, value);
			}
			else if (parentScope != null && parentScope.TryGetVariable( name, out variable ) )
			{
				parentScope.Assign( variable, value);
			}
			else if (!isDeclaringArea)
			{
				variable = new PFieldVariable(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, constructType);
                variableStore.Add( variable, value );
			}
            else
            {
                this.RaiseError(122, name );
            }
            return variable;
		}


		public override bool TryGetVariable(string name, out PVariable retVar)
		{
            // Declared fields are searched before run-time names and static variables, so a field
            // shadows either of them when the names are equal.
            if (constructType.Fields.TryGetVariable( name, out retVar ) ||
                variableStore.TryGetVariable( name, out retVar ) ||
                constructType.StaticVariables.TryGetVariable( name, out retVar ) )
            {
                return true;
            }
            return false;
        }

        public override PVariable DeclareVariable( string name, PType type, bool isDeclaringArea )
        {
            // Returns null for a name already created at run time. Otherwise the new field starts
            // with a null value.
            if (variableStore.Contains( name ) )
            {
                return null;
            }
            var variable = new PFieldVariable( name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.OwnerConstruct );
            variableStore.Add( variable, null );
            return variable;
		}
		#endregion 変数操作

		#region デリゲート
		//--------------------------------------------------
		public Delegate CreateDelegate(Procedure parent, Type delegateType)
		{
			// Picks a builder method by delegate type. Any type other than the three known ones
			// goes to the general CreateEventHandler overload.
			if (delegateType == landeroEventHandlerType)
			{
				return new DelegateBuilder(this, parent).CreateLanderoEventHandler();
			}
			else if (delegateType == constructEventHandlerType)
			{
                return new DelegateBuilder(this, parent).CreateConstructEventHandler();
			}
			else if (delegateType == WKTypes.EventHandler)
			{
                return new DelegateBuilder(this, parent).CreateEventHandler();
			}
			else
			{
                return new DelegateBuilder(this, parent).CreateEventHandler(delegateType);
			}
		}
		#endregion デリゲート

		#region 手順呼び出し

		public override bool TryGetProcedure(string name, out Procedure declaration)
        {
            if (constructType.Procedures.TryFind( name, out declaration ) )
            {
                return true;
            }
            if (parentScope != null)
            {
                return parentScope.TryGetProcedure( name, out declaration );
            }
            declaration = null;
            return false;
        }

		/// <summary>
		/// If this type's overloads do not match perfectly, the parent's best match is merged in: a
		/// perfect parent match replaces the local set, and any other non-mismatch is added.
		/// Example: one local partial match plus a perfect parent match leaves a set of one, the
		/// parent's overload, at PerfectMatch. Two local candidates with a parent mismatch give
		/// null and Mismatch.
		/// </summary>
		public override MatchLevel MatchProcedure(IProcedurePrototype prototype, out PMethodInfo ovl, PType receiverType)
        {
            // オーバーロードの収集・対象とする主語による選択
            var overloads = new OverloadCollection();
            var res = OwnerConstruct.CollectOverloads(prototype, overloads, matchOnlyArgument: false);
            bool match1 = (overloads.Count == 1);
            if (res != MatchLevel.PerfectMatch)
            {
                MatchLevel res2;
                if (parentScope != null)
                {
                    res2 = parentScope.MatchProcedure(prototype, out ovl, receiverType);
                }
                else
                {
                    res2 = MatchLevel.Mismatch;
                    ovl = null;
                }
                if (res2 != MatchLevel.Mismatch)
                {
                    if (res2 == MatchLevel.PerfectMatch)
                    {
                        overloads.Clear();
                    }
                    res = res2;
                    if (!overloads.ContainsOverload( ovl ) )
                        overloads.Add( ovl );
                }
            }
            // The result is kept only if one overload remains or exactly one was collected
            // locally. With one local candidate and a non-perfect parent match added, FirstItem is
            // the local overload while res carries the parent's level.
            if (overloads.Count == 1 || match1)
            {
                ovl = overloads.FirstItem;
            }
            else
            {
                ovl = null;
                res = MatchLevel.Mismatch;
            }

            return res;
        }
		#endregion


		#region 入れ子コンストラクタ
		internal void AddEventHandler(ConstructEvent kind, Delegate value)
        {
            if (eventHandlers == null)
                eventHandlers = new Dictionary<ConstructEvent, Delegate>();
            // The handler table is created on first use. Dictionary.Add throws if a handler for
            // the same kind is already registered.
            eventHandlers.Add(kind, value);
        }

        internal void RaiseEvent(ConstructEvent kind, PObjectConstruct argument)
        {
            if (eventHandlers == null) return;

            Delegate value;
            if (eventHandlers.TryGetValue(kind, out value))
            {
                // Handlers stored here are expected to be LanderoConstructEventHandler; any other
                // delegate type makes del null.
                var del = value as LanderoConstructEventHandler;
                del(constructObject, argument);
            }
        }
        #endregion 入れ子コンストラクタ

        #endregion メンバ

        #region プロパティ
		internal override IDeclarationCode DeclarationCode => this.constructType;

		internal override Procedure EntryProcedure => this.constructType.EntryCode;

		public override Construct OwnerConstruct => this.constructType;

		internal override PObjectConstruct OwnerObject => this.constructObject;
		#endregion プロパティ


		/// <summary>
		/// Collects fields, static variables and local store variables, then recurses only into a
		/// parent that is itself an ObjectScope.
		/// </summary>
		internal override void CollectVariables( List<PVariable> list )
		{
			foreach (var field in this.constructType.Fields)
			{
				list.Add( field );
			}
			foreach (var field in this.constructType.StaticVariables)
			{
				list.Add( field );
			}
			foreach (var variable in LocalStore.Variables)
			{
				list.Add( variable );
			}
			if (parentScope is ObjectScope)
			{
				var scope = parentScope as ObjectScope;
				scope.CollectVariables(list);
			}
		}
	}
}
