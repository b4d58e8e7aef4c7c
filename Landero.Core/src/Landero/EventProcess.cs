/*
 * Adapts a Procedure to a host event within a ConstructScope. ConstructScope.BindEvent creates
 * one, sets cpi to the sender, and asks ank for a delegate of the event's handler type. The
 * overrides create a ProcedureScope over the stored procedure and scope, pass the procedure's
 * statements to the frame only while its coj is BasicStates.実行可能, and assign named special
 * variables.
 */
using System.Reflection.Emit;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;

namespace Landero
{
    /// <summary>
    /// プロデュールのイベントプロセスです。
    /// </summary>
    internal partial class EventProcess : ab
    {
        public EventProcess(ConstructScope 項目, Procedure 場)
            : base(項目.zg)
        {
            this.ayf = 項目;
            this.aye = 場;
        }

        protected override ExecutionFrame __n4e07408562bedb8b60ce05c1()
        {
            return new ProcedureScope(this.aye, this.ayf);
        }

        protected override void __n7902699be42c8a8e46fbbb45(ExecutionFrame 基礎構成)
        {
            if (基礎構成.coj != BasicStates.実行可能)
                return;
            基礎構成.zq(this.aye.Statements);
            // A 帰る state left by the statements is reset to 即時実行, so the frame does not stay in 帰る
            // after the handler body.
            if (基礎構成.cou == ExecState.帰る)
                基礎構成.SetExecState(ExecState.即時実行);
        }

        protected override void __n2c624232cdd221771294dfbb(ExecutionFrame 基礎構成, string name, ILanderoValue value)
        {
            Landero.Model.PVariable var = this.aye.GetSpecialVariable(name, false);
            // GetSpecialVariable is called with false, and a name the procedure does not declare
            // is ignored rather than reported.
            if (var == null)
                return;
            基礎構成.zz(var, value);
        }
    }
}
