/*
 * Routes Landero debugger output to the console: text goes to standard output, errors to standard
 * error, and the break, status, scope and finish hooks do nothing.
 */
using Landero.Debugger;

namespace ConsoleDebugging {
	public class ConsoleDebugger : ILanderoDebugger {
		public ConsoleDebugger() { }
		public void Write(string text) { System.Console.Write(text); }
		public void WriteLine(string text) { System.Console.WriteLine(text); }
		public bool Break(BreakRange breakPoint) { return true; }
		public void UpdateStatus() { }
		public void Finish() { }
		public BreakResult Error(string message, int code) {
			var originalColor = System.Console.ForegroundColor;
			// A row of dashes as wide as the console buffer sets each error apart.
			System.Console.Error.Write(new string('-', System.Console.BufferWidth));
			System.Console.Error.WriteLine("エラー:" + message);
			System.Console.ForegroundColor = originalColor;
			// Returning Continue tells the runtime to continue after the error.
			return BreakResult.Continue;
		}
		public void SetScope(InspectorScope scope) { }
	}
}
