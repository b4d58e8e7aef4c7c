namespace Landero
{
    /// <summary>
    /// How plug-in methods are called: directly (Normal) or through the runtime's checked call
    /// (InRuntime).
    /// </summary>
    public enum SecurityPolicy
    {
        Normal = 0,
        InRuntime = 1,
    }
}
