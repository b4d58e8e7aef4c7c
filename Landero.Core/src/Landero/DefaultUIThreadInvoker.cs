/*
 * Runs UI-thread actions directly on the calling thread and reports that no marshalling is ever
 * required.
 */
using System.Windows.Forms;

namespace Landero {
	public class DefaultUIThreadInvoker : IUIThreadInvoker, IIreHostService {
		public DefaultUIThreadInvoker() {
		}

		public bool InvokeRequired {
			get { return false; }
		}

		public object InvokeUIThread(InvokeControlHandler action) {
			return action.Invoke();
		}
	}
}
