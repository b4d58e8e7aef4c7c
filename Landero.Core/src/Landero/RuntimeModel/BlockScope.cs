/*
 * Scope for one ブロック句. It shares zl with the defining scope, and Execute passes the block's
 * statements to zq and returns ayb. SetExecState copies 例外 up to the definer, and also copies 即時実行
 * when the definer is already in 例外, as ProcedureScope does for its caller.
 */
using Landero.Model;
using Landero.Model.Phrase;

namespace Landero.RuntimeModel
{
    internal partial class BlockScope : ProcedureScopeBase
    {
        internal BlockScope(ScriptEngine cote, ScopeBase parent, ScopeBase definer, ブロック句 phrase)
            : base(cote, parent, phrase.azt)
        {
            this.azx = definer;
            this.azw = phrase;
            zl = definer.zl;
        }

        internal ILanderoValue Execute()
        {
            this.zq(azw.Statements);
            return this.ayb;
        }

        internal override void SetExecState(ExecState state)
        {
            base.SetExecState(state);
            if (this.azx != null && (state == ExecState.例外 || this.azx.cou == ExecState.例外 && state == ExecState.即時実行))
            {
                this.azx.SetExecState(state);
            }
        }
    }
}
