using System;
using Landero;

internal partial class MainClass
{
	/// <summary>
	/// Shows an exception nobody handled (hooked by the static constructor); the same handler the
	/// compiled programs 001 and 002 carry.
	/// </summary>
	private static void HandleException(object a, UnhandledExceptionEventArgs b)
	{
		Exception exception = (Exception)b.ExceptionObject;
		RuntimeHelper.SetHandlerException(exception);
	}
}
