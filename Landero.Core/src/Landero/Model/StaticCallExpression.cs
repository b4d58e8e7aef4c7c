/*
 * Carries a procedure call whose target was settled at parse time: the 手順定義 given to the
 * constructor is returned unchanged by MethodInfo, and the phrase type is always StaticCall.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 解析時に呼び出す手順が一つに決まった手順呼び出し式です。
    /// </summary>
    public class StaticCallExpression : ProcedureCallExpression
    {
        private readonly 手順定義 methodInfo;

        internal StaticCallExpression(IPrototypeExpression expression, 手順定義 methodInfo)
            : base(expression)
        {
            this.methodInfo = methodInfo;
        }

        public override 手順定義 MethodInfo
        {
            get { return methodInfo; }
        }

        public override PhraseTypes PhraseType
        {
            get { return PhraseTypes.StaticCall; }
        }
    }
}
