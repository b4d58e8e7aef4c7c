namespace App.Core
{
    /// <summary>
    /// What a network resource is shown as (NETRESOURCE dwDisplayType, the RESOURCEDISPLAYTYPE_*
    /// constants).
    /// </summary>
    internal enum JobState
    {
        /// <summary>RESOURCEDISPLAYTYPE_DOMAIN: a domain.</summary>
        Pending = 1,
        /// <summary>RESOURCEDISPLAYTYPE_SERVER: a computer.</summary>
        Queued = 2,
        /// <summary>RESOURCEDISPLAYTYPE_SHARE: a shared folder or printer.</summary>
        Started = 3,
    }
}
