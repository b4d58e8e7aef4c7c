using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 二重引用符で囲まれた句 (例: "名前") を表します。
    /// 変数名として使われたときは、その変数字句と結び付きます。
    /// </summary>
    public class DoubleQuotedPhrase : 囲い句, IExpressionPhrase
    {
        private 変数字句 variable;

        internal DoubleQuotedPhrase(括弧字句 start, IPhrase inner, 括弧字句 end)
            : base(start, new IPhrase[] { inner }, end)
        {
            // A quote holding only white space (" ") is that text, as "x" is the text x.
            if (ActualPhrase == null)
            {
                SetActualPhrase(new 文字列字句片(inner.Text, inner.Range));
            }
        }

        /// <summary>
        /// 囲まれた名前が指す変数の字句を結び付けます。句はそのまま置かれます。
        /// </summary>
        internal void SetVariable(変数字句 variableToken)
        {
            variable = variableToken;
        }

        /// <summary>
        /// 囲まれた名前が指す種類の字句を結び付けます。中身はその種類字句になります (型の表示に使われます)。
        /// </summary>
        internal void SetResolvedToken(種類字句 typeToken)
        {
            SetActualPhrase(typeToken);
        }

        /// <summary>
        /// 中身の句を取得します。変数と結び付いていればその変数字句です。
        /// </summary>
        public new IPhrase 中身
        {
            get
            {
                if (variable != null)
                {
                    return variable;
                }
                return base.中身;
            }
        }

        public override PType GetPType()
        {
            if (variable != null)
            {
                return variable.GetPType();
            }
            return base.GetPType();
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.DoubleQuotedPhrase; }
        }
    }
}
