/*
 * Supplies the two concrete event binders. ProcedureEventBinder runs a procedure in a new
 * ProcedureInvoker under the construct scope given at creation and sets only the event variables
 * the procedure declares. BlockPhraseEventBinder runs a block phrase in a new BlockScope over the
 * script scope it was created in, creating any missing variable. Both skip the statements when
 * EngineStatus is nonzero and turn an End error-handler state into Start after the statements run.
 */
using Landero;
using App.Delegates;

namespace Rules
{
    /// <summary>
    /// スクリプト要素のC#互換デリゲートを作成するクラスです。
    /// </summary>
    internal class ProcedureEventBinder : ScriptEventBinder
    {

        private readonly Landero.Model.Procedure _proc;
        private readonly Converters.ConstructScope _parent;

        /// <summary>
        /// プロシージャをラップするデリゲートを指定されたプロシージャの情報で初期化します。
        /// </summary>
        /// <param name="_proc">実行対象のプロシージャです。</param>
		public ProcedureEventBinder(Converters.ConstructScope Parent, Landero.Model.Procedure _proc) : base(Parent.Engine)
        {
            this._parent = Parent;
            this._proc = _proc;
        }


        #region Protected


        protected override Converters.NestedScope CreateContext()
        {
            return new Converters.ProcedureInvoker(_proc, _parent, null);
            
        }

        protected override void Execute(Converters.NestedScope owner)
        {
            // A nonzero status skips the statements, though CreateContext and SetVariable have
            // already run for this event.
            if (owner.EngineStatus() != 0)
                return;
            owner.ExecuteStatements(_proc.Statements);
            if (owner.GetErrorHandler() == MemberKind.End)
                owner.SetErrorHandler(MemberKind.Start);
            
        }


        protected override void SetVariable(Converters.NestedScope owner, string name, ILanderoValue value)
        {
            // A null result means the procedure does not declare that special variable, so the
            // value is dropped.
            Landero.Model.PVariable vr = _proc.GetSpecialVariable(name, false);
            if (vr != null)
                owner.AssignVariable(vr, value);
        }

        #endregion


    }
   

    /// <summary>
    /// ブロック句を実行するデリゲートを作成するクラスです。
    /// </summary>
    internal class BlockPhraseEventBinder : ScriptEventBinder
    {
		private readonly Landero.Model.ブロック句 代替;
        Converters.ScriptScope _parent;

        /// <summary>
        /// ブロック句をラップするデリゲートを指定されたブロック句と実行中のスコープで初期化します。
        /// </summary>
        /// <param name="代替">実行対象のブロック句です。</param>
        /// <param name="scope">ブロック句を実行するスコープです。</param>
        internal BlockPhraseEventBinder(Landero.Model.ブロック句 代替, Converters.ScriptScope scope)
            : base(scope.Engine)
        {

            this._parent = scope;
            this.代替 = 代替;

        }


        #region Protected

        protected override Converters.NestedScope CreateContext()
        {
            return new KeywordRules.BlockScope(engine, _parent, _parent, 代替);

        }

        protected override void Execute(Converters.NestedScope owner)
        {
            if (owner.EngineStatus() != 0)
                return;
            owner.ExecuteStatements(代替.Statements);
            if (owner.GetErrorHandler() == MemberKind.End)
                owner.SetErrorHandler(MemberKind.Start);

        }


        protected override void SetVariable(Converters.NestedScope owner, string name, ILanderoValue value)
        {
            Landero.Model.PVariable vr;
            // A name not found is created in the block's scope, so every value the binder passes
            // reaches the block.
            if (!owner.TryGetVariable2(name, out vr))
                vr = ((Converters.ScriptScope)owner).CreateVariable(name, null, true);
            owner.AssignVariable(vr,  value);
        }

        #endregion



    }


}
