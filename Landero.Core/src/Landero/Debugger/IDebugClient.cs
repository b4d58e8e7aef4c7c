/*
 * Callbacks a debugger front end implements to receive script output, breakpoint stops, completion
 * and errors.
 */
using System.Windows.Forms;
using Landero.RuntimeModel;

namespace Landero.Debugger
{
	public interface IDebugClient
	{
		void Write (string message);
		void WriteLine (string message);
		bool Break (BreakPoint breakPoint);
		void Finish();
		DialogResult Error (string message, int errorNumber);
	}
}
