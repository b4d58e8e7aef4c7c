/*
 * Pairs one emitted IL local, held in the inherited BoxLocal, with a single phrase.
 */
using System.Reflection.Emit;
using Landero.Model.Phrase;

namespace Landero.Compiler
{
    public class VarNameBoxInfoSingle : VarNameBoxInfo
    {
        internal IPhrase Phrase;

        public VarNameBoxInfoSingle(LocalBuilder localBuilder, IPhrase phrase)
        {
            BoxLocal = localBuilder;
            Phrase = phrase;
        }
    }
}
