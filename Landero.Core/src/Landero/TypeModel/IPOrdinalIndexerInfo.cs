namespace Landero.TypeModel
{
	/// <summary>
	/// 序数添字を表すインターフェースです。
	/// </summary>
	[除外]
	public interface IPOrdinalIndexerInfo : IPPropertyInfo, IPMemberInfo, ILanderoClass
	{
		/// <summary>
		/// 序数添字に対して値を取得します。
		/// </summary>
		/// <param name="receiver"></param>
		/// <param name="index"></param>
		/// <param name="measureWord"></param>
		/// <returns></returns>
		object	GetOrdinalValue( ILanderoValue receiver , int index , string measureWord );
		/// <summary>
		/// 序数添字に対して値を設定します。
		/// </summary>
		/// <param name="receiver"></param>
		/// <param name="index"></param>
		/// <param name="measureWord"></param>
		/// <param name="value"></param>
		void	SetOrdinalValue( ILanderoValue receiver , int index , string measureWord , ILanderoValue value );
	}
}
