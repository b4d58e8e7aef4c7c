using System.Collections.Generic;

namespace Landero.Debugger {
	/// <summary>
	/// BreakPoint のリストを表します。
	/// </summary>
	public class BreakPointCollection : List<BreakPoint> {
		/// <summary>
		/// 指定したファイルに関するブレークポイントを取り除きます。
		/// </summary>
		/// <param name="fullPath">削除するブレークポイントのあるファイルのフルパス</param>
		public void RemoveFile(string fullPath) {
			// Removes every entry whose FullPath matches exactly; an empty list or no match leaves
			// the list unchanged.
			for (int i = 0; i < Count; i++) {
				if (this[i].FullPath == fullPath){
					RemoveAt(i);
					// Step back so the item shifted into slot i is checked too; otherwise adjacent
					// matches would be skipped.
					i--;
				}
			}
		}
	}
}
