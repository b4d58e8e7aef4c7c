/*
 * Declares a procedure parameter, keeping the LocalVariable and the phrases of the declaration.
 * Building the statement also marks the variable as a parameter, so construction changes the
 * variable itself and not only this statement.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    /// <summary>
    /// 引数を宣言するオブジェクトです
    /// </summary>
    public sealed class ParameterDeclareStatement : DeclareVariableStatement
    {
        private LocalVariable variable;
        private IPhrase[] phrases;

        internal override IPhrase[] Phrases
        {
            get { return phrases; }
        }

        /// <summary>
        /// プロデルの手続きの引数を宣言するオブジェクトを作ります
        /// </summary>
        /// <param name="variable">対象変数</param>
        /// <param name="phrases">この宣言に使われたトークン</param>
        internal ParameterDeclareStatement(LocalVariable variable, params IPhrase[] phrases)
        {
            this.phrases = phrases;
            this.variable = variable;
            // Runs after both fields are set; every LocalVariable passed in here becomes a
            // parameter as a side effect.
            variable.SetAsParameter();
        }

        internal override PVariable Variable
        {
            get { return this.variable; }
        }
    }
}
