/*
 * Passes the variable, its position in the argument list and its phrases straight to
 * UserSingleParameter and adds no behaviour of its own.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 引数の並びに書かれた、位置で受け取る仮引数です。
    /// </summary>
    public class ProcedureExtendSingleParameter : UserSingleParameter
    {
        public ProcedureExtendSingleParameter(PArgVariable variable, int index, IPhrase[] phrases)
            : base(variable, index, phrases)
        {
        }
    }
}
