namespace Landero {
	/// <summary>
	/// オブジェクトの生成サービスを提供します。
	/// </summary>
	public interface ICreatorService : IIreHostService {
		/// <summary>
		/// 指定の名前でオブジェクトを生成します。
		/// </summary>
		/// <typeparam name="T">生成したいオブジェクトの型。</typeparam>
		/// <param name="名前">オブジェクトの名前。</param>
		/// <returns>指定の名前で生成したオブジェクト。</returns>
		T CreateObject<T>(PVariableName 名前) where T : ILanderoClass;
	}
}
