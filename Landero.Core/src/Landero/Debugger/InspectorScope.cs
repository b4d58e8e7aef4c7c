using System.Collections.Generic;
using Converters;
using Landero.Model;

namespace Landero.Debugger
{
    /// <summary>
    /// The running scope as the debugger inspects it: its variables, call stack, current statement
    /// and last value.
    /// </summary>
    public class InspectorScope : IInspectorScope
    {
        private readonly ScriptScope scope;

        internal InspectorScope(ScriptScope scope)
        {
            this.scope = scope;
        }

        /// <summary>Evaluates the expression text in the scope and gives the result as text.</summary>
        public string Eval(string expression)
        {
            return PConverter.ToString(scope.ParseAs<ILanderoValue>(expression));
        }

        public List<InspectorCalleeInfo> GetCallStack()
        {
            var callees = new List<InspectorCalleeInfo>();
            scope.CollectCallees(callees);
            return callees;
        }

        public IEnumerable<PVariable> GetVariableList()
        {
            var variables = new List<PVariable>();
            scope.CollectCallees(variables);
            return variables;
        }

        public IInspectData GetVariableValue(PVariable variable)
        {
            ILanderoValue value;
            scope.ReadVariable(variable, out value);
            return InspectData.A(value);
        }

        public IStatement CurrentElement
        {
            get { return scope.CurrentStatement; }
        }

        public IInspectData LastResultValue
        {
            get { return InspectData.A(scope.GetCurrentValue()); }
        }
    }
}
