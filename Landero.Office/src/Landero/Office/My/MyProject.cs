using Microsoft.VisualBasic.ApplicationServices;

namespace Landero.Office.My
{
    /// <summary>
    /// VB's My.MyProject of this library: My.Application, whose Info describes the running
    /// program's assembly.
    /// </summary>
    internal static class MyProject
    {
        internal static ApplicationBase Application { get; } = new ApplicationBase();
    }
}
