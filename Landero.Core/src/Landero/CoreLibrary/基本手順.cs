/*
 * Declares a stateless class implementing four interfaces, with no behavior of its own.
 */
namespace Landero.CoreLibrary
{
	public class 基本手順 :
		ILanderoGlobalClass,
		ILanderoStaticClass,
		ILanderoClass,
		ISetHost
	{
		#region ISetHost メンバー
		/// <summary>
		/// The host argument is discarded, so nothing is stored.
		/// </summary>
		public void SetHost(IreHost host) { }
		#endregion
	}
}
