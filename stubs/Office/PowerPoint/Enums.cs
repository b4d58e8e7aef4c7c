// Stand-in for Microsoft Office's PowerPoint COM object model: the enumerations Landero.Office
// passes to it.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpAlertLevel
    {
        ppAlertsNone = 1,
        ppAlertsAll = 2
    }

    /// <summary>
    /// Only blank is declared here, while PowerPoint's PpSlideLayout defines many more layouts.
    /// </summary>
    public enum PpSlideLayout
    {
        ppLayoutBlank = 12
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11
    }

    public enum PpFixedFormatType
    {
        ppFixedFormatTypeXPS = 1,
        ppFixedFormatTypePDF = 2
    }

    public enum PpFixedFormatIntent
    {
        ppFixedFormatIntentScreen = 1
    }

    public enum PpPrintHandoutOrder
    {
        ppPrintHandoutVerticalFirst = 1
    }

    public enum PpPrintOutputType
    {
        ppPrintOutputSlides = 1
    }

    public enum PpPrintRangeType
    {
        ppPrintAll = 1
    }
}
