using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// 動詞語を所有するインターフェースです。
	/// </summary>
	public interface IVerbTokenOwner
	{
		/// <summary>
		/// 動詞字句を取得します。
		/// </summary>
		動詞字句	動詞字句{get;}
		/// <summary>
		/// 動詞語を取得します。
		/// </summary>
		動詞語	PVerb{get;}

	}
}
