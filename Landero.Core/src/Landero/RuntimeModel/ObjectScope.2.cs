/*
 * Holds the variables of one constructed object and links it to the scope of its outer object, or
 * to the main object's scope when there is no outer object. Declared fields, plus static variables
 * when requested, live in a slot array indexed by FieldIndex, while variables created at run time
 * go into a separate store. Reads and writes of this construct's own fields are served here,
 * static fields reached through a non-static instance are redirected to the static instance, and
 * everything else goes to the parent scope. Overload resolution prefers this construct's methods
 * and asks parent scopes only when the match is not perfect.
 */
using System;
using Landero.Parser;
using Landero.Model;
using Landero.TypeModel;
using System.Collections.Generic;
using Landero.Model.Phrase;
using Landero.Debugger;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// オブジェクトの構築に付随するスレッド操作
    /// </summary>
    internal class ObjectScope : ScopeBase
    {
        PObjectConstruct instance;
        internal ObjectScope(ScriptEngine a, PObjectConstruct b, bool e)
            : base(a)
        {
            ResolveParentScope(a, b.OuterObject);
            instance = b;
            definition = b.LanderoType as Landero.Model.Construct;
            variables = new VariableStore();
            int f = 0;
            // Static variables take the first slots and instance fields follow them. With 2
            // statics, 3 fields and e true, the array has 5 slots: statics 0-1 and fields 2-4.
            // With e false it has 3 slots, fields 0-2. FieldIndex is written onto the definition's
            // own variable objects, so it is shared by every scope built from the same Construct.
            int i = definition.Fields.Count + (e ? definition.StaticVariables.Count : 0);
            if (i > 0)
            {
                fieldValues = new ILanderoValue[i];
                if (e)
                {
                    foreach (Landero.Model.PFieldVariable h in definition.StaticVariables)
                    {
                        h.FieldIndex = f++;
                    }
                }
                foreach (Landero.Model.PFieldVariable c in definition.Fields)
                {
                    c.FieldIndex = f++;
                }
            }
        }

        /// <summary>
        /// The parent is the outer object's scope when the outer object is a PObjectConstruct,
        /// otherwise the main object's scope, otherwise null.
        /// </summary>
        internal void ResolveParentScope(ScriptEngine a, PObject b)
        {
            if (b is PObjectConstruct)
            {
                parentScope = (b as PObjectConstruct).Scope;
            }
            else if (a.MainObject != null)
            {
                parentScope = a.MainObject.Scope;
            }
            else
            {
                parentScope = null;
            }
        }

        public override bool TryGetVariable(PVariable a, out ILanderoValue b)
        {
            if (a is Landero.Model.PFieldVariable)
            {
                Landero.Model.PFieldVariable gw = a as Landero.Model.PFieldVariable;
                if (gw.DeclaringType == definition)
                {
                    // A static field read through a non-static instance comes from the static
                    // instance. If no static instance exists the read fails, and if the static
                    // instance is this object itself, the local slot is used below.
                    if (gw.IsStatic && !instance.IsStatic)
                    {
                        PObject c = GetStaticInstance(definition);
                        if (c == null)
                        {
                            b = null;
                            return false;
                        }
                        if (c != instance)
                        {
                            b = c.GetFieldValue(gw);
                            return true;
                        }
                    }
                    // FieldIndex -1 marks a variable without a slot, which is kept in the run-time
                    // store.
                    if (gw.FieldIndex == -1)
                    {
                        b = variables[gw];
                    }
                    else
                    {
                        b = fieldValues[gw.FieldIndex];
                    }
                    return true;
                }
            }
            return base.TryGetVariable(a, out b);
        }
        protected override bool TrySetVariableValue(PVariable a, object b)
        {
            if (a is Landero.Model.PFieldVariable)
            {
                Landero.Model.PFieldVariable gw = a as Landero.Model.PFieldVariable;
                if (gw.DeclaringType == definition)
                {
                    // A static field written through a non-static instance goes to the static
                    // instance through SetFieldValue, and the write fails when there is no static
                    // instance.
                    if (gw.IsStatic && !instance.IsStatic)
                    {
                        PObject c = GetStaticInstance(definition);
                        if (c != null)
                        {
                            c.SetFieldValue(gw, b);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    if (gw.FieldIndex == -1)
                    {
                        variables[gw] = PConverter.ToLanderoValue(b);
                    }
                    else
                    {
                        // A slot holding a ReferenceCell is passed by reference to
                        // VariableStore.AssignValue, together with the variable's type, instead of
                        // being overwritten directly.
                        if (fieldValues[gw.FieldIndex] is ReferenceCell)
                        {
                            VariableStore.AssignValue(b, ref fieldValues[gw.FieldIndex], a.ValueType);
                        }
                        else
                        {
                            fieldValues[gw.FieldIndex] = PConverter.ToLanderoValue(b);
                        }
                    }
                    return true;
                }
            }
            // Variables this construct does not own are written through the parent, and the write
            // fails when there is no parent.
            return parentScope != null && parentScope.SetVariable(a, b);
        }

        internal override PVariable DeclareVariable(string a, object b, bool e)
        {
            PVariable c;
            // A name found here is reassigned, and a name found in the parent is set there even
            // when e is true. An unknown name with e false becomes an untyped field variable in
            // the run-time store; an unknown name with e true reports error 122.
            if (TryGetVariable(a, out c))
            {
                TrySetVariableValue(c, b);
            }
            else if (parentScope != null && parentScope.TryGetVariable(a, out c))
            {
                parentScope.SetVariable(c, b);
            }
            else if (!e)
            {
                c = new Landero.Model.PFieldVariable(a, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, definition);
                variables.SetValue(c, b);
            }
            else
            {
                ReportError(122, new object[] { a });
            }
            return c;
        }

        /// <summary>
        /// 名称から変数を探します。
        /// </summary>
        /// <param name="a">名称</param>
        public override bool TryGetVariable(string a, out PVariable b)
        {
            // Declared fields are searched first, then run-time variables, then static variables,
            // so when names repeat the first match in that order wins.
            if (!definition.Fields.TryGetVariable(a, out b) && !variables.TryGetVariable(a, out b) && !definition.StaticVariables.TryGetVariable(a, out b))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// 型と名称を指定して変数を宣言します。
        /// </summary>
        public override PVariable CreateVariable(string a, PType b, bool e)
        {
            // Only the run-time store is checked for the name, a duplicate there yields null, and
            // e plays no part.
            if (!variables.Contains(a))
            {
                PFieldVariable f = new PFieldVariable(a, b, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, OwningConstruct);
                variables.Add(f, null);
                return f;
            }
            return null;
        }

        internal EventHandler CreateSystemEventHandler(Procedure a)
        {
            return new EventHandlerFactory(this, a).CreateEventHandler();
        }
        internal LanderoEventHandler CreateLanderoEventHandler(Procedure a)
        {
            return new EventHandlerFactory(this, a).CreateLanderoEventHandler();
        }
        public override bool TryGetProcedure(string a, out Procedure b)
        {
            if (definition.Procedures.TryGetProcedure(a, out b))
            {
                return true;
            }
            if (parentScope != null)
            {
                return parentScope.TryGetProcedure(a, out b);
            }
            b = null;
            return false;
        }
        public override MatchLevel ResolveOverload(IProcedurePrototype a, out PMethodInfo b)
        {
            OverloadCollection d = new OverloadCollection();
            MatchLevel m = OwningConstruct.TryGetMethodFromOverloads(a, d, false);
            // e records whether this construct alone produced exactly one candidate; that keeps
            // the result from being treated as ambiguous when a non-perfect parent match is
            // appended after it.
            bool e = d.Count == 1;
            if (m != MatchLevel.Perfect)
            {
                MatchLevel s;
                if (parentScope != null)
                {
                    s = parentScope.ResolveOverload(a, out b);
                }
                else
                {
                    s = MatchLevel.Mismatch;
                    b = null;
                }
                if (s != MatchLevel.Mismatch)
                {
                    // A perfect parent match replaces all local candidates. A partial one is
                    // appended if it is not already present, and the parent's level becomes the
                    // result level.
                    if (s == MatchLevel.Perfect)
                    {
                        d.Clear();
                    }
                    m = s;
                    if (!d.ContainsMethod(b))
                    {
                        d.Add(b);
                    }
                }
            }
            // Example: two local partial candidates and a mismatching parent leave two candidates
            // with e false, so the result is Mismatch with b null. A single perfect local
            // candidate is returned without asking the parent.
            if (d.Count == 1 || e)
            {
                b = d[0];
            }
            else
            {
                b = null;
                m = MatchLevel.Mismatch;
            }
            return m;
        }

        internal override IDeclarationCode DeclarationCode
        {
            get { return definition; }
        }
        internal override Procedure EntryProcedure
        {
            get { return definition.EntryCode; }
        }
        public override Construct OwningConstruct
        {
            get { return definition; }
        }
        internal override PObjectConstruct ConstructInstance
        {
            get { return instance; }
        }

        internal override void CollectVariables(List<PVariable> a)
        {
            foreach (PVariable b in definition.Fields)
            {
                a.Add(b);
            }
            foreach (PVariable b in definition.StaticVariables)
            {
                a.Add(b);
            }
            foreach (PVariable b in LocalStore.Variables)
            {
                a.Add(b);
            }
            {
                ObjectScope c;
                // Parents are followed only while they are ObjectScope instances.
                if (parentScope is ObjectScope)
                {
                    c = parentScope as ObjectScope;
                    c.CollectVariables(a);
                }
            }
        }
    }
}
