using System;
using System.Collections.Generic;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// The engine's root tables: the one shared instance of each global or static type (plugin
    /// singletons and static construct objects, created on first use) and the root construct
    /// objects (the main object first).
    /// </summary>
    public sealed class RootScope
    {
        /// <summary>Shared instances by type.</summary>
        internal readonly Dictionary<PType, ILanderoValue> a = new Dictionary<PType, ILanderoValue>();

        /// <summary>Construct objects made at the root (the main object first).</summary>
        internal readonly List<PObjectConstruct> aau = new List<PObjectConstruct>();

        /// <summary>What the run registered for disposal (RegisterDisposable at the root of a scope chain).</summary>
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        internal void RegisterDisposable(IDisposable disposable)
        {
            if (!disposables.Contains(disposable))
            {
                disposables.Add(disposable);
            }
        }

        /// <summary>Disposes what the run registered, in the order it was registered, and forgets it.</summary>
        internal void DisposeRegistered()
        {
            IDisposable[] registered = disposables.ToArray();
            disposables.Clear();
            foreach (IDisposable disposable in registered)
            {
                disposable.Dispose();
            }
        }

        /// <summary>Empties the tables for a new run (an engine run again starts from a fresh root).</summary>
        internal void Clear()
        {
            DisposeRegistered();
            a.Clear();
            aau.Clear();
        }

        internal Dictionary<PType, ILanderoValue> A()
        {
            return a;
        }

        internal ILanderoValue A(PType type)
        {
            ILanderoValue value;
            a.TryGetValue(type, out value);
            return value;
        }

        /// <summary>
        /// Sets a variable of the main object, declaring it when it does not exist, so the script
        /// can read the value by that name.
        /// </summary>
        public void SetVariableValue(string name, object value)
        {
            aau[0].GetScope().DeclareVariable(name, PConverter.ToPValue(value), false);
        }
    }
}
