/*
 * Holds the scope's store of local variables and the lookups built on it. Members are checked for
 * access against the running object's type. The shared objects of static and global types are
 * created once and stored by type on the engine's root scope. Phrase evaluation unwraps wrapper
 * phrases and ordinal receivers, and EvaluateAll evaluates a list of phrases in order for indexers
 * and calls.
 */
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    internal abstract partial class ScriptScope
    {
        /// <summary>
        /// Values of this scope's own variables, keyed by PVariable. SetVariable writes here only
        /// for variables the store already holds; StoreVariable adds locals.
        /// </summary>
        protected readonly VariableStore Locals = new VariableStore();

        internal abstract PVariable DeclareVariable(string name, ILanderoValue value, bool flag);

        public abstract bool TryGetLocal(PLocalVariable variable, out ILanderoValue value);

        public abstract bool TryGetVariable2(string name, out PVariable variable);
        internal VariableStore LocalStorage()
        {
            return Locals;
        }

        /// <summary>
        /// A private member is reachable only when the running object's type is exactly the
        /// declaring type, a protected one when that type inherits from it, and any other modifier
        /// passes. A refusal is reported as error 112 and gives false.
        /// </summary>
        internal bool CheckAccess(IPMemberInfo member)
        {
            bool allowed = true;
            switch (member.Modifier)
            {
                case AccessModifiers.Private:
                    // The cast to object makes this a reference comparison, not a call of any ==
                    // operator PType may define.
                    if ((object)CurrentObject().LanderoType != member.DeclaringType)
                    {
                        ReportErrorNumber(112, member.Name);
                        allowed = false;
                    }
                    break;
                case AccessModifiers.Protected:
                    if (!CurrentObject().LanderoType.IsInherit(member.DeclaringType))
                    {
                        ReportErrorNumber(112, member.Name);
                        allowed = false;
                    }
                    break;
            }
            return allowed;
        }

        internal ILanderoValue GetReferenceValue(string name)
        {
            PType type = CurrentFile().References.GetLanderoType(name);
            return type == null ? null : GetSingletonValue(type);
        }

        internal ILanderoValue GetSingletonValue(PType type)
        {
            // A type already stored, or any static type, gets a live instance: a missing or
            // removed one is created and stored, so later reads share it. A non-static type that
            // was never stored gives null.
            if (Engine.RootScope.a.TryGetValue(type, out ILanderoValue value) || type.IsStatic)
            {
                IPObject instance = value as IPObject;
                if (instance == null || instance.IsRemoved)
                {
                    // A fixed procedure of a class that is not global, asking for its own type's
                    // shared object, is refused with error 113 instead of creating one.
                    if (CurrentProcedure() is FixedProcedure && !DefaultConstruct().IsGlobalClass && type == CurrentObject().LanderoType)
                    {
                        ReportErrorNumber(113, type.Name);
                        return null;
                    }
                    // A failed creation is reported and null is stored, so the next read tries to
                    // create the object again.
                    try
                    {
                        instance = CreateInstanceOfType(type, true) as IPObject;
                    }
                    catch (LanderoException exception)
                    {
                        ReportError(exception);
                    }
                    Engine.RootScope.a[type] = instance;
                }
                return instance;
            }
            return null;
        }

        /// <summary>
        /// Resolves T through the current file's references and gets its shared object; an IPObject
        /// is unwrapped to its .NET object, and a missing object gives default(T).
        /// </summary>
        public T GetPluginObject<T>() where T : ILanderoClass
        {
            PType type = CurrentFile().References.GetLanderoType(typeof(T));
            ILanderoValue value = GetSingletonValue(type);
            return value == null ? default : value is IPObject ? (T)((IPObject)value).ManagedObject : (T)value;
        }

        /// <summary>
        /// Unlike EvaluateValue, the phrase is first reduced to its actual phrase, a null phrase
        /// fails, CurrentStatement is left as it is, and the handler's result is returned without a
        /// report of its own.
        /// </summary>
        internal bool EvaluatePhrase(IPhrase phrase, out ILanderoValue value)
        {
            if (phrase == null)
            {
                value = null;
                return false;
            }
            phrase = PPhrase.GetActual(phrase);
            if (phrase == null)
            {
                value = null;
                return false;
            }
            bool result = Engine.A(phrase)(phrase, out value, true, this);
            if (value is POrdinalReceiver)
            {
                value = PConverter.ToPValue(((POrdinalReceiver)value).GetElement());
            }
            return result;
        }

        /// <summary>
        /// Stops at the first phrase that fails to evaluate, or as soon as the engine leaves its
        /// default state, for example after an error; a pause is not left (at a break the debugger's
        /// Eval reads 「在庫(1)」 here). In either case the values array is only partly filled.
        /// </summary>
        internal bool EvaluateAll(IPhrase[] phrases, out ILanderoValue[] values)
        {
            values = new ILanderoValue[phrases.Length];
            for (int index = 0; index < phrases.Length; index++)
            {
                if (!EvaluateValue(phrases[index], out values[index]))
                {
                    return false;
                }
                if (EngineStatus() != default(EngineState) && EngineStatus() != EngineState.Pause)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
