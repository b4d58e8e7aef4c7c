// Stand-in for Microsoft Office's shared type library (office.dll, Microsoft.Office.Core):
// the tri-state value Office uses for its true/false properties.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// COM's true is -1, so msoTrue is -1 and msoFalse 0; msoCTrue is the C-style 1.
    /// </summary>
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateToggle = -3,
        msoTriStateMixed = -2
    }
}
