/*
 * Holds Reflection.Emit handles for the compiler: an abstract slot wrapping one LocalBuilder, a
 * subclass pairing it with an IPhrase, and a struct grouping two locals with a field.
 */
using System.Reflection.Emit;
using Landero.Model.Phrase;


namespace Landero.Compiler
{
    #region impl class
    internal class PhraseLocal : LocalSlot
    {
        internal IPhrase Phrase;
        /// <summary>
        /// Assigns the inherited Local field directly, since the abstract base declares no
        /// constructor.
        /// </summary>
        public PhraseLocal(LocalBuilder local, IPhrase phrase)
        {
            Local = local;
            Phrase = phrase;
        }
    }
    #endregion

    #region CompilerHandles
    internal struct CompilerHandles
    {
        public LocalBuilder EntryLocal;
        public LocalBuilder ExitLocal;
        public FieldBuilder StorageField;
    }
    #endregion

    #region LocalSlot
    internal abstract class LocalSlot
    {
        public LocalBuilder Local;
    }
    #endregion
}
