/*
 * Runs a script procedure as a delegate callback on behalf of an object's scope. CreateRunner
 * builds a ProcedureFrame for the stored procedure and instance. ExecuteFrame runs the statements
 * only in the Section phase, and afterwards turns a Return exit back into None. A special variable
 * is set only when the procedure declares it; otherwise the value is dropped.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero
{
	internal partial class ConstructEventInvoker : ScriptInvoker
	{
		/// <summary>
		/// 新しいインスタンスを初期化します。
		/// </summary>
		/// <param name="a">オブジェクトのスコープを表すオブジェクト。</param>
		/// <param name="b">対象となる手順を表すオブジェクト。</param>
		public ConstructEventInvoker(Landero.RuntimeModel.ConstructInstance a, Procedure b) :
			base(a.Engine)
		{
			this.instance = a;
			this.procedure = b;
		}

		protected override Landero.RuntimeModel.StatementRunner CreateRunner()
		{
			return new Landero.RuntimeModel.ProcedureFrame(this.procedure, this.instance);
		}

		protected override void ExecuteFrame(Landero.RuntimeModel.StatementRunner a)
		{
			if (a.Phase != Landero.RuntimeModel.FramePhase.Section) return;
			a.RunStatements(this.procedure.Statements);
			if (a.CurrentExitState == Landero.RuntimeModel.ExitState.Return) a.SetExitState(Landero.RuntimeModel.ExitState.None);
			return;
		}

		protected override void SetSpecialVariable(Landero.RuntimeModel.StatementRunner a, string b, ILanderoValue e)
		{
			var i=procedure.GetSpecialVariable(b, false);
			if (i != null) a.SetVariable(i, e);
		}
	}
}
