using Landero.Debugger;
using System.Runtime.CompilerServices;
using UBF.RDR;
namespace Landero
{
	/// <summary>
	/// Adapts a remote debugger to the host's output, error, close and break services by forwarding
	/// each call to it.
	/// </summary>
	public class GeneratedDebuggerHelper : IMessageNotifier, IIreHostService, IMessagePrinter, IRdrHostWatcherService, IDebugBreakService
	{
		private ILanderoDebuggerEx remote;
		public GeneratedDebuggerHelper(ILanderoDebuggerEx remote)
		{
			this.remote = remote;
		}
		public bool Write(string message)
		{
			this.remote.Write(message);
			// Reports success whatever the remote does with the text.
			return true;
		}
		public bool WriteLine(string message)
		{
			this.remote.WriteLine(message);
			return true;
		}
		public bool ShowError(string メッセージ)
		{
			((ILanderoDebugger)this.remote).Error(メッセージ, 900);
			return true;
		}
		/// <summary>
		/// Nothing is forwarded for Clear.
		/// </summary>
		public void Clear()
		{
		}
		public void Close()
		{
			this.remote.Finish();
		}
		public bool Break(BreakRange breakRange)
		{
			// The remote's answer decides the break result.
			return this.remote.Break(breakRange);
		}
	}
}
