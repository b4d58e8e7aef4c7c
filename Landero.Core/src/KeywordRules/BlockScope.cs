/*
 * Runs a block's statements in a scope that holds the block's own variables. Lookups go through
 * the given parent, while a separate outer scope supplies error info and receives some
 * error-handler changes. GetCurrentValue executes the statements and returns lastValue, which
 * HandleUnsupported sets.
 */
using App.Delegates;
using global::Landero;
using global::Landero.Debugger;
using global::Landero.Model;
using global::Landero.Model.Phrase;
using global::Landero.TypeModel;
using global::Rules;

namespace KeywordRules
{
    internal class BlockScope : global::Converters.VariableScope
    {
        private Landero.Model.ブロック句 block ;
        protected global::Converters.ScriptScope parentScope;

        internal BlockScope(ScriptEngine engine, global::Converters.ScriptScope parent, global::Converters.ScriptScope outer, Landero.Model.ブロック句 phrase) : base(engine, parent , phrase.VariableList)
        {
            parentScope = outer;
            block = phrase;
            // Replaces the error info that the base constructor took from the parent with the
            // outer scope's.
            this.ErrorInfo = outer.ErrorInfo;
        }

        internal ILanderoValue GetCurrentValue()
        {
            ExecuteStatements(block.Statements);
            return lastValue;
        }

        /// <summary>
        /// Finish is always passed to the outer scope, and End only when the outer scope is already
        /// at Finish; other kinds stay in this block.
        /// </summary>
        internal override void SetErrorHandler(MemberKind kind)
        {
            base.SetErrorHandler(kind);

            if (parentScope != null)
            {
                if(kind == MemberKind.Finish || parentScope.GetErrorHandler() == MemberKind.Finish && kind == MemberKind.End)
                parentScope.SetErrorHandler(kind);
            }
        }
    }
}
