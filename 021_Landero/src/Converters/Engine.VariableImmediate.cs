using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Dispatches on the variable kind. An unknown kind returns false with null.
        /// </summary>
        public bool ReadVariable(PVariable variable, out ILanderoValue value)
        {
            switch (variable.Kind)
            {
                case VariableKind.Argument:
                    PArgVariable argument = variable as PArgVariable;
                    return ReadArgument(argument, out value);
                case VariableKind.Local:
                    PLocalVariable local = variable as PLocalVariable;
                    return TryGetLocal(local, out value);
                case VariableKind.Field:
                    フィールド変数定義 field = variable as フィールド変数定義;
                    return ReadField(field, out value);
                case VariableKind.Inner:
                    PInnerVariable inner = variable as PInnerVariable;
                    return ReadInner(inner, out value);
                default:
                    value = null;
                    return false;
            }
        }

        public virtual bool ReadField(フィールド変数定義 field, out ILanderoValue value)
        {
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(field, out value);
            }
            value = null;
            return false;
        }

        public virtual bool ReadArgument(PArgVariable argument, out ILanderoValue value)
        {
            if (ParentScope != null)
            {
                return ParentScope.ReadVariable(argument, out value);
            }
            value = null;
            return false;
        }

        public virtual bool ReadInner(PInnerVariable inner, out ILanderoValue value)
        {
            return TryReadVariable(inner, out value);
        }

        /// <summary>
        /// Allocated variables skip this scope's store. After the parent chain is tried, the name
        /// is resolved again and only this scope's store is checked.
        /// </summary>
        public bool TryReadVariable(PVariable variable, out ILanderoValue value)
        {
            bool found;
            if (variable.IsAllocated)
            {
                found = false;
                value = null;
            }
            else
            {
                found = Locals.TryGetValue(variable, out value);
            }
            if (!found)
            {
                if (ParentScope != null)
                {
                    found = ParentScope.ReadVariable(variable, out value);
                }
                if (!found)
                {
                    if (TryGetVariable3(variable.Name, out variable))
                    {
                        found = Locals.TryGetValue(variable, out value);
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// A double-quoted phrase is unwrapped. A type token gives its type directly; otherwise the
        /// type is looked up by text.
        /// </summary>
        internal PType ResolveType(IPhrase phrase)
        {
            IPhrase actual;
            if (phrase is DoubleQuotedPhrase)
            {
                actual = ((DoubleQuotedPhrase)phrase).ActualPhrase;
            }
            else
            {
                actual = phrase;
            }

            if (actual is IPTypeToken)
            {
                return ((IPTypeToken)actual).LanderoType;
            }
            return References().GetLanderoType(actual.Text);
        }
    }

}
