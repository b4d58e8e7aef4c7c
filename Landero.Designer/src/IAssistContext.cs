/*
 * Declares what an assistant can ask of the code editor: the current element, statement and
 * preceding phrases, the procedure, construct and local line number for a line, and selection
 * state.
 */
namespace Landero.Designer
{
    using Landero.Model;
    using Landero.Model.Phrase;

    public interface IAssistContext
    {
        ICodeElement GetCurrentElement();
        IStatement GetCurrentStatement();
        IPhrase[] GetPhrasesBefore();
        void GetElementFromLine(out Procedure currentProcedure, out Construct currentConstruct, out int localLineNo);

        string SelectedText { get; set; }
        int CompositionStart { get; set; }
        LanderoFile LanderoFile { get; }
    }
}
