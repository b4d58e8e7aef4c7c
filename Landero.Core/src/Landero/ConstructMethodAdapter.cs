/*
 * Runs a script procedure as a handler in an object's scope: CreateEngine builds a
 * PProcedureRuntime over the procedure and the ObjectInstanceScope, RunStatements executes the
 * statements only while the engine is Running, and SetSpecialVariable fills a special variable
 * only when the procedure declares one.
 */
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero {
	//イベント発火用プロシージャクラス
	internal partial class ConstructMethodAdapter : ProcedureInvokerBase {

		public ConstructMethodAdapter(ObjectInstanceScope affiliations, Procedure procedure) : base(affiliations.zk){
			this.affil = affiliations;
			this.procedure = procedure;
		}


		protected override RuntimeEngine CreateEngine() {
			return new PProcedureRuntime(this.procedure, this.affil);
		}

		protected override void RunStatements(RuntimeEngine scope){
			if(scope.State == RuntimeEngine.EngineState.Running){
				//実行する（投入、実行）
				scope.InvokeStatements(this.procedure.Statements);

				//エラーからのリターンなら通常のリターンに戻す
				if(scope.Flow == ProcedureFlow.ReturnError){
					// An error return is turned into an ordinary Return once the statements
					// finish.
					scope.SetFlow(ProcedureFlow.Return);
				}
			}
		}

		protected override void SetSpecialVariable(RuntimeEngine scope, string keyword, ILanderoValue value) {
			var special = procedure.GetSpecialVariable(keyword, false);
			if(special != null) {
				scope.SetVariable(special, value);
			}
		}
	}
}
