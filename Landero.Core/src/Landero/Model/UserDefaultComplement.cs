/*
 * Fixes the particle to PParticle.の and passes the argument variable and heading phrases unchanged
 * to ユーザ実補語定義.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 「の」で受け取る既定の仮引数 (連体の補語) です。
    /// </summary>
    public class UserDefaultComplement : ユーザ実補語定義, IAttributiveComplement
    {
        public UserDefaultComplement(PArgVariable variable, IPhrase[] phrases)
            : base(variable, PParticle.の, phrases)
        {
        }
    }
}
