/*
 * Marks a parameter declared with a compound particle; it adds nothing to its base definition
 * except its own phrase kind, so callers can tell it apart.
 */
using Landero.TypeModel;

namespace Landero.Model
{
    /// <summary>
    /// 複合助詞で受け取る仮引数です。呼び出しに書かれた句が、評価されないまま引数になります。
    /// </summary>
    public class ProcedureExtendParticleParameter : ユーザ実補語定義
    {
        public ProcedureExtendParticleParameter(PArgVariable variable, IPParticle particle, IPhrase[] phrases)
            : base(variable, particle, phrases)
        {
        }

        public override PhraseTypes PhraseType
        {
            // Reporting a distinct phrase kind is what separates this parameter from other
            // ユーザ実補語定義 instances.
            get { return PhraseTypes.ProcedureExtendParticleParameter; }
        }
    }
}
