using System.Collections.Generic;

namespace Landero.CoreLibrary
{
	/// <summary>
	/// キューのデータ構造を持ったオブジェクトです。先に入れた要素から取り出されます。
	/// The members follow 優先度キュー's.
	/// </summary>
	public class キュー<T> : ILanderoClass
	{
		Queue<T> store = new Queue<T>();

		/// <summary>
		/// キューの先頭（次に取り出される要素）を確認します。空のときは既定値です。
		/// </summary>
		public T 先頭
		{
			get => store.Count == 0 ? default(T) : store.Peek();
		}

		/// <summary>
		/// キューの要素数を確認します。
		/// </summary>
		public int 要素数
		{
			get => store.Count;
		}

		/// <summary>
		/// キューの全部の内容を、取り出される順に取得します。
		/// </summary>
		public T[] 全要素
		{
			get => store.ToArray();
		}

		/// <summary>
		/// キューに要素を並ばせます。
		/// </summary>
		[自分へ]
		[動詞("並ばせる")]
		public void 並ばせる([を] T 内容)
		{
			store.Enqueue(内容);
		}

		/// <summary>
		/// キューに要素を入れます。
		/// </summary>
		[自分へ]
		[動詞("入れる")]
		public void 入れる([を] T 内容)
		{
			store.Enqueue(内容);
		}

		/// <summary>
		/// キューの先頭にある要素を取り出します。空のときは既定値です。
		/// </summary>
		[自分から]
		[動詞("取り出す")]
		public T 取り出す()
		{
			return store.Count == 0 ? default(T) : store.Dequeue();
		}

		/// <summary>
		/// キュー内のすべてを消します。
		/// </summary>
		[自分を]
		[動詞("すべて消す", "クリア")]
		public void すべて消す()
		{
			store.Clear();
		}
	}
}
