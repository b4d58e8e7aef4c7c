/*
 * Lists the kinds of parts that written-out code is split into. The members carry no explicit
 * values, so each takes its declaration position as its value, from Text as 0 up to LineNumber as
 * 25.
 */
namespace Landero.Model
{
    /// <summary>
    /// コードを書き出すときの各部分の種類です。書き出し先 (色付け、整形、XML) が部分ごとに扱いを変えます。
    /// </summary>
    public enum CodePartsType
    {
        Text,
        Keyword,
        Function,
        Property,
        Parameter,
        TypeName,
        CustomType,
        VariableTag,
        String,
        CharacterEscape,
        SingleQuotation,
        Comment,
        Annotation,
        Label,
        Let,
        Linq,
        Merge,
        ProcessingResult,
        Url,
        CodeMarkUp,
        MarkUpDeclaration,
        MarkUpName,
        IndentSpace,
        NewLine,
        BreakLine,
        LineNumber,
    }
}
