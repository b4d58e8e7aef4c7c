using Landero.Model;
using Landero.RuntimeModel;

namespace Landero
{
    /// <summary>
    /// A procedure of the script given by its name with 手順 (「比べる手順」 for 【甲】と【乙】を比べる手順):
    /// invoking it calls the procedure on the object it was named in, with the arguments in its
    /// parameters by position, and gives the value it returned.
    /// </summary>
    internal sealed class ProcedureDelegate : ILanderoDelegate
    {
        private readonly Procedure procedure;
        private readonly PObjectConstruct target;

        internal ProcedureDelegate(Procedure procedure, PObjectConstruct target)
        {
            this.procedure = procedure;
            this.target = target;
        }

        public T Invoke<T>(IScope callerScope, params object[] parameters)
        {
            ILanderoValue[] values = new ILanderoValue[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                values[i] = PConverter.CreateValue(parameters[i]);
            }
            return PConverter.CastTo<T>(target.LanderoType.CallMethod(target, procedure, callerScope, values));
        }
    }
}
