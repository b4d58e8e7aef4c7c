namespace gain
{
    using System;
    using Landero;
    public partial class メイン種類
    {
        /// <summary>
        /// Shows an exception nobody handled (hooked by the static constructor); the same handler
        /// the compiled programs 001 and 002 carry.
        /// </summary>
        private static void HandleException(object sender, UnhandledExceptionEventArgs e)
        {
            var exception = (Exception)e.ExceptionObject;
            RuntimeHelper.SetHandlerException(exception);
        }
    }
}
