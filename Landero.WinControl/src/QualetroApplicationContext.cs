/*
 * Runs a WinForms message loop that ends through ExitThread when the script engine's finalize
 * action fires.
 */
using System.Windows.Forms;

namespace Landero
{
	public class QualetroApplicationContext : ApplicationContext
	{
		public QualetroApplicationContext( ScriptEngine engine )
		{
			engine.FinalizeAction = this.Engine_FinalizeAction;
		}

		internal void Run()
		{
			Application.Run( this );
		}

		private void Engine_FinalizeAction( ScriptEngine obj )
		{
			ExitThread();
		}
	}
}
