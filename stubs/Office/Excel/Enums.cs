// Stand-in for Microsoft Office's Excel COM object model: the enumerations Landero.Office passes
// to it. Values only need to be distinct and to read back as written.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlLineStyle
    {
        xlLineStyleNone = 0,
        xlContinuous = 1,
        xlDash = 2,
        xlDashDot = 3,
        xlDashDotDot = 4,
        xlDot = 5,
        xlDouble = 6,
        xlSlantDashDot = 7
    }

    public enum XlBorderWeight
    {
        xlHairline = 1,
        xlThin = 2,
        xlMedium = 3,
        xlThick = 4
    }

    public enum XlBordersIndex
    {
        xlEdgeLeft = 1,
        xlEdgeTop = 2,
        xlEdgeRight = 3,
        xlEdgeBottom = 4,
        xlInsideVertical = 5,
        xlInsideHorizontal = 6
    }

    public enum XlUnderlineStyle
    {
        xlUnderlineStyleNone = 0,
        xlUnderlineStyleSingle = 1,
        xlUnderlineStyleDouble = 2
    }

    /// <summary>
    /// Alignments Landero.Office writes to HorizontalAlignment and VerticalAlignment.
    /// </summary>
    public enum Constants
    {
        xlNone = 0,
        xlLeft = 1,
        xlCenter = 2,
        xlRight = 3,
        xlTop = 4,
        xlBottom = 5
    }

    /// <summary>
    /// The horizontal alignment 標準 writes; its value stays apart from Constants.
    /// </summary>
    public enum XlHAlign
    {
        xlHAlignGeneral = 6
    }

    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }

    public enum XlSortOrder
    {
        xlAscending = 1,
        xlDescending = 2
    }

    /// <summary>
    /// xlSortColumns reorders rows top to bottom by a key column; xlSortRows reorders columns
    /// left to right by a key row.
    /// </summary>
    public enum XlSortOrientation
    {
        xlSortColumns = 1,
        xlSortRows = 2
    }

    public enum XlSortMethod
    {
        xlPinYin = 1
    }

    public enum XlSortDataOption
    {
        xlSortNormal = 0
    }

    public enum XlYesNoGuess
    {
        xlNo = 2,
        xlYes = 1
    }

    public enum XlSearchDirection
    {
        xlNext = 1,
        xlPrevious = 2
    }

    public enum XlAutoFilterOperator
    {
        xlAnd = 1,
        xlOr = 2
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0,
        xlTypeXPS = 1
    }

    public enum XlCreator
    {
        xlCreatorCode = 1480803660
    }
}
