using System.Collections.Generic;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// スタックのデータ構造を持ったオブジェクトです。最後に入れた要素から取り出されます。
	/// The members follow 優先度キュー's.
	/// </summary>
	public class スタック<T> : ILanderoClass
	{
		Stack<T> store = new Stack<T>();

		/// <summary>
		/// スタックの先頭（次に取り出される要素）を確認します。空のときは既定値です。
		/// </summary>
		public T 先頭
		{
			get => store.Count == 0 ? default(T) : store.Peek();
		}

		/// <summary>
		/// スタックの要素数を確認します。
		/// </summary>
		public int 要素数
		{
			get => store.Count;
		}

		/// <summary>
		/// スタックの全部の内容を、取り出される順に取得します。
		/// </summary>
		public T[] 全要素
		{
			get => store.ToArray();
		}

		/// <summary>
		/// スタックに要素を入れます。
		/// </summary>
		[自分へ]
		[動詞("入れる")]
		public void 入れる([を] T 内容)
		{
			store.Push(内容);
		}

		/// <summary>
		/// スタックの先頭にある要素を取り出します。空のときは既定値です。
		/// </summary>
		[自分から]
		[動詞("取り出す")]
		public T 取り出す()
		{
			return store.Count == 0 ? default(T) : store.Pop();
		}

		/// <summary>
		/// スタック内のすべてを消します。
		/// </summary>
		[自分を]
		[動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			store.Clear();
		}
	}
}
