/*
 * Defines one method through which a component receives an IreHost.
 */
using Landero.RuntimeModel;
namespace Landero.CoreLibrary
{
	/// <summary>
	/// ホストプロパティを設定できる部品
	/// </summary>
	public interface ISetHost
	{
		void SetHost(IreHost host);
	}
}
