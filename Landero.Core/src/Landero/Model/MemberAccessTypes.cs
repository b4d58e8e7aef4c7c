namespace Landero.Model
{
	/// <summary>
	/// 手順や変数にアクセス出来る人の範囲
	/// </summary>
	public enum MemberAccessTypes
	{
		/// <summary>
		/// 指定なし
		/// </summary>
		None,
		/// <summary>
		/// みんなが使用出来る
		/// </summary>
		Public,
		/// <summary>
		/// 外部から使用出来ない
		/// </summary>
		Private,
		/// <summary>
		/// 同じ名前空間内のみ
		/// </summary>
		Internal,
		/// <summary>
		/// 派生型においてのみ
		/// </summary>
		Protected,
		/// <summary>
		/// 変数の場合、手順内からしか参照出来ない
		///	型の場合、外部ファイルから参照出来ない。その上内部での型使用時に完全指定が必要
		/// </summary>
		Local
	}
}
