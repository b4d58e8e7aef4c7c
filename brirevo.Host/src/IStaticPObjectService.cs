/*
 * Host service that returns the static object for a requested Landero class type.
 */
namespace Landero {
	public interface IStaticPObjectService : IIreHostService {
		/// <summary>
		/// 静的オブジェクトを取得します。
		/// </summary>
		T GetStaticObject<T>() where T : ILanderoClass;
	}
}
