using Landero;
using Landero.Model;
using App.Delegates;

namespace Converters
{
    /// <summary>
    /// Scope of one call of a script procedure: its local variables, its arguments by position
    /// of the procedure's parameters, and the value it returns. Names not found here resolve
    /// through the scope of the object the procedure belongs to.
    /// </summary>
    internal sealed class ProcedureInvoker : VariableScope
    {
        private readonly Procedure procedure;
        private readonly ScriptScope caller;
        private ILanderoValue[] arguments;

        /// <summary>
        /// objectScope is the scope of the object the procedure runs on; caller is the calling
        /// scope (null for a call from the host), which sets the call depth.
        /// </summary>
        internal ProcedureInvoker(Procedure procedure, ConstructScope objectScope, ScriptScope caller)
            : base(objectScope.Engine, objectScope, procedure.LocalVariables)
        {
            this.procedure = procedure;
            this.caller = caller;
            StepCount = caller != null ? caller.CallDepth() + 1 : 1;
            if (caller != null)
            {
                ErrorInfo = caller.ErrorInfo;
            }
        }

        /// <summary>
        /// Runs the procedure's statements with the given arguments and gives the value it
        /// returned, or the last value it produced.
        /// </summary>
        internal ILanderoValue Execute(ILanderoValue[] values)
        {
            arguments = values;
            // A structure's value (日時形式) is the procedure's own copy, as BindPhraseValue stores one, so that
            // 「日へ3日足す」 on a parameter leaves the caller's date.
            for (int i = 0; values != null && i < values.Length; i++)
            {
                if (values[i] is System.ValueType) values[i] = (ILanderoValue)System.Runtime.CompilerServices.RuntimeHelpers.GetObjectValue(values[i]);
            }
            if (!CheckCallDepth())
            {
                return null;
            }
            ExecuteStatements(procedure.Statements);
            // The end state left by a return only ends this procedure, which gives the returned
            // value (無 too); an error handled by a 例外監視 of the caller ends the caller's
            // watched statements too.
            if (ErrorHandler == MemberKind.End)
            {
                ErrorHandler = default(MemberKind);
                return lastValue;
            }
            else if (ErrorHandler == MemberKind.Finish && caller != null)
            {
                caller.SetErrorHandler(MemberKind.Finish);
            }
            return lastValue ?? CurrentValue();
        }

        public override bool ReadArgument(PArgVariable argument, out ILanderoValue value)
        {
            if (argument.Declared == procedure)
            {
                int index = IndexOfArgument(argument);
                if (index >= 0 && arguments != null && index < arguments.Length)
                {
                    value = arguments[index];
                    return true;
                }
                // Special variables (event values and the like) are kept in Locals.
                if (Locals.TryGetValue(argument, out value))
                {
                    return true;
                }
            }
            return base.ReadArgument(argument, out value);
        }

        protected override bool SetVariable(PVariable variable, ILanderoValue value)
        {
            if (variable.Kind == VariableKind.Argument && ((PArgVariable)variable).Declared == procedure)
            {
                int index = IndexOfArgument((PArgVariable)variable);
                if (index >= 0 && arguments != null && index < arguments.Length)
                {
                    arguments[index] = value;
                }
                else
                {
                    Locals[variable] = value;
                }
                return true;
            }
            return base.SetVariable(variable, value);
        }

        /// <summary>Position of the argument among the procedure's parameters, or -1.</summary>
        private int IndexOfArgument(PArgVariable argument)
        {
            IUserParameter[] parameters = procedure.Parameters;
            for (int i = 0; i < parameters.Length; i++)
            {
                if (parameters[i] is IVariableParameter && ((IVariableParameter)parameters[i]).Variable == argument)
                {
                    return i;
                }
            }
            return -1;
        }

        internal override Procedure CurrentProcedure()
        {
            return procedure;
        }
    }
}
