using Landero.RuntimeModel;

namespace Landero.CoreLibrary
{
    public interface ILanderoClass : ISetHost
    {

    }
}
