using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// This interface is implenmeted by Landero's debugging host program to write the message to console.
    /// </summary>
    public interface IMessageLogger : IIreHostService
    {
        /// <summary>
        /// Writes the text without a line break; WriteLine ends the current line.
        /// </summary>
        void Write(string メッセージ);

        void WriteLine();
    }
}
