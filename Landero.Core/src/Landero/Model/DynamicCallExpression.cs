/*
 * Models a procedure call whose target is chosen only at run time. It passes the prototype
 * expression to the base call expression and keeps the candidate overloads, and it reports a
 * single method only when exactly one candidate remains.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 呼び出す手順が実行時まで決まらない手順呼び出し式です。候補の手順 (多重定義) を持ちます。
    /// </summary>
    public class DynamicCallExpression : ProcedureCallExpression
    {
        private readonly OverloadCollection overloads;

        internal DynamicCallExpression(IPrototypeExpression expression, OverloadCollection overloads)
            : base(expression)
        {
            this.overloads = overloads;
        }

        /// <summary>
        /// 候補の手順の一覧を取得します。
        /// </summary>
        public OverloadCollection Overloads
        {
            get { return overloads; }
        }

        /// <summary>
        /// 候補が一つに絞れていればその手順、そうでなければ null を返します。
        /// </summary>
        public override 手順定義 MethodInfo
        {
            get
            {
                // With zero candidates or with several, no method is fixed here, so anyone reading
                // MethodInfo must handle null.
                if (overloads.Count == 1)
                {
                    return overloads.FirstItem;
                }
                return null;
            }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.DynamicCall; }
        }
    }
}
