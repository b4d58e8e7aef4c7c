using System;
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

		/// <summary>省略可能な助詞を持つ手順定義があるかどうかを取得します。</summary>
		internal bool HasDefaultParticle
		{
			get
			{
				foreach (var item in this)
				{
					if (item.HasDefaultParticle) return true;
				}
				return false;
			}
		}

		/// <summary>
		/// 呼び出しの原型にいちばんよく合う手順定義を一つ選びます。合うものが無いか、同じくらい合うものが複数なら
		/// procedure は null、状態は Mismatch です。
		/// </summary>
		internal MatchCandidate FindOverload(IProcedurePrototype prototype, out 手順定義 procedure)
		{
			List<int> best = Matches(prototype, prototype.ReceiverType);
			MatchCandidate none = default(MatchCandidate);
			none.State = MatchState.Mismatch;
			if (best.Count == 1)
			{
				procedure = this[best[0]];
				// A plug-in's procedure on a receiver typed only at run time (ホットキー's 登録 for 「値を登録する」 in a loop) is
				// chosen then when a script's procedure fits too (【点】を登録する手順, which was never run: the call was bound to the plug-in's).
				// A receiver written before ： (「品：小計を計算したもの」 on a loop's element) fits a script 種類's procedure when it holds
				// one: the call is left unbound, as when no plug-in has its verb (シート's 計算 was bound: #118, Landero.Office in x_full.exe).
				ISelfComplement self = procedure.FindReceiverComplement();
				bool receiverCall = prototype is Landero.Model.レシーバ呼出句;
				if (procedure is 外部手順定義 && self != null && prototype.Contains(self) && PType.IsIndefinite(prototype.GetReceiverType(self))
					&& Exists(o => !(o is 外部手順定義) && !o.IsAbstract && o.MatchLenient(prototype, receiverCall ? o.DeclaringType : prototype.ReceiverType).IsMatched()))
				{
					procedure = null;
					none.State = receiverCall ? MatchState.Mismatch : MatchState.Match;
					return none;
				}
				return procedure.MatchPrototype(prototype, prototype.ReceiverType);
			}
			procedure = null;
			return none;
		}

		/// <summary>
		/// .NET の形の呼び出しの引数の種類に合う手順定義を選びます。ぴったり合うものを先に、無ければ最初に合うものです。
		/// hasConstructor でなければ生成の手順は選びません。
		/// </summary>
		internal static bool TryGetMethodInfoSimple(手順定義[] overloads, Landero.Model.IPhrase[] parameters, bool hasConstructor, out 手順定義 selected)
		{
			var types = new PType[parameters.Length];
			for (int i = 0; i < parameters.Length; i++)
			{
				types[i] = parameters[i].GetPType();
			}
			selected = null;
			foreach (var item in overloads)
			{
				if (item.IsCreateMethod && !hasConstructor) continue;
				MatchState state = item.MatchArgumentTypes(types).State;
				if (state == MatchState.PerfectMatch)
				{
					selected = item;
					return true;
				}
				if (state != MatchState.Mismatch && selected == null)
				{
					selected = item;
				}
			}
			return selected != null;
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
			var own = new List<int>();
			MatchCandidate best = default(MatchCandidate);
			best.State = MatchState.None;
			for (int i = 0; i < Count; i++)
			{
				if (this[i].IsAbstract) continue;
				MatchCandidate candidate = this[i].MatchLenient(prototype, receiverType);
				if (!candidate.IsMatched()) continue;
				if (!(this[i] is 外部手順定義)) own.Add(i);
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
			// A plug-in's abstract method and its override (配列形's and 配列<T>'s 小さい順に並べ替える) are one procedure: the override is kept.
			var tied = result.ToArray();
			result.RemoveAll(i => this[i] is 外部手順定義 && ((外部手順定義)this[i]).MethodInfo.IsAbstract
				&& Array.Exists(tied, j => this[j] is 外部手順定義 && j != i && ((外部手順定義)this[j]).MethodInfo.GetBaseDefinition() == ((外部手順定義)this[i]).MethodInfo));
			// A type's procedure gives way to a tied one of a type derived from it (ウィンドウ's 表示 and ウィンドウ部品's), and one a
			// plug-in type takes from its [種類(typeof(テキストベース))] class to the type's own (書式付きテキスト's 保存 and テキストベース's).
			result.RemoveAll(i => Array.Exists(tied, j => this[i].DeclaringType.IsSuperClassOf(this[j].DeclaringType)
				|| ReferenceEquals(this[i].DeclaringType, this[j].DeclaringType) && IsTakenFromExtraType(this[i]) && !IsTakenFromExtraType(this[j])));
			// A plug-in's procedure taking an array where the call gives a number gives way to a tied one taking its element there
			// (リストボックス's 加える of string[] and of string: was #117).
			result.RemoveAll(i => Array.Exists(tied, j => TakesArrayOf(this[i], this[j], prototype)));
			// A script's procedure that fits a call written with no receiver is chosen over a plug-in's taking none from it (【曲】を再生する手順
			// over 効果音's 再生: 「5を再生する」 was #117 between the two, 「「春」を再生する」 went to 効果音's; 「再生機：…を再生する」 is プレーヤ's).
			if (own.Count != 0 && receiverType == null && result.Exists(i => this[i] is 外部手順定義 && (this[i].FindReceiverComplement() == null || !prototype.Contains(this[i].FindReceiverComplement()))))
				return GetMostMatch(this, prototype, receiverType, own);
			return result;
		}

		private static bool TakesArrayOf(手順定義 array, 手順定義 element, IProcedurePrototype prototype)
		{
			var a = (array as 外部手順定義)?.MethodInfo.GetParameters();
			var e = (element as 外部手順定義)?.MethodInfo.GetParameters();
			return a != null && e != null && a.Length == e.Length && !Array.TrueForAll(a, p => p.ParameterType == e[p.Position].ParameterType)
				&& Array.TrueForAll(a, p => p.ParameterType == e[p.Position].ParameterType || p.ParameterType.GetElementType() == e[p.Position].ParameterType)
				&& Array.TrueForAll(array.Complements, c => !(c is 実補語定義 && ((実補語定義)c).ManagedValueType?.IsArray == true) || PType.IsNumber(prototype.GetParameterType(c)));
		}

		private static bool IsTakenFromExtraType(手順定義 procedure)
		{
			return procedure is 外部手順定義 && ((外部手順定義)procedure).MethodInfo.DeclaringType != procedure.DeclaringType.ManagedType;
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
				MatchCandidate candidate = overloads[i].MatchLenient(prototype, receiverType);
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
