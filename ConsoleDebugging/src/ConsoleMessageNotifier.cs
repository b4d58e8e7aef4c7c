using Landero;

namespace ConsoleDebugging {
	/// <summary>
	/// The message notifier of console programs (the compiler's default MessageNotifierName): errors
	/// go to the console's error stream instead of a message box.
	/// </summary>
	public class ConsoleMessageNotifier : IMessageNotifier {
		/// <summary>
		/// There is no one to ask on the console, so the error is only written and true returned.
		/// </summary>
		public bool ShowError(string メッセージ) {
			System.Console.Error.WriteLine("エラー:" + メッセージ);
			return true;
		}
	}
}
