/*
 * Declares a property: stores the PProperty and the phrases of the declaration and hands the
 * property out through the base class's Variable. Text, Position and ToString therefore come from
 * DeclareVariableStatement. Unlike the parameter declaration, building it leaves the property
 * unchanged.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    /// <summary>
    /// プロパティを宣言するステートメント
    /// </summary>
    public sealed class PropertyDeclareStatement : DeclareVariableStatement
    {
        private PProperty variable;
        private IPhrase[] phrases;

        /// <summary>
        /// プロデルのプロパティ宣言ステートメントを作ります
        /// </summary>
        /// <param name="variable">対象プロパティ</param>
        /// <param name="phrases">この宣言に使われたトークン</param>
        internal PropertyDeclareStatement(PProperty variable, params IPhrase[] phrases)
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
