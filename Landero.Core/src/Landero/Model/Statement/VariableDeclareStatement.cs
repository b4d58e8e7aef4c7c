/*
 * Declares a variable of any PVariable kind: stores the variable and the phrases of the
 * declaration, with Text, Position and ToString supplied by DeclareVariableStatement. Construction
 * does not alter the variable, unlike ParameterDeclareStatement.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    /// <summary>
    /// 変数を宣言するオブジェクトのクラスです
    /// </summary>
    public sealed class VariableDeclareStatement : DeclareVariableStatement
    {
        private PVariable variable;
        private IPhrase[] phrases;

        /// <summary>
        /// プロデルの変数を宣言するオブジェクトを作ります
        /// </summary>
        /// <param name="variable">対象変数</param>
        /// <param name="phrases">この宣言に使われたトークン</param>
        internal VariableDeclareStatement(PVariable variable, params IPhrase[] phrases)
        {
            this.phrases = phrases;
            this.variable = variable;
        }

        internal override IPhrase[] Phrases
        {
            get { return this.phrases; }
        }

        internal override PVariable Variable
        {
            get
            {
                return this.variable;
            }
        }
    }
}
