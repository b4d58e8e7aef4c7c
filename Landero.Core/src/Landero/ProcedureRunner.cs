/*
 * Runs one Procedure as a handler inside a ConstructScope. CreateContext builds a ProcedureContext
 * for the procedure and scope, ExecuteStatements runs its statements, and SetSpecialVariable
 * passes special values into the procedure's own variables. ConstructScope.BindEvent turns such a
 * runner into an event delegate.
 */
namespace Landero
{
    using Landero.Model;
    using Landero.RuntimeModel;

    //開始->{}->終了に該当する実行時情報
    internal class ProcedureRunner : ScopeRunnerBase
    {
        ConstructScope scope;
        Procedure procedure;

        public ProcedureRunner(ConstructScope info, Procedure EventHandler) : base(info.Engine)
        {
            this.scope = info;
            this.procedure = EventHandler;
        }



        protected override ExecutionContext CreateContext()
        {
            return new ProcedureContext(this.procedure, this.scope);
        }

        protected override void ExecuteStatements(ExecutionContext info)
        {
            // A context that is not in the normal chained state runs nothing.
            if (info.IsChained != ExecutionState.Normal)
            {
                return;
            }
            info.Execute(this.procedure.Statements);


            // An exit inside the procedure ends only this procedure, so the caller continues.
            if (info.State == ContextState.抜ける)
            {
                info.SetState(ContextState.継続);
            }
        }

        protected override void SetSpecialVariable(ExecutionContext info, string name, ILanderoValue q)
        {
            // A name the procedure does not declare is ignored, and the value is dropped.
            var variable = this.procedure.GetSpecialVariable(name, false);
            if (variable != null)
            {
                info.SetVariableValue(variable, q);
            }
        }
    }
}
