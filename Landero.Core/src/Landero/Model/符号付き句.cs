/*
 * A sign prefix applied to an expression, implementing IPhrase directly rather than through
 * PhraseBase. Text and Range come from the prefix and the expression only. The type follows the
 * expression, except where a minus sign meets a variant type.
 */
using Landero.TypeModel;
using Landero.CoreLibrary;

namespace Landero.Model
{

    /// <summary>
    /// 数値を表す式
    /// 「+」又は「-」の後に数字が続くもの
    /// 例（数値部分のみ）：
    /// "+3"
    /// "-3"
    /// </summary>
    public class 符号付き句 :
		IPhrase,
        IStatement
    {
        public readonly IPhrase Prefix;
        public readonly IPhrase Expr;

        internal 符号付き句(IPhrase prefix, IPhrase pmn, params IPhrase[] phrases)
        {
            this.Prefix = prefix;
            this.Expr = pmn;
            this.Phrases = phrases;
        }

        public virtual string ActualText
        {
            get { return this.Text; }
        }

        public string DisplayText
        {
            get { return this.Text; }
        }

        public string Text
        {
            get { return PPhrase.ToString(Prefix, Expr); }
        }

        public int TextLength
        {
            // The length of the range spanned by the prefix and the expression.
            get { return this.Range.Length; }
        }

        public CodeRange Range
        {
            get { return PPhrase.GetRange(Prefix, Expr); }
        }

        public PhraseTypes PhraseType
        {
            get { return PhraseTypes.符号付き句; }
        }

        /// <summary>
        /// 負の符号 (減算の記号) が付いているかどうかを取得します。
        /// </summary>
        public bool IsNegative
        {
            // True exactly when the prefix is the subtraction operator; any other prefix counts as
            // positive.
            get { return this.Prefix.PhraseType == PhraseTypes.減算演算子; }
        }

        public PType GetPType()
        {
            PType p = this.Expr.GetPType();
            // Example: "-x" with x of variant type gives 倍浮動小数.DeclaredType. "+x" stays variant,
            // and "-3" keeps the expression's own type.
            if (this.Prefix.PhraseType == PhraseTypes.減算演算子 && PType.IsVariant(p))
            {
                p = 倍浮動小数.DeclaredType;
            }
            return p;
        }

        /// <summary>
        /// 正しく字句の内容を文字化するものです。
        /// </summary>
        public override string ToString()
        {
            return string.Format(Strings.Properties.Plus, Text, GetType().Name);
        }

        /// <summary>
        /// 全ての字句
        /// </summary>
        public readonly IPhrase[] Phrases;
    }
}
