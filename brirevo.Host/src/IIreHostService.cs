namespace Landero
{
    /// <summary>
    /// ホストに格納するサービスであることを示します。
    /// </summary>
    public interface IIreHostService
    {
    }
}
