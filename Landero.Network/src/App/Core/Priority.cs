namespace App.Core
{
    /// <summary>
    /// The kind of resource a WNetOpenEnum walk lists (NETRESOURCE dwType, the RESOURCETYPE_*
    /// constants).
    /// </summary>
    internal enum Priority
    {
        /// <summary>RESOURCETYPE_ANY: disk and print resources alike.</summary>
        Any = 0,
    }
}
