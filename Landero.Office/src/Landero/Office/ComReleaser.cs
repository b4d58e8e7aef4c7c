/*
 * Releases a COM object completely by calling Marshal.ReleaseComObject until its reference count
 * reaches zero. Any exception is recorded in and cleared from the Visual Basic project error
 * state, and the caller's variable is always set to null.
 */
using System;

namespace Landero.Office
{
    internal static class ComReleaser
    {
        internal static void ReleaseObject(ref object obj)
        {
            try
            {
                if (obj != null && System.Runtime.InteropServices.Marshal.IsComObject(obj))
                {
                    int remaining;
                    // ReleaseComObject returns the remaining count, so a wrapper held three times
                    // takes three passes before the loop stops at zero.
                    do
                    {
                        remaining = System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                    }
                    while (remaining > 0);
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
            finally
            {
                // Runs even after a caught exception, so the caller's reference is cleared whether
                // or not the release succeeded.
                obj = null;
            }
        }
    }
}
