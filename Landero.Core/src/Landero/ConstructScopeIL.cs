using System;
using System.Collections.Generic;
using System.Reflection;

using App.Delegates;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// The scope of an object of a compiled program (a construct of the script compiled to a .NET
    /// class). It makes the objects the object's code creates and binds the object's event
    /// procedures: methods named 「(event)時」 for the object's own events, and 「(variable)が(event)時」
    /// or 「(variable)の(event)時」 for the events of an object made into one of its variables.
    /// </summary>
    public class ConstructScopeIL
    {
        /// <summary>The ending of the name of an event procedure.</summary>
        const string EventProcedureEnding = "時";

        readonly string ns;
        readonly RdrCallSite callSite;
        readonly ILanderoClass myObject;

        /// <summary>
        /// The objects made into variables while the binder makes this object (its constructor, which
        /// runs 初期化する, has not finished), by variable name: their events are bound once it has,
        /// so that an event the making raises (a size set in 初期化する) runs no procedure before the
        /// variables it uses are set. Null when this object is not being made (or is made).
        /// </summary>
        List<KeyValuePair<string, ILanderoClass>> madeWhileConstructing;

        public ConstructScopeIL(string ns, RdrCallSite callSite, ILanderoClass myObject)
        {
            this.ns = ns;
            this.callSite = callSite;
            this.myObject = myObject;
            BindEvents(myObject, null);
            if (callSite.AddConstructing(this))
            {
                madeWhileConstructing = new List<KeyValuePair<string, ILanderoClass>>();
            }
        }

        /// <summary>The object this scope is of.</summary>
        internal ILanderoClass Object
        {
            get { return myObject; }
        }

        /// <summary>The binder of the program.</summary>
        public RdrCallSite CallSite
        {
            get { return callSite; }
        }

        /// <summary>
        /// The type name the code hands to 作る: it makes a T, with the given arguments if any.
        /// </summary>
        public PTypeName CreatePTypeName<T>(params object[] args)
        {
            return new PTypeNameIL<T>(this, args);
        }

        /// <summary>
        /// Calls a procedure by its verb, the way the program's code calls one the compiler did not
        /// bind: the binder picks the procedure from the particles and values, with this scope's
        /// object as the caller. The flag tells whether the call's value is used.
        /// </summary>
        public object Invoke(object target, string verb, string[] names, string[] particles, object[] values, bool flag)
        {
            return callSite.Invoke(myObject, target, verb, names, particles, values, flag);
        }

        /// <summary>
        /// The same call from code that holds a current value (それ): the binder picks the procedure
        /// from the particles and values alone.
        /// </summary>
        public object Invoke(object target, string verb, string[] names, string[] particles, object[] values, bool flag, bool withCurrent, object current)
        {
            return Invoke(target, verb, names, particles, values, flag);
        }

        /// <summary>
        /// An object was made into one of this object's variables: a part is named after it, as the interpreter names it
        /// (WinFormAppEnvironment.SetName), and the event procedures named after that variable are bound to its events
        /// (once this object is made, see madeWhileConstructing).
        /// </summary>
        public void AfterCreateObject(PVariableNameIL variable, ILanderoClass created)
        {
            if (created is System.Windows.Forms.Control control)
            {
                if (control.Site != null) control.Site.Name = variable.Name;
                else control.Name = variable.Name;
            }
            if (madeWhileConstructing != null)
            {
                madeWhileConstructing.Add(new KeyValuePair<string, ILanderoClass>(variable.Name, created));
                return;
            }
            BindEvents(created, variable.Name);
        }

        /// <summary>
        /// The binder has made this object: binds the events of the objects made into its variables
        /// meanwhile; later ones are bound as they are made.
        /// </summary>
        internal void EndConstructing()
        {
            List<KeyValuePair<string, ILanderoClass>> made = madeWhileConstructing;
            madeWhileConstructing = null;
            foreach (KeyValuePair<string, ILanderoClass> pair in made)
            {
                BindEvents(pair.Value, pair.Key);
            }
        }

        private void BindEvents(object target, string variableName)
        {
            foreach (MethodInfo method in myObject.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                string eventName = GetEventName(method.Name, variableName);
                EventInfo targetEvent = eventName == null ? null : target.GetType().GetEvent(eventName);
                if (targetEvent == null)
                {
                    if (eventName != null)
                    {
                        BindTypeEvent(target, eventName, method);
                    }
                    continue;
                }
                // A procedure whose parameters do not fit the event's handler is not bound.
                Delegate handler = Delegate.CreateDelegate(targetEvent.EventHandlerType, myObject, method, false);
                if (handler != null)
                {
                    targetEvent.AddEventHandler(target, handler);
                }
            }
        }

        /// <summary>
        /// Binds an event the object's .NET type does not declare but its Landero type has (the
        /// common events of controls, such as a ボタン's クリックされた, stand in ウィンドウ部品).
        /// </summary>
        private void BindTypeEvent(object target, string eventName, MethodInfo method)
        {
            PType type = PluginManager.ConvertType(target.GetType());
            IPEvent targetEvent;
            if (type == null || !type.TryGetEvent(eventName, out targetEvent) || !(targetEvent is PEventInfoPlugin))
            {
                return;
            }
            Delegate handler = Delegate.CreateDelegate(((PEventInfoPlugin)targetEvent).EventHandlerType, myObject, method, false);
            if (handler != null)
            {
                type.BindEvent(callSite.CreatePObject(target), targetEvent, handler);
            }
        }

        /// <summary>
        /// The event an event procedure handles: for the object's own events (no variable) the name
        /// without 「時」; else the part after 「(variable)が」, tried at the first and then at the
        /// last 「が」, or after 「(variable)の」. Null when the procedure is not about the variable.
        /// </summary>
        private static string GetEventName(string procedureName, string variableName)
        {
            if (!procedureName.EndsWith(EventProcedureEnding, StringComparison.Ordinal))
            {
                return null;
            }
            string name = procedureName.Substring(0, procedureName.Length - EventProcedureEnding.Length);
            if (variableName == null)
            {
                return name;
            }
            int first = name.IndexOf('が');
            if (first != -1)
            {
                int last = name.LastIndexOf('が');
                if (NamingComparer.Default.Equals(name.Substring(0, first), variableName))
                {
                    return name.Substring(first + 1);
                }
                if (NamingComparer.Default.Equals(name.Substring(0, last), variableName))
                {
                    return name.Substring(last + 1);
                }
            }
            string attributive = variableName + "の";
            if (name.Length > attributive.Length && NamingComparer.Default.Equals(name.Substring(0, attributive.Length), attributive))
            {
                return name.Substring(attributive.Length);
            }
            return null;
        }
    }
}
