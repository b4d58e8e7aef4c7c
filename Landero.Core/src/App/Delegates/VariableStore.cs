using Landero;
using Landero.Model;

namespace App.Delegates
{
    // stores variable values, with an index to look variables up by name
    internal sealed class VariableStore
    {
        /// <summary>
        /// Both dictionaries stay null until the first Add or setter call, so every reader must
        /// treat null as an empty store.
        /// </summary>
        private System.Collections.Generic.Dictionary<PVariable, ILanderoValue> values;

        // this is just an index to search value of a variable by its name
        private System.Collections.Generic.Dictionary<string, PVariable> variablesByName;

        // constructor
        internal VariableStore()
        {
        }

        // alloc fields
        private void Initialize()
        {
            this.values = new System.Collections.Generic.Dictionary<PVariable, ILanderoValue>();
            // Names are compared with NamingComparer.Default, so lookups by name follow its
            // matching rules rather than ordinal string equality.
            this.variablesByName = new System.Collections.Generic.Dictionary<string, PVariable>(NamingComparer.Default);
        }

        // add
        internal void Add(PVariable variable, ILanderoValue value)
        {
            if (this.variablesByName == null)
            {
                this.Initialize(); // this function call creates this.variablesByName and this.values
            }
            // The name index is added first, so a duplicate name throws before the values
            // dictionary is touched and the two stay in step.
            this.variablesByName.Add(variable.Name, variable);
            this.values.Add(variable, value);
        }

        // remove
        public void Remove(string name)
        {
            if (this.variablesByName == null) // nothing stored yet, no match could be found.
            {
                return;
            }
            PVariable variable;
            if (this.variablesByName.TryGetValue(name, out variable) == false) // the specified key did not match. no value can be found.
            {
                return;
            }
            // Both entries are removed together so the name index never points at a variable with
            // no stored value.
            this.values.Remove(variable);
            this.variablesByName.Remove(name);
        }

        /// <summary>
        /// Returns null both when the store is empty and when no variable has this name.
        /// </summary>
        public PVariable GetVariable(string name)
        {
            if (this.variablesByName == null) // nothing stored yet, no match could be found.
            {
                return null;
            }
            PVariable variable;
            this.variablesByName.TryGetValue(name, out variable);
            return variable;
        }

        public bool TryGetVariable(string name, out PVariable value)
        {
            if (this.variablesByName == null) // nothing stored yet, no match could be found.
            {
                value = null;
                return false;
            }

            return this.variablesByName.TryGetValue(name, out value);
        }

        public bool ContainsName(string name)
        {
            if (this.variablesByName == null) // nothing stored yet, no match could be found.
            {
                return false;
            }

            return this.variablesByName.ContainsKey(name);
        }

        // contains a key?
        internal bool ContainsVariable(PVariable variable)
        {
            if (this.values == null) // nothing stored yet, no match could be found.
            {
                return false;
            }

            return this.values.ContainsKey(variable);
        }

        // get
        internal bool TryGetValue(PVariable variable, out ILanderoValue value)
        {
            if (this.values == null) // nothing stored yet, no match could be found.
            {
                value = null;
                return false;
            }

            return this.values.TryGetValue(variable, out value);
        }

        // indexer <PVariable, ILanderoValue>
        public ILanderoValue this[PVariable variable]
        {
            get
            {
                if (this.values == null) // nothing stored yet, no match could be found.
                {
                    return null;
                }

                // Throws KeyNotFoundException for an unknown variable once the store exists,
                // unlike the empty-store case, which returns null.
                return this.values[variable];
            }

            set
            {
                if (this.values == null)
                {
                    this.Initialize(); // this function call creates this.variablesByName and this.values
                }

                // Unlike Add, this overwrites an existing entry. It also repoints the name at this
                // variable, so a different variable with the same name is left in values but can
                // no longer be found by name.
                this.values[variable] = value;
                this.variablesByName[variable.Name] = variable;
            }
        }

        // indexer <string, ILanderoValue>
        public ILanderoValue this[string name]
        {
            get
            {
                if (this.variablesByName == null) // nothing stored yet, no match could be found.
                {
                    return null;
                }

                PVariable variable;
                if (this.variablesByName.TryGetValue(name, out variable)) // value found.
                {
                    // The name index and the values dictionary are kept in step, so a found name
                    // always has a value here.
                    return this.values[variable];
                }

                // value null.
                return null;
            }

            set
            {
                if (this.variablesByName == null)
                {
                    this.Initialize(); // this function call creates this.variablesByName and this.values
                }

                PVariable variable;
                // Setting by name only updates an existing variable; it cannot create one, because
                // no PVariable is available to key the value.
                if (this.variablesByName.TryGetValue(name, out variable)) // value found.
                {
                    this.values[variable] = value;
                    return;
                }

                // no variable with this name.
                throw new System.ArgumentNullException(Resources.StringTable.GetString295());
            }
        }

        // stored variables
        public System.Collections.Generic.IEnumerable<PVariable> Variables()
        {
            // Keys is a live view, so adding or removing while enumerating throws.
            if (this.values != null)
            {
                return this.values.Keys;
            }
            else
            {
                // An empty list keeps callers free of null checks before anything is stored.
                return new System.Collections.Generic.List<PVariable>(0);
            }
        }
    }
}
