namespace YoutubeSave{
public partial class メイン種類
{
  /// <summary>
  /// Shows an exception nobody handled (hooked by the static constructor); the same handler the
  /// compiled programs 001 and 002 carry.
  /// </summary>
  private static void HandleException(object o, System.UnhandledExceptionEventArgs e)
  {
    System.Exception exception = (System.Exception)e.ExceptionObject;
    Landero.RuntimeHelper.SetHandlerException(exception);
  }
}
}
