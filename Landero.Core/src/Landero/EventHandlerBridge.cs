/*
 * Adapts a script procedure into a host event handler. Each invocation builds a ProcedureCallScope
 * over the stored procedure and construct scope. It runs the procedure's statements only when cho
 * is zero, and it resets a Return state to None so it does not escape the handler. A named special
 * variable is written only when the procedure declares it.
 */
namespace Landero
{
	using Landero.Model;
	using Landero.Model.Phrase;
	using Landero.Parser;
	using Landero.TypeModel;
	using Landero.Runtime;
	using Landero.RuntimeModel;

	class EventHandlerBridge : ContextFactory
	{
		ConstructInstanceScope scope;
		Procedure procedure;

		public EventHandlerBridge(ConstructInstanceScope scope, Procedure p) : base(scope.yr)
		{
			this.scope = scope;
			procedure = p;
		}
		protected override ExecutionContext __n4e07408562bedb8b60ce05c1()
		{
			return new ProcedureCallScope(procedure, scope);
		}
		protected override void RunStatements(ExecutionContext frame)
		{
			if (frame.cho != 0) return;
			frame.zd(this.procedure.Statements);
			if (frame.chy == ControlFlowState.Return)
				frame.__n670671cd97404156226e5079(ControlFlowState.None);
		}
		protected override void SetSpecialVariable(ExecutionContext frame, string name, ILanderoValue value)
		{
			PVariable v = this.procedure.GetSpecialVariable(name, false);
			if (v != null) frame.zk(v, value);
		}
	}
}
