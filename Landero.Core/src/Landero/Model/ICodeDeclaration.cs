namespace Landero.Model
{
	using Landero.Parser;

	/// <summary>
	/// コード要素でかつデータを宣言するコード要素を表します。
	/// </summary>
	public interface ICodeDeclaration : ICodeElement
	{
		/// <summary>
		/// 宣言された単語を取得・設定します。
		/// </summary>
		string Name
		{ get; set; }
		string Indent
		{ get; set; }

		MemberAccessTypes MemberAccess
		{ get; set; }

		/// <summary>
		/// 手順・名前空間・型の位置を取得・設定します。
		/// </summary>
		CodePosition Position
		{ get; set; }

		/// <summary>
		/// Converts a line number local to this declaration into a line number in the file.
		/// </summary>
		int GetLineNo( int localLineNo );
	}
}
