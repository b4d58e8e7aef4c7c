/*
 * Records a procedure call as written in source, together with the procedure it resolved to. The
 * call text is fixed at construction, while the procedure and the position can both be replaced
 * afterwards. Position starts as CodePosition.Empty and keeps that value until a caller assigns
 * one, so code reading it must allow for the empty position.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    /// <summary>
    /// 手続きの仮引数に引数文節が対応した型のクラスです
    /// </summary>
    public sealed class CallProcedureStatement : IPhrase, IStatement, ICodeElement
    {
        /// <summary>
        /// Settable through Procedure after construction, so the call can be pointed at a different
        /// procedure than the one it was built with.
        /// </summary>
        private Procedure procedure;
        private string text;
        private CodePosition _position;

        /// <summary>
        /// 手続きの呼び出しを、引数文節単位でコード化します
        /// </summary>
        /// <param name="procedureCallText">テキストでプログラミング用に記述された、手続きの記述</param>
        /// <param name="procedure">呼び出した手続き</param>
        internal CallProcedureStatement(string procedureCallText, Procedure procedure)
        {
            this.text = procedureCallText;
            this.procedure = procedure;
            this._position = CodePosition.Empty;
        }

        /// <summary>
        /// 呼び出された手続きを取得、設定します。
        /// </summary>
        public Procedure Procedure
        {
            get
            {
                return this.procedure;
            }
            set
            {
                this.procedure = value;
            }
        }


        public string Text
        {
            get { return text; }
        }

        public CodePosition Position
        {
            get
            {
                return this._position;
            }
            set
            {
                this._position = value;
            }
        }
    }

}
