namespace Landero.Debugger {
    /// <summary>
    /// Adapter passing host output, errors, completion and break requests through to the debugger
    /// given at construction.
    /// </summary>
    public class GeneratedDebuggerHelper
        : IMessageNotifier, IIreHostService, IMessagePrinter, IRdrHostWatcherService{
        private ILanderoDebuggerEx Debugger;
        /// <summary>
        /// Host から ILanderoDebuggerEx を実装したオブジェクトを受け取り、
		/// GeneratedDebuggerHelper を作成します。
        /// </summary>
        public GeneratedDebuggerHelper(ILanderoDebuggerEx debugger) {
            // Every method below calls through this field, so a null debugger fails on first use,
            // not here.
            Debugger = debugger;
        }
        /// <summary>
        /// Host からのメッセージを出力します
        /// </summary>
        /// <param name="message">出力する文字列</param>
        /// <returns>常に true</returns>
        public bool Write(string message) {
            Debugger.Write(message);
            return true;
        }
        /// <summary>
        /// Host からのメッセージを出力します
        /// </summary>
        /// <param name="message">出力する文字列</param>
        /// <returns>常に true</returns>
        public bool WriteLine(string message) {
            Debugger.WriteLine(message);
            return true;
        }
        /// <summary>
        /// エラーをデバッガに通知します。
        /// </summary>
        /// <param name="メッセージ">発生したエラーの説明</param>
        public bool ShowError(string メッセージ) {
            // Every error from the host is reported with the fixed code 900.
            Debugger.Error(メッセージ, 900);
            return true;
        }

        /// <summary>
        /// Intentionally does nothing and forwards nothing to the debugger.
        /// </summary>
        public void Clear() {
        }
        /// <summary>
        /// デバッガに終了を通知します。
        /// </summary>
        public void Close() {
            Debugger.Finish();
        }

        public bool Break(BreakRange breakRange) {
            // The debugger's answer is returned as is, unlike Write and ShowError, which always
            // return true.
            return Debugger.Break(breakRange);
        }
    }
}
