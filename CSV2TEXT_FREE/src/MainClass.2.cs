using System;
using Landero;
partial class MainClass
{
  // Shows an exception nobody handled (hooked by the static constructor); the same handler the
  // compiled programs 001 and 002 carry.
  private static void HandleException(object a, UnhandledExceptionEventArgs b)
  {
    Exception e = (Exception)b.ExceptionObject;
    RuntimeHelper.SetHandlerException(e);
  }
}
