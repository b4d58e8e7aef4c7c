namespace Landero {
	/// <summary>
	/// 名前空間名などを構成する文字列を操作するインターフェイスです。
	/// </summary>
	public interface IPName {
		/// <summary>
		/// 文字列の指定された文字列が含まれているかどうかを示す値を返します。
		/// </summary>
		/// <param name="value">検出する文字列。</param>
		/// <returns>文字列の指定された文字列が含まれているかどうか。</returns>
		bool Contains(string value);
		/// <summary>
		/// 内容の文字数を取得します。
		/// </summary>
		int Length { get; }
		/// <summary>
		/// 文字列を取得します。
		/// </summary>
		string Text { get; }
		/// <summary>
		/// 指定位置の文字列を取得します。
		/// </summary>
		/// <param name="index">文字列の位置。</param>
		/// <returns>指定位置の文字列。</returns>
		string this[int index] { get; }
	}
}
