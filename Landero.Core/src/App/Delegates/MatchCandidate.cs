using Landero.TypeModel;

namespace App.Delegates
{
	/// <summary>
	/// Ranking record for one candidate definition while resolving which definition a call refers
	/// to.
	/// </summary>
	internal struct MatchCandidate
	{
		internal MatchState State;

		internal int Weight;

		internal int Order;

		internal bool HasPriority;

		internal bool IsExcluded;

		internal bool IsPartial;

		/// <summary>An ordinal phrase of the call has the measure word of the candidate's ordinal complement.</summary>
		internal bool HasOrdinal;

		/// <summary>Complements the call wrote a value of their type for (Matched), not one they convert (Positive).</summary>
		internal int Assignable;

		internal bool IsMatched()
		{
			return IsSuccessful(State);
		}

		internal static bool IsSuccessful(MatchState state)
		{
			return state == MatchState.Match || state == MatchState.PerfectMatch;
		}

		/// <summary>
		/// Criteria run in a fixed order: other mismatched, ordinal, exclusion, priority (equal states
		/// only), state, partial-ness, weight, order, assignable; reordering changes which tie-breaker decides.
		/// </summary>
		internal int CompareWith(MatchCandidate other)
		{
			MatchState otherState = other.State;
			// Returns 1 before any field of this is read, even when this is also a mismatch.
			if (otherState == MatchState.Mismatch)
			{
				return 1;
			}
			if (HasOrdinal != other.HasOrdinal)
			{
				return HasOrdinal ? 1 : -1;
			}
			if (other.IsExcluded != IsExcluded)
			{
				if (IsExcluded)
				{
					return 1;
				}
				if (other.IsExcluded)
				{
					return -1;
				}
			}
			if (this.State == otherState)
			{
				if (HasPriority && !other.HasPriority)
				{
					return -1;
				}
				if (other.HasPriority && !HasPriority)
				{
					return 1;
				}
			}
			// Only two Match or two PerfectMatch candidates fall through to the partial, weight
			// and order checks.
			switch (this.State)
			{
			case MatchState.PerfectMatch:
				switch (otherState)
				{
				case MatchState.Match:
					return 1;
				default:
					return -1;
				case MatchState.PerfectMatch:
					break;
				}
				break;
			case MatchState.Match:
				switch (otherState)
				{
				case MatchState.PerfectMatch:
					return -1;
				default:
					return -1;
				case MatchState.Match:
					break;
				}
				break;
			case MatchState.MissingOne:
				if (otherState == MatchState.MissingOne)
				{
					return 0;
				}
				return -1;
			default:
				if (otherState == MatchState.Mismatch)
				{
					return 0;
				}
				return -1;
			}
			if (IsPartial && !other.IsPartial)
			{
				return 1;
			}
			if (!IsPartial && other.IsPartial)
			{
				return -1;
			}
			if (this.Weight != other.Weight)
			{
				if (this.Weight > other.Weight)
				{
					return 1;
				}
				return -1;
			}
			// Equal weights are settled by Order, e.g. Order 2 against 5 gives -1.
			if (Order != other.Order)
			{
				if (Order > other.Order)
				{
					return 1;
				}
				return -1;
			}
			// Last, values of the parameters' types beat values converted (「キャンバス1へ「赤」で{80,40}を塗りつぶす」:
			// the Control へ and Point を, not the Point へ and Control を; was #117).
			if (Assignable != other.Assignable)
			{
				return Assignable > other.Assignable ? 1 : -1;
			}
			return 0;
		}

		public override string ToString()
		{
			return State.ToString();
		}
	}
}
