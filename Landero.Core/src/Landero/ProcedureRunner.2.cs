/*
 * Runs one Procedure inside a ConstructScope. It creates a ProcedureScope frame for the procedure,
 * runs the procedure's statements in that frame, and sets the special variables the procedure
 * declares.
 */
using Landero.Model;
using Landero.RuntimeModel;
using Landero.Model.Phrase;
using Landero.TypeModel;
using System.Security;

namespace Landero {
	#region callers

	internal partial class ProcedureRunner : ProcedureRunnerBase {
		public ProcedureRunner(ConstructScope cic, Procedure code) : base(cic.sh) {
			bzm = cic;
			bzl = code;
		}

		protected override RuntimeFrame __n4e07408562bedb8b60ce05c1() {
			return new ProcedureScope(bzl, bzm);
		}

		protected override void RunBody(RuntimeFrame frame) {
			// The body runs only when frame.ceu equals eu.a. A Return left by the body is then
			// reset by passing ControlState.NotSet to the frame, so it does not carry past this
			// procedure.
			if (frame.ceu != eu.a) {
				return;
			}
			frame.ss(bzl.Statements);

			if (frame.cfd == ControlState.Return) {
				frame.__n535fa30d7e25dd8a49f15367(ControlState.NotSet);
			}
		}

		protected override void SetSpecialVariable(RuntimeFrame context, string keyword, ILanderoValue value) {
			// The keyword is looked up with false passed; when the procedure has no such variable,
			// nothing is set.
			PVariable v = bzl.GetSpecialVariable(keyword, false);
			if (v != null) {
				context.sz(v, value);
			}
		}
	}
	#endregion
}
