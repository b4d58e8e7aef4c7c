using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// 補語を定義します。実補語の定義と言います。補語の名前の後に付く述語（係助詞など）も定義します。
	/// </summary>
	public interface 実補語定義型 : IComplement, ILanderoClass
	{
		/// <summary>
		/// 補語の名前の後に付く述語（係助詞など）を取得します。
		/// </summary>
		IPParticle	Particle{get;}
		/// <summary>
		/// Producire における型を取得します。
		/// </summary>
		PType		ParamType{get; }	

	}

}
