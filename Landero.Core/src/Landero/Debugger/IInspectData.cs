namespace Landero.Debugger
{
    /// <summary>
    /// A value as the debugger shows it in its inspector (a text or a list of children).
    /// </summary>
    public interface IInspectData
    {
    }
}
