/*
 * Lists the plugin packaging choices: none, all, or required plugins only.
 */
namespace Landero.Compiler
{
    public enum PluginPackaging
    {
        None,
        All,
        IncludeRequiredOnly,
        CopyFileRequiredOnly
    }
}
