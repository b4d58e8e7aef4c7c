using System.Reflection;

namespace Landero
{
    /// <summary>
    /// A procedure of a compiled program given by its name with 手順 (「比べる手順」 for 【甲】と【乙】を比べる手順), as
    /// ProcedureDelegate is in the interpreter: invoking it calls the compiled method on the object it was named in, with
    /// the arguments in its parameters by position (a parameter given none gets its default), and gives the value it returned.
    /// </summary>
    public sealed class CompiledProcedureDelegate : ILanderoDelegate
    {
        private readonly object target;
        private readonly MethodInfo method;

        public CompiledProcedureDelegate(object target, MethodBase method)
        {
            this.target = target;
            this.method = (MethodInfo)method;
        }

        public T Invoke<T>(IScope callerScope, params object[] parameters)
        {
            ParameterInfo[] formal = method.GetParameters();
            object[] values = new object[formal.Length];
            for (int i = 0; i < formal.Length; i++)
            {
                values[i] = PConverter.CastTo(parameters != null && i < parameters.Length ? parameters[i] : null, formal[i].ParameterType);
            }
            return PConverter.CastTo<T>(method.Invoke(target, values));
        }
    }
}
