using System;

namespace App.Core
{
    /// <summary>
    /// How a network resource can be used (NETRESOURCE dwUsage, the RESOURCEUSAGE_* constants).
    /// </summary>
    [Flags]
    internal enum AccessFlags
    {
        /// <summary>RESOURCEUSAGE_CONTAINER: the resource holds others and can be enumerated.</summary>
        Write = 0x2,
        /// <summary>RESOURCEUSAGE_ALL: connectable, container and attached resources.</summary>
        Combined = 0x13,
    }
}
