/*
 * Holds a deferred function call and turns it into a managed value on demand by evaluating it in
 * its scope.
 */
using System;

namespace Landero
{ 
    [非表示]
    public class PFunctionStyle : IPConvertable
    {
        public readonly string FunctionName;
        public readonly object[] Args;
        ConstructScopeIL scope;

        public PFunctionStyle(ConstructScopeIL scope, string functionName, object[] args)
        {
            this.FunctionName = functionName;
            this.Args = args;
            this.scope = scope;
        }

        public bool ToManagedValue(Type managedType, out object result)
        {
            // Only the first argument is passed on, and an empty Args throws
            // IndexOutOfRangeException.
            result = scope.GetDynamicObjectAccessValue(null, FunctionName, Args[0]);

            result = PConverter.CastTo(result, managedType);
            return true;
        }
    }
}
