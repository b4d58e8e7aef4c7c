/*
 * Lets callers look up the phrase bound to a particle and check whether a given complement is
 * present.
 */
using Landero.Model;

namespace Landero.TypeModel
{
    /// <summary>
    /// 助詞ごとの補語の句を持つ文や式を表します。
    /// </summary>
    public interface IComplementOwner
    {
        bool TryGetPhrase(IPParticle particle, out IPhrase phrase);

        bool Contains(IComplement complement);
    }
}
