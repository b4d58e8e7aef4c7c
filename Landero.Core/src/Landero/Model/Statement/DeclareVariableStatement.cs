/*
 * Base of the declaration statements: each subclass supplies the declared variable and the phrases
 * it was written with. Text and Position are recomputed from those phrases on every read.
 */
using Landero.TypeModel;
using Landero.Model.Phrase;

namespace Landero.Model.Statement
{
    /// <summary>
    /// 変数を宣言するオブジェクトです
    /// </summary>
    public abstract class DeclareVariableStatement : IStatement, ICodeElement
    {
        internal abstract IPhrase[] Phrases
        {
            get;
        }
        internal abstract PVariable Variable
        {
            get;
        }

        #region IStatement メンバ

        public string Text
        {
            get
            {
                return PPhrase.ToString(this.Phrases);
            }
        }
        public CodePosition Position
        {
            get
            {
                return PPhrase.GetCodePosition(this.Phrases);
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{2}({0}):{1}", GetType().Name, Position.LineNo, Text);
        }
    }

}
