/// <summary>
/// A second hidden string table that the code model and the library call. Neither its class nor
/// its bytes are in this project, so each accessor yields the marker of its name, made in
/// Resources.StringTable.Marker.
/// </summary>
internal static class oa
{
    internal static class ph
    {
        internal static string Bx() { return Resources.StringTable.Marker("oa.ph.Bx"); }
        internal static string bz() { return Resources.StringTable.Marker("oa.ph.bz"); }
        internal static string dD() { return Resources.StringTable.Marker("oa.ph.dD"); }
        internal static string gH() { return Resources.StringTable.Marker("oa.ph.gH"); }
        internal static string hT() { return Resources.StringTable.Marker("oa.ph.hT"); }
        internal static string ht() { return Resources.StringTable.Marker("oa.ph.ht"); }
        internal static string hU() { return Resources.StringTable.Marker("oa.ph.hU"); }
    }

    internal static class pi
    {
        internal static string bz() { return Resources.StringTable.Marker("oa.pi.bz"); }
    }
}
