/*
 * Keeps the variable state of one construct instance and resolves names, fields, properties and
 * procedures against it before handing them to a parent scope. The constructor numbers the fields
 * into slots of two parallel arrays, one for values and one for an assigned flag, and stores each
 * number on the field definition; ReadField and SetVariable then use that number as the index, and
 * names without a slot live in Locals. Static fields touched from a non-static instance are
 * redirected to the construct's singleton object. When there is no parent, globals of another
 * global class are read and written on that class's singleton. Procedure lookup and overload
 * matching try the construct before the parent chain, and per-event handlers are called with this
 * instance as the first argument.
 */
using System.Collections.Generic;
using System;
using Landero;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Model;
using Landero.Model.Phrase;
using App.Delegates;

namespace Converters
{
    /// <summary>
    /// Scope for one construct instance: fields live in a flat slot array indexed by each field's
    /// offset, with names not bound to a slot kept in Locals.
    /// </summary>
    internal class ConstructScope: ScriptScope
    {  
        /// <summary>
        /// The instance's type, taken from instance.LanderoType; comparing a field's DeclaringType
        /// with it decides which fields this scope owns.
        /// </summary>
        private readonly Construct construct;
        private readonly PObjectConstruct objectConstruct;
        /// <summary>
        /// Indexed by each field's offset; fieldAssigned has the same length and tells a slot that
        /// was written, even with null, from one never written.
        /// </summary>
        private readonly ILanderoValue[] fieldValues;
        private readonly bool[] fieldAssigned;
        /// <summary>
        /// Created on the first AddEventHandler; while it is null, RaiseEvent does nothing.
        /// </summary>
        private Dictionary<ConstructEvent, Delegate> eventHandlers = null;
        private ILanderoValue currentValue = null;

        internal ConstructScope(ScriptEngine engine, PObjectConstruct instance, bool includeStatic) : base(engine)
        {
            objectConstruct = instance;
            construct = instance.LanderoType as Construct;
            // objectConstruct must be set before this call, because BindParentScope compares the
            // engine's qt object with it.
            BindParentScope(engine, instance.Inheritance);
            int i = 0; //インデックスカウンタ
            int count = construct.FieldVariables.Count + (includeStatic? construct.StaticVariables.Count : 0);

            // With no fields, neither array is allocated and no offsets are written.
            if (count > 0)
            {
                fieldValues = new ILanderoValue[count];
                fieldAssigned = new bool[count];

                //全フィールドにインデックスを割り当てる
                foreach (フィールド変数定義 fld in construct.Fields)
                {
                    fld.offset = i++;
                }
                // Statics take the slots after the instance fields: with three fields and two
                // statics, the fields get offsets 0 to 2 and the statics get 3 and 4.
                if (includeStatic)
                {
                    foreach (フィールド変数定義 fld in construct.StaticVariables)
                    {
                        fld.offset = i++;
                    }
                }
            }
        }

        internal void BindParentScope(ScriptEngine engine, IPObject inheritance)
        {
            // A construct parent chains to that object's scope; otherwise the engine's qt scope (the
            // main object's) is the parent, and with neither, or for the main object itself, lookups
            // stop here.
            if (inheritance is PObjectConstruct) 
            {
                ParentScope = (inheritance as PObjectConstruct).GetScope();
            } 
            else if (engine.qt != null && engine.qt != objectConstruct)
            {
                ParentScope = engine.qt.GetScope();
            } else
            {
                ParentScope = null;
            }
        }

        /// <summary>
        /// Returns false with a null value for a slotted field that was never written, so callers
        /// can tell an unset field from one that holds null.
        /// </summary>
        public override bool ReadField(フィールド変数定義 field, out ILanderoValue value)
        {
            if (field.DeclaringType == construct)
            {
                //静的フィールドのアクセス.
                //インスタンス状態からのアクセスであればインスタンスを得てアクセス
                if (field.IsStatic && !objectConstruct.IsStatic)
                {
                    // From an instance, a static is read off the construct's singleton; with no
                    // singleton the read fails, and when the singleton is this very object the
                    // read falls through to the local slot below.
                    ILanderoValue theObj;
                    if ((theObj = GetSingletonValue(construct)) == null)
                    {
                        value = null;
                        return false;
                    }
                    if (theObj != objectConstruct)
                    {
                        value = theObj.LanderoType.GetFieldValue(theObj, field);
                        return true;
                    }
                }
                //上記以外
                if (field.offset == -1)
                {
                    return Locals.TryGetValue(field, out value);
                }
                else
                {
                    if (fieldAssigned[field.offset])
                    {
                        value = fieldValues[field.offset];
                        return true;
                    }
                    value = null;
                    return false;
                }
            }
            // A global of a file the main code refers to (a name that file's procedures set) is read from that file's shared object.
            if (ParentScope == null && field.DeclaringType.IsGlobalClass && GetSingletonValue(field.DeclaringType) is PObjectConstruct owner && owner != objectConstruct)
            {
                value = owner.LanderoType.GetFieldValue(owner, field);
                return true;
            }
            // Fields declared by other types, and globals not matched above, are left to the base
            // scope's lookup.
            return base.ReadField(field, out value);
        }

        protected override bool SetVariable(Landero.Model.PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Field)
            {
                var l_fld = (variable as フィールド変数定義);

                if (l_fld.DeclaringType == construct)
                {
                    //静的フィールドの書き込み
                    //インスタンス状態からの書き込みであればインスタンスを得て書き込み
                    if (l_fld.IsStatic && !objectConstruct.IsStatic)
                    {
                        // As with reads, a static written from an instance goes to the singleton;
                        // without one the write fails and nothing is stored locally.
                        ILanderoValue theObj;
                        if ((theObj = GetSingletonValue(construct)) != null)
                        {
                            theObj.LanderoType.SetFieldValue(theObj, l_fld, value);
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        //上記以外
                        if (l_fld.offset == -1)
                        {
                            Locals[l_fld] = value;
                        }
                        else
                        {
                            // The value and the flag are set together, so a later ReadField
                            // reports the slot as set even when the value is null.
                            fieldValues[l_fld.offset] = value;
                            fieldAssigned[l_fld.offset] = true;
                        }
                        return true;
                    }
                }
            }
            
            // Variables not owned by this construct go up the parent chain; with no parent the
            // assignment fails, but for a global of a referred file, which is set on that file's shared object.
            if (ParentScope == null && variable.Kind == VariableKind.Field && ((フィールド変数定義)variable).DeclaringType.IsGlobalClass
                && GetSingletonValue(((フィールド変数定義)variable).DeclaringType) is PObjectConstruct owner && owner != objectConstruct)
            {
                owner.LanderoType.SetFieldValue(owner, (フィールド変数定義)variable, value);
                return true;
            }
            return ParentScope != null && ParentScope.AssignVariable(variable, value);
        }

        /// <summary>
        /// Resolution order: a name this construct already knows (instance field, Locals, static)
        /// is assigned here; otherwise a name the direct parent knows is assigned there; otherwise,
        /// when not strict, a new slotless read-write field owned by this construct is added to
        /// Locals; in strict mode error number 122 is reported with the name.
        /// </summary>
        internal override PVariable DeclareVariable(string name, ILanderoValue value, bool strict)
        {
            PVariable l_var;
            if (TryGetVariable2(name, out l_var))
            {
                SetVariable(l_var, value);
            }
            else if (ParentScope != null && ParentScope.TryGetVariable2(name, out l_var))
            {
                ParentScope.AssignVariable(l_var, value);
            }
            else if (!strict)
            {
                // The new field has a null type; because it sits in Locals, TryGetVariable2 finds
                // it on the next declaration of the same name.
                l_var = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, construct);
                Locals.Add(l_var, value);
            }
            else
            {
                this.ReportErrorNumber(122, new object[] { (object)name });
            }
            return l_var;
        }

        /// <summary>
        /// A phrase whose text names a property of the construct is read as that property of this
        /// instance. A LanderoException from the getter is reported and becomes false with a null
        /// value, while other exceptions propagate.
        /// </summary>
        internal override bool EvaluateAs(IPhrase phrase, out ILanderoValue value)
        {
            IPPropertyInfo l_ppi;
            if (construct.TryGetPropertyInfo(phrase.Text, out l_ppi))
            {
                try
                {
                    value = construct.GetPropertyValue(objectConstruct, l_ppi, this);
                }
                catch (LanderoException pe)
                {
                    value = null;
                    ReportError(pe);
                    return false;
                }
                return true;
            }
            return (base.EvaluateAs(phrase, out value));
        }

        /// <summary>
        /// No locals are kept at construct level, so a local is read through the parent chain, and
        /// the read fails at the top.
        /// </summary>
        public override bool TryGetLocal(PLocalVariable variable, out ILanderoValue value)
        {
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(variable, out value);
            }
            else
            {
                value = null;
                return false;
            }
        }

        /// <summary>
        /// Search order is instance fields, then Locals, then statics, so an instance field hides a
        /// same-named entry in Locals and both hide a static.
        /// </summary>
        public override bool TryGetVariable2(string name, out PVariable variable)
        {
            if ( 
                !construct.FieldVariables.TryGetVariable(name, out variable)
                && !Locals.TryGetVariable(name, out variable) 
                && !construct.StaticVariables.TryGetVariable(name, out variable)
               )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when Locals already has the name; otherwise it adds a field owned by
        /// DefaultConstruct, which is this construct, with a null value.
        /// </summary>
        public override PVariable CreateVariable(string name, global::Landero.TypeModel.PType type, bool local)
        {
            if (Locals.ContainsName(name))
            {
                return null;
            }
            var val = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, DefaultConstruct());
            Locals.Add(val, null);
            return val ;
        }

        /// <summary>
        /// The construct's own procedures win over any procedure of the same name in parent scopes.
        /// </summary>
        public override bool TryGetProcedure(string name, out global::Landero.Model.Procedure procedure)
        {
            if (construct.Procedures.TryGetProcedure(name, out procedure))
            {
                return true;
            }
            else if (ParentScope != null)
            {
                return ParentScope.TryGetProcedure(name, out procedure);
            }
            else
            {
                procedure = null;
            }
            return false;
        }

        /// <summary>
        /// Local overloads are collected first, and only a non-perfect local result asks the
        /// parent. Example: the construct offers one Match candidate and the parent returns a
        /// different Match; overloads then holds two, but single is true, so the local candidate is
        /// returned with the local state. With no local candidate and one from the parent, the
        /// parent's procedure and state are returned.
        /// </summary>
        public override MatchState MatchProcedure(IProcedurePrototype prototype, out global::Landero.TypeModel.手順定義 procedure)
        {
            OverloadCollection overloads = new OverloadCollection();
            MatchState state = this.DefaultConstruct().MatchProcedure(prototype, overloads, false);
            bool single = (overloads.Count == 1);
            MatchState localState = state;

            if (state != MatchState.PerfectMatch)
            {
                if (ParentScope != null)
                {
                    state = ParentScope.MatchProcedure(prototype, out procedure);
                }
                else
                {
                    state = MatchState.Mismatch;
                    procedure = null;
                }
                if (MatchCandidate.IsSuccessful(state) && !overloads.Contains(procedure))
                {
                    overloads.Add(procedure);
                }
            }
            // The call resolves only to a single candidate; a single local candidate wins even after
            // the parent's was added, and keeps its own state. Otherwise several overloads count as
            // a mismatch.
            if (overloads.Count == 1 || single)
            {
                procedure = overloads.FirstItem;
                if (single)
                {
                    state = localState;
                }
            }
            else
            {
                procedure = null;
                state = MatchState.Mismatch;
            }

            return state;
        }

        internal override Landero.Model.IDeclarationCode CurrentDeclaration()
        {
            return construct;
        }

        /// <summary>
        /// Code running directly in the construct reports the construct's entry code as its
        /// procedure; VariableScope reaches this answer through its parents.
        /// </summary>
        internal override Procedure CurrentProcedure()
        {
            return construct.EntryCode;
        }

        public override Construct DefaultConstruct()
        {
            return construct;
        }

        internal override PObjectConstruct CurrentObject()
        {
            return objectConstruct;
        }

        internal override ILanderoValue CurrentValue()
        {
            return currentValue;
        }

        internal override void SetCurrentValue(ILanderoValue value)
        {
            currentValue = value;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the event already has a handler, so each
        /// event holds one handler per scope.
        /// </summary>
        internal void AddEventHandler(ConstructEvent constructEvent, Delegate handler)
        {
            if (eventHandlers == null)
            {
                eventHandlers = new Dictionary<ConstructEvent, Delegate>();
            }
            eventHandlers.Add(constructEvent, handler);
        }

        /// <summary>
        /// Does nothing when the event has no handler; otherwise the stored delegate is called as a
        /// ConstructEventHandler with this scope's instance first and the given sender second.
        /// </summary>
        internal void RaiseEvent(global::Landero.Model.ConstructEvent constructEvent, PObjectConstruct sender)
        {
            if (eventHandlers == null)
            {
                return;
            }
            Delegate del;
            if (eventHandlers.TryGetValue(constructEvent, out del))
            {
                (del as ConstructEventHandler).Invoke(objectConstruct, sender);
            }
        }

        /// <summary>
        /// The procedure is wrapped by a ProcedureEventBinder that runs in this scope with the
        /// target as host. The binder makes a delegate of the event's handler type, the target's
        /// own type attaches it, and that type's BindEvent result is returned.
        /// </summary>
        internal bool BindEvent(IPObject target, IPEvent targetEvent, Procedure procedure)
        {
            PType pt = target.LanderoType;

            Rules.ProcedureEventBinder binder = new Rules.ProcedureEventBinder(this, procedure);
            binder.Host = target;

            Delegate del = binder.GetDelegate(targetEvent.EventHandlerType);

            return pt.BindEvent(target, targetEvent, del);
        }

        /// <summary>
        /// Adds the fields, statics and Locals of this scope, then recurses only while the parent
        /// is another ConstructScope, so a parent of any other scope type is not visited.
        /// </summary>
        internal override void CollectCallees(List<PVariable> list)
        {
            foreach (PVariable i in construct.Fields )
            {
                list.Add(i);
            }

            foreach (PVariable i in construct.StaticVariables)
            {
                list.Add(i);
            }

            foreach (PVariable i in LocalStorage().Variables())
            {
                list.Add(i);
            }
            if (ParentScope is ConstructScope)
            {
                (ParentScope as ConstructScope).CollectCallees(list);
            }

        }
    }
}
