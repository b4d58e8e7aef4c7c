using System;
using System.Windows.Forms;

namespace Landero
{
    /// <summary>
    /// The type name a compiled program hands to 作る: it makes a T, with the arguments the code gave.
    /// </summary>
    internal class PTypeNameIL<T> : PTypeName
    {
        readonly ConstructScopeIL scope;
        readonly object[] args;

        internal PTypeNameIL(ConstructScopeIL scope, object[] args)
        {
            this.scope = scope;
            this.args = args;
        }

        public override object CreateObject(string 名前)
        {
            return scope.CallSite.CreateInstance(typeof(T), args == null || args.Length == 0 ? null : args);
        }

        public override Control CreateControl(string 名前)
        {
            return CreateObject(名前) as Control;
        }

        /// <summary>
        /// Makes the object; a variable of the program that gets it keeps it, and the scope binds
        /// the event procedures named after that variable.
        /// </summary>
        public override TR CreateObject<TR>(PVariableName 名前)
        {
            object created;
            PVariableNameIL variable = 名前 as PVariableNameIL;
            if (variable != null && (args == null || args.Length == 0))
            {
                created = variable.CreateObject<T>();
            }
            else
            {
                created = CreateObject(名前 == null ? null : 名前.Name);
                if (variable != null)
                {
                    variable.SetValue(created);
                    scope.AfterCreateObject(variable, (ILanderoClass)created);
                }
            }
            return PConverter.CastTo<TR>(created);
        }

        public override string Name
        {
            get { return typeof(T).Name; }
        }
    }
}
