/*
 * Declares what a host editor can do with a typing assistant: show, hide, enable, step backward or
 * forward, accept, clear, and offer it command keys first.
 */
namespace Landero.Designer
{
    using Landero.Model.Phrase;
    using System.Windows.Forms;

    public interface ITypingAssistant
    {
        bool Accept();
        void Clear();
        int[] GetStatics(bool clear);
        void GoBackward();
        void GoForward();
        void Hide();
        void Show();

        bool DoProcessCmdKey(ref Message m, Keys keyData);

        bool Enabled { get; set; }
        bool Visible { get; set; }
    }
}
