using System.Collections.Generic;

namespace Landero {
	/// <summary>
	/// 文字列一致判断・文字列リストを格納するインターフェイスです。
	/// </summary>
	public interface IPParticle {
		/// <summary>
		/// 文字列の指定された文字列が含まれているかどうかを示す値を返します。
		/// </summary>
		/// <param name="value">検出する文字列。</param>
		/// <returns>文字列の指定された文字列が含まれているかどうか。</returns>
		bool Contains(string value);
		/// <summary>
		/// 文字列の指定された文字列が含まれているかどうかを示す値を返します。
		/// </summary>
		/// <param name="key">検出する名前リスト。</param>
		/// <returns>文字列の指定された文字列が含まれているかどうか。</returns>
		bool Contains(IPParticle key);
		/// <summary>
		/// リストに名前一覧を追加します。
		/// </summary>
		void AddNamesTo(List<string> list);
		/// <summary>
		/// 文字列を取得します。
		/// </summary>
		string Text { get; }
	}
}
