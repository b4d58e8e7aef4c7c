using System.Collections.Generic;
using App.Delegates;

namespace Landero.TypeModel
{
	/// <summary>
	/// 同じ動詞で呼ばれる手順定義（多重定義）の一覧です。
	/// </summary>
	public class OverloadCollection : List<手順定義>
	{
		/// <summary>最初の手順定義を取得します。空なら null です。</summary>
		public 手順定義 FirstItem
		{
			get { return Count == 0 ? null : this[0]; }
		}

		/// <summary>
		/// 名詞形（「の」の形）で呼ばれる動詞かどうかを取得します。最初の手順定義で決まります。
		/// </summary>
		internal bool IsNounForm
		{
			get { return Count != 0 && this[0].IsNounForm; }
		}

		/// <summary>同じ手順定義が含まれているかどうかを判定します。</summary>
		public bool ContainsOverload(手順定義 procedure)
		{
			foreach (var item in this)
			{
				if (ReferenceEquals(item, procedure)) return true;
			}
			return false;
		}

		/// <summary>
		/// 呼び出しの原型にいちばんよく合う手順定義の位置の一覧を返します。同じくらい合うものはすべて返します。
		/// </summary>
		internal List<int> Matches(IProcedurePrototype prototype, PType receiverType)
		{
			var result = new List<int>();
			MatchCandidate best = default(MatchCandidate);
			best.State = MatchState.None;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].IsAbstract) continue;
				MatchCandidate candidate = this[i].MatchPrototype(prototype, receiverType);
				if (!candidate.IsMatched()) continue;
				int r = result.Count == 0 ? 1 : candidate.CompareWith(best);
				if (r == 0)
				{
					result.Add(i);
				}
				else if (r > 0)
				{
					result.Clear();
					result.Add(i);
					best = candidate;
				}
			}
			return result;
		}

		/// <summary>
		/// 候補の位置の中から、呼び出しの原型にいちばんよく合う手順定義の位置の一覧を返します。同じくらい合うものはすべて返します。
		/// </summary>
		internal static List<int> GetMostMatch(IList<手順定義> overloads, IProcedurePrototype prototype, PType receiverType, List<int> candidates)
		{
			var result = new List<int>();
			MatchCandidate best = default(MatchCandidate);
			foreach (int i in candidates)
			{
				MatchCandidate candidate = overloads[i].MatchPrototype(prototype, receiverType);
				int r = result.Count == 0 ? 1 : candidate.CompareWith(best);
				if (r == 0)
				{
					result.Add(i);
				}
				else if (r > 0)
				{
					result.Clear();
					result.Add(i);
					best = candidate;
				}
			}
			return result;
		}

		/// <summary>
		/// 呼び出しの原型の補語を持つ手順定義の一覧を返します。どれも合わなければすべてを返します。
		/// </summary>
		internal OverloadCollection Matches(IProcedurePrototype prototype)
		{
			var result = new OverloadCollection();
			foreach (var item in this)
			{
				if (item.MatchesFormalComplements(prototype))
				{
					result.Add(item);
				}
			}
			if (result.Count == 0)
			{
				result.AddRange(this);
			}
			return result;
		}
	}
}
