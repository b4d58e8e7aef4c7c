/*
 * Plays a console tone for scripts, passing frequency in hertz and duration in milliseconds to
 * Console.Beep.
 */
using System;

namespace Landero.CoreLibrary
{
    [種類(DocUrl = "/core/beep.htm")]
    [説明("効果音の再生を行います。")]
    public class ビープ音 : ILanderoStaticClass, ILanderoClass
    {
        [自分("として")]
        public void 鳴らす([を()]int 周波数, [だけ()]int 長さ)
        {
            Console.Beep(周波数, 長さ);
        }
    }
}
