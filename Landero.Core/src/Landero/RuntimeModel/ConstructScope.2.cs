/*
 * Provides the variable and procedure lookup scope for one running construct object. Field values
 * live in a fixed array indexed by each field's position index, while fields created by name at
 * run time go into a separate table. Static fields touched from a non-static object are redirected
 * to a special object. Lookups that miss here pass along _nextProperty, which ResolveParent points
 * at the inherited construct's runtime properties or at the engine's current context. The scope
 * also keeps the construct's event handlers and lists the visible variables for inspection.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel {
    partial class ConstructScope : ScopeBase {

        internal ConstructScope(ScriptEngine engine, PObjectConstruct pObject, bool specialConstruct)
            : base(engine) {
            // The parent is resolved first so that _nextProperty is ready before any lookup.
            ResolveParent(engine, pObject.Inheritance);
            constructObject = pObject;
            constructDef = pObject.LanderoType as Construct;
            _entryLocalVariables = new VariableTable();
            int i = 0;
            // Slots are counted for instance fields plus, only for a special construct, static
            // variables. For example, 3 fields and 2 statics in a special construct give 5 slots,
            // with fields at 0–2 and statics at 3–4. When the count is zero, no array is made and
            // no index is set.
            int t = constructDef.FieldVariables.Count + (specialConstruct ? constructDef.StaticVariables.Count : 0);
            if (t > 0) {
                fieldValues = new ILanderoValue[t];
                foreach (フィールド変数定義 item in constructDef.Fields) {
                    item._位置インデクス = i++;
                }
                if (specialConstruct) {
                    foreach (フィールド変数定義 item in constructDef.StaticVariables) {
                        item._位置インデクス = i++;
                    }
                }
            }
        }

        /// <summary>
        /// A construct parent links to its runtime properties. Any other parent falls back to the
        /// engine's current context, or to nothing when there is none.
        /// </summary>
        internal void ResolveParent(ScriptEngine engine, IPObject parent) {
            if (parent is PObjectConstruct) {
                _nextProperty = (parent as PObjectConstruct).runtimeProperties;
            }
            else {
                _nextProperty = (engine.CurrentContext != null) ? engine.CurrentContext.runtimeProperties : null;
            }
        }

        /// <summary>
        /// Only fields declared by this scope's construct are served here; all others go to the
        /// base implementation.
        /// </summary>
        public override bool GetVariableValue(フィールド変数定義 field, out ILanderoValue value) {
            if (field.DeclaringType == constructDef) {
                // constructDefが同じなら、今回新たに派生した変数オブジェクトである
                // つまりfieldValuesを動かしてOK
                if (field.IsStatic && !constructObject.IsStatic) {
                    // A static field read from a non-static object is fetched from the special
                    // object for this construct. With no special object the read fails. If that
                    // object is this one, the value is read from local storage below.
                    IPObject pObject = GetSpecialObject(constructDef);
                    if (pObject == null) {
                        value = null;
                        return false;
                    }
                    if (pObject != constructObject) {
                        value = pObject.LanderoType.GetFieldValue(pObject, field);
                        return true;
                    }
                }
                if (field._位置インデクス == -1) {	// 下位互換対応
                    value = _entryLocalVariables[field];
                }
                else {
                    // The slot index was assigned in the constructor.
                    value = fieldValues[field._位置インデクス];
                }
                return true;
            }
            return base.GetVariableValue(field, out value);
        }

        /// <summary>
        /// Writes mirror GetVariableValue, except that a static field written from a non-static
        /// object always goes through the special object's type, even when that object is this one.
        /// </summary>
        protected override bool SetVariableValue(PVariable pVariable, ILanderoValue value) {
            if (pVariable.Kind == VariableKind.Field) {
                フィールド変数定義 field = pVariable as フィールド変数定義;
                if (field.DeclaringType == constructDef) {
                    if (field.IsStatic && !constructObject.IsStatic) {
                        IPObject pObject = GetSpecialObject(constructDef);
                        if (pObject != null) {
                            pObject.LanderoType.SetFieldValue(pObject, field, value);
                            return true;
                        }
                        return false;
                    }
                    else {
                        if (field._位置インデクス == -1) {		// 下位互換対応
                            _entryLocalVariables[field] = value;
                        }
                        else {
                            fieldValues[field._位置インデクス] = value;	// 変数の位置インデクスを用いたfieldValues操作
                        }
                        return true;
                    }
                }
            }
            // Non-field variables and fields of other constructs are handed down the chain; with
            // no next scope the write reports false.
            return _nextProperty != null && _nextProperty.SetContextValue(pVariable, value);
        }

        /// <summary>
        /// Assignment looks in this construct first, then in the next scope. Only when both miss
        /// and tryOnly is false does it create a new field in the run-time table; when tryOnly is
        /// true it raises error 122 instead.
        /// </summary>
        internal override PVariable AssignVariable(string token, ILanderoValue value, bool tryOnly) {
            PVariable v;
            if (TryGetVariable(token, out v)) {
                SetVariableValue(v, value);
            }
            else if (_nextProperty != null && _nextProperty.TryGetVariable(token, out v)) {
                _nextProperty.SetContextValue(v, value);
            }
            else if (!tryOnly) {
                // The new field has no declared type and belongs to this construct, so
                // TryGetVariable finds it again through its second lookup.
                v = new フィールド変数定義(token, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, constructDef);
                _entryLocalVariables.Add(v, value);
            }
            else {
                RaiseErrorException(122, token);
            }
            return v;
        }

        /// <summary>
        /// A construct scope holds no local variables, so locals are always read from the next
        /// scope. With no next scope the read fails with a null value.
        /// </summary>
        public override bool GetVariableValue(PLocalVariable local, out ILanderoValue value) {
            if (_nextProperty != null) {
                return _nextProperty.GetContextValue(local, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// The search order is instance fields, then run-time fields, then statics, so an instance
        /// field hides a static of the same name.
        /// </summary>
        public override bool TryGetVariable(string token, out PVariable variable) {
            if (constructDef.FieldVariables.TryGetVariable(token, out variable)) {
                return true;
            }
            if (_entryLocalVariables.TryGetVariable(token, out variable)) {
                return true;
            }
            if (constructDef.StaticVariables.TryGetVariable(token, out variable)) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// tryOnly is ignored here, and only the run-time table is checked. A name already there
        /// yields null; otherwise a field of the given type is added with a null value.
        /// </summary>
        public override PVariable DeclareVariable(string token, PType vType, bool tryOnly) {
            if (_entryLocalVariables.ExistVariableName(token)) {
                return null;
            }
            PVariable v = new フィールド変数定義(token, vType, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, Construct);
            _entryLocalVariables.Add(v, null);
            return v;
        }

        /// <summary>
        /// This construct's procedures take precedence over those reached through the next scope.
        /// </summary>
        public override bool TryGetProcedure(string token, out Procedure procedure) {
            if (constructDef.Procedures.TryGetProcedure(token, out procedure)) {
                return true;
            }
            if (_nextProperty != null) {
                return _nextProperty.TryGetProcedure(token, out procedure);
            }
            procedure = null;
            return false;
        }
        /// <summary>
        /// Candidates from this construct are gathered into working. Unless they are Unsuitable,
        /// the next scope is searched too. A Match or Unsuitable result from the chain replaces the
        /// level and adds that procedure; an Unsuitable one first drops this construct's
        /// candidates.
        /// </summary>
        public override MatchLevel FindProcedure(IProcedurePrototype proto, out 手順定義 proc) {
            OverloadCollection working = new OverloadCollection();
            MatchLevel thisLevel = Construct.TryGetMethodInfo(proto, working, false);
            // Records whether this construct alone produced exactly one candidate, before the
            // chain can add more.
            bool hasThisMethod = working.Count == 1;
            if (thisLevel != MatchLevel.Unsuitable) {
                MatchLevel superLevel;
                if (_nextProperty != null) {
                    superLevel = _nextProperty.FindProcedure(proto, out proc);
                }
                else {
                    superLevel = MatchLevel.Mismatch;
                    proc = null;
                }
                if (superLevel == MatchLevel.Unsuitable || superLevel == MatchLevel.Match) {
                    if (superLevel == MatchLevel.Unsuitable) {
                        // Unsuitableは重大だから以前の記録を破棄してでも記録する
                        working.Clear();
                    }
                    thisLevel = superLevel;
                    if (!working.ContainsProcedure(proc)) {
                        working.Add(proc);
                    }
                }
            }
            // Both sides of the non-short-circuit | are evaluated. For example, if this construct
            // has one match and the parent another, working holds two, but hasThisMethod is true,
            // so the first item (this construct's) is returned. With no own candidate and nothing
            // from the chain, or with several own candidates, proc is null and the level is
            // Mismatch.
            if (working.Count == 1 | hasThisMethod) {
                proc = working.FirstItem;
            }
            else {
                // 継承先にも定義があるのであいまい
                proc = null;
                thisLevel = MatchLevel.Mismatch;
            }
            return thisLevel;
        }

        /// <summary>
        /// The dictionary is created on first use; registering the same event twice throws from
        /// Dictionary.Add.
        /// </summary>
        internal void AddEventHandler(ConstructEvent ev, Delegate call) {
            if (eventHandlers == null) {
                eventHandlers = new Dictionary<ConstructEvent, Delegate>();
            }
            eventHandlers.Add(ev, call);
        }

        /// <summary>
        /// Nothing happens when there are no handlers or none is registered for ev. Otherwise the
        /// stored delegate is invoked as a ConstructEventHandler, with this scope's construct
        /// object first and the given construct second.
        /// </summary>
        internal void RaiseEvent(ConstructEvent ev, PObjectConstruct construct) {
            if (eventHandlers == null) {
                return;
            }
            Delegate handler;
            if (eventHandlers.TryGetValue(ev, out handler)) {
                (handler as ConstructEventHandler).Invoke(constructObject, construct);
            }
        }

        internal override IDeclarationCode Declaration {
            get { return constructDef; }
        }

        /// <summary>
        /// A construct's procedure is its entry code.
        /// </summary>
        internal override Procedure Procedure {
            get { return constructDef.EntryCode; }
        }

        public override Construct Construct {
            get { return constructDef; }
        }

        internal override PObjectConstruct ConstructObject {
            get { return constructObject; }
        }

        /// <summary>
        /// Adds fields, statics and locals, then continues only while the next scope is another
        /// ConstructScope, so the walk stops at the first non-construct context.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable item in constructDef.Fields) {
                list.Add(item);
            }
            foreach (PVariable item in constructDef.StaticVariables) {
                list.Add(item);
            }
            foreach (PVariable item in LocalVariableTable.ValueCollection) {
                list.Add(item);
            }
            if (_nextProperty is ConstructScope) {
                (_nextProperty as ConstructScope).CollectVariables(list);
            }
        }
    }
}
