/*
 * Returns the quotient of value divided by right and discards Math.DivRem's remainder.
 */
namespace Landero
{
    public class RdrILSupport
    {
        public static int DivRem(int value, int right)
        {
            int rem;
            value = System.Math.DivRem(value, right, out rem);
            return value;
        }
    }
}
