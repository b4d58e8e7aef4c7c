namespace Landero.TypeModel
{
	/// <summary>
	/// 名前空間を表すインターフェースです。
	/// </summary>
	public interface IPNamespace
	{
		/// <summary>
		/// 名前空間名を取得します。
		/// </summary>
		string	Name{get;}
		/// <summary>
		/// 名前の場所を取得します。
		/// </summary>
		string	Location{get;}
		/// <summary>
		/// 完全修飾名を取得します。
		/// </summary>
		string	FullName{get;}
		/// <summary>
		/// 型コレクションを取得します。
		/// </summary>
		PTypeCollection	Types{get;}
		/// <summary>
		/// この名前空間のアセンブリ参照をコレクションに追加します。
		/// </summary>
		/// <param name="reference"></param>
		void	AddToReference( ReferenceCollection reference );
	}
}
