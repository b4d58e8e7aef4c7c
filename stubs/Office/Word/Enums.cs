// Stand-in for Microsoft Office's Word COM object model: the enumerations Landero.Office uses.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat
    {
        wdExportFormatPDF = 17,
        wdExportFormatXPS = 18
    }

    public enum WdReplace
    {
        wdReplaceNone = 0,
        wdReplaceOne = 1,
        wdReplaceAll = 2
    }

    /// <summary>
    /// An OLE colour (0xBBGGRR); automatic, the default, shows as black.
    /// </summary>
    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }

    /// <summary>
    /// 0 is no underline; Landero.Office writes -1 for underlined.
    /// </summary>
    public enum WdUnderline
    {
        wdUnderlineNone = 0
    }
}
