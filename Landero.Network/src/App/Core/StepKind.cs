namespace App.Core
{
    /// <summary>
    /// The scope of a WNetOpenEnum walk (NETRESOURCE dwScope, the RESOURCE_* constants).
    /// </summary>
    internal enum StepKind
    {
        /// <summary>RESOURCE_GLOBALNET: every resource on the network.</summary>
        Loading = 2,
    }
}
