/*
 * Supplies the model's texts as strings made by Resources.StringTable.Marker. Each call passes a
 * key built from "Strings.", then the nested class name if there is one, then the member name. The
 * fields of the nested Properties and Common classes are computed once, when each nested class is
 * first initialized, and are then shared. The Get...Key methods call Marker again on every call.
 * Callers only read the values and pass nothing in.
 */
namespace Landero.Model
{
    /// <summary>
    /// Texts of the code model (phrase descriptions, parse error texts, separators).
    /// The class is not in this project and neither is its text: each entry yields the marker of its
    /// name, made in Resources.StringTable.Marker.
    /// </summary>
    internal static class Strings
    {
        /// <summary>
        /// Each readonly field is set once at type initialization from a key of the form
        /// "Strings.Properties." plus the field name. If a field is renamed without changing its
        /// key, the two no longer match.
        /// </summary>
        internal static class Properties
        {
            internal static readonly string CodeElementContainer = global::Resources.StringTable.Marker("Strings.Properties.CodeElementContainer");
            internal static readonly string CreatePhraseErrorInstance = global::Resources.StringTable.Marker("Strings.Properties.CreatePhraseErrorInstance");
            internal static readonly string GetPhraseErrorInstance = global::Resources.StringTable.Marker("Strings.Properties.GetPhraseErrorInstance");
            internal static readonly string GetPhraseErrorReason = global::Resources.StringTable.Marker("Strings.Properties.GetPhraseErrorReason");
            internal static readonly string InvalidCloseReason = global::Resources.StringTable.Marker("Strings.Properties.InvalidCloseReason");
            internal static readonly string InvalidCloseText = global::Resources.StringTable.Marker("Strings.Properties.InvalidCloseText");
            internal static readonly string NeverClosedReason = global::Resources.StringTable.Marker("Strings.Properties.NeverClosedReason");
            internal static readonly string NeverClosedText = global::Resources.StringTable.Marker("Strings.Properties.NeverClosedText");
            internal static readonly string NoIdentifierReason = global::Resources.StringTable.Marker("Strings.Properties.NoIdentifierReason");
            internal static readonly string NoIdentifierText = global::Resources.StringTable.Marker("Strings.Properties.NoIdentifierText");
            internal static readonly string PhraseBase = global::Resources.StringTable.Marker("Strings.Properties.PhraseBase");
            internal static readonly string Plus = global::Resources.StringTable.Marker("Strings.Properties.Plus");
        }

        /// <summary>
        /// Follows the same pattern as Properties with the "Strings.Common." prefix, and each key
        /// suffix matches its field name exactly, including the lower-case nu.
        /// </summary>
        internal static class Common
        {
            internal static readonly string EmptyStr = global::Resources.StringTable.Marker("Strings.Common.EmptyStr");
            internal static readonly string Tab = global::Resources.StringTable.Marker("Strings.Common.Tab");
            internal static readonly string WriteLine = global::Resources.StringTable.Marker("Strings.Common.WriteLine");
            internal static readonly string nu = global::Resources.StringTable.Marker("Strings.Common.nu");
        }

        /// <summary>
        /// Unlike the fields above, these methods return a fresh Marker result on each call rather
        /// than a cached value, and each key is "Strings." plus the method name with no nested
        /// class part.
        /// </summary>
        internal static string GetAfterKey() { return global::Resources.StringTable.Marker("Strings.GetAfterKey"); }
        internal static string GetDeclarationKey() { return global::Resources.StringTable.Marker("Strings.GetDeclarationKey"); }
        internal static string GetExceptionKey() { return global::Resources.StringTable.Marker("Strings.GetExceptionKey"); }
        internal static string GetGobaKey() { return global::Resources.StringTable.Marker("Strings.GetGobaKey"); }
        internal static string GetLongExceptionKey() { return global::Resources.StringTable.Marker("Strings.GetLongExceptionKey"); }
        internal static string GetNullTextKey() { return global::Resources.StringTable.Marker("Strings.GetNullTextKey"); }
        internal static string GetToKey() { return global::Resources.StringTable.Marker("Strings.GetToKey"); }
    }
}
