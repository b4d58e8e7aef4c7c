using Landero.Model;

namespace Landero.TypeModel
{
	/// <summary>
	/// クラスのメンバーを表すインターフェースです。
	/// </summary>
	public interface IPMemberInfo
	{
		/// <summary>
		/// メンバー名を取得します。
		/// </summary>
		string Name { get; }
		/// <summary>
		/// メンバーの読みを取得します。
		/// </summary>
		string Yomigana { get; }
		/// <summary>
		/// メンバーの修飾子を取得します。
		/// </summary>
		AccessModifiers Modifier { get; }
		/// <summary>
		/// メンバーが定義されている型を取得します。
		/// </summary>
		PType DeclaringType { get; }
	}
}
