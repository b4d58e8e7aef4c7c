using System;

namespace Landero.TypeModel
{
    /// <summary>
    /// プロデュア上では扱えない命令をこのクラスで代理実行できる場合あります。
    /// </summary>
    public class RdrILSupport
    {
        /// <summary>
        /// System.Math.DivRem のプロダイアポートです。
        /// </summary>
        /// <param name="value"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        public static int DivRem(int value, int right)
        {
            int xright;
            // Only the quotient is returned and the remainder is discarded; right == 0 throws
            // DivideByZeroException.
            value = Math.DivRem(value, right, out xright);
            return value;
        }
    }
}
