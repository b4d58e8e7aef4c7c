/*
 * Exposes the code model's named strings, such as statement help, for-loop wording,
 * exception-handling wording and messages, as static properties. Every getter calls
 * Resources.StringTable.Marker with the key "Properties.Resources." followed by that property's
 * own name. No result is cached, so each read makes a fresh call.
 */
namespace Landero.Properties
{
    /// <summary>
    /// The resources of the code model (statement help, loop particles, messages).
    /// The class is not in this project and neither is its text: each entry yields the marker of its
    /// name, made in Resources.StringTable.Marker.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// In every entry the key repeats the property name exactly, so renaming a property does
        /// not change its key. A new entry should follow the same spelling, because callers see
        /// only what Marker returns for that key.
        /// </summary>
        internal static string EndThen { get { return global::Resources.StringTable.Marker("Properties.Resources.EndThen"); } }
        /// <summary>
        /// The For文, for文 and forの entries are separate keys; numbered variants such as forの減らし方2
        /// are distinct entries, not alternate forms of one key.
        /// </summary>
        internal static string For文の回数 { get { return global::Resources.StringTable.Marker("Properties.Resources.For文の回数"); } }
        internal static string HelpOfAssignStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfAssignStatement"); } }
        internal static string HelpOfForStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfForStatement"); } }
        internal static string HelpOfIfStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfIfStatement"); } }
        internal static string HelpOfSubroutineCallStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfSubroutineCallStatement"); } }
        internal static string HelpOfSwitchStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfSwitchStatement"); } }
        internal static string HelpOfTryCatchStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.HelpOfTryCatchStatement"); } }
        internal static string NullArgumentInAssignStatement { get { return global::Resources.StringTable.Marker("Properties.Resources.NullArgumentInAssignStatement"); } }
        internal static string RaiseEvent文イベントパラメータPP { get { return global::Resources.StringTable.Marker("Properties.Resources.RaiseEvent文イベントパラメータPP"); } }
        /// <summary>
        /// The two System例外 entries are likewise independent keys looked up through Marker.
        /// </summary>
        internal static string System例外をキャッチ { get { return global::Resources.StringTable.Marker("Properties.Resources.System例外をキャッチ"); } }
        internal static string System例外を試行 { get { return global::Resources.StringTable.Marker("Properties.Resources.System例外を試行"); } }
        internal static string forの減らし方 { get { return global::Resources.StringTable.Marker("Properties.Resources.forの減らし方"); } }
        internal static string forの減らし方2 { get { return global::Resources.StringTable.Marker("Properties.Resources.forの減らし方2"); } }
        internal static string for文のになるまで { get { return global::Resources.StringTable.Marker("Properties.Resources.for文のになるまで"); } }
        internal static string for文のまで { get { return global::Resources.StringTable.Marker("Properties.Resources.for文のまで"); } }
        internal static string for文の増やし方 { get { return global::Resources.StringTable.Marker("Properties.Resources.for文の増やし方"); } }
        internal static string for文の増やし方2 { get { return global::Resources.StringTable.Marker("Properties.Resources.for文の増やし方2"); } }
        internal static string for文の配列 { get { return global::Resources.StringTable.Marker("Properties.Resources.for文の配列"); } }
        internal static string for文の間 { get { return global::Resources.StringTable.Marker("Properties.Resources.for文の間"); } }
        internal static string コンストラクタ内容 { get { return global::Resources.StringTable.Marker("Properties.Resources.コンストラクタ内容"); } }
    }
}
