/*
 * Scope frame bound to a target object. When TargetObject is set, lookups consult the target's
 * type or instance before the enclosing frame. Methods declared on the target's exact type resolve
 * to the target, and its members count as accessible. When the target is a script object,
 * properties, fields and the bound object come from its instance. Result values are stored in the
 * parent frame.
 */
using System.Collections.Generic;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
	internal sealed class ObjectScopeFrame : ScopeFrame
	{
		internal ObjectScopeFrame(ScriptEngine a, ExecutionContext b, VariableList e) :
			base(a, b, e)
		{
		}

		internal override IPObject ResolveInstance(手順定義 a)
		{
			// Only an exact type match returns the target; a method declared on a base type falls
			// back to the enclosing lookup.
			if (TargetObject != null && TargetObject.LanderoType==a.DeclaringType)
			{
				return TargetObject as IPObject;
			}
			return base.ResolveInstance(a);
		}

		/// <summary>
		/// A PerfectMatch from the enclosing frame replaces the target's candidates, and a plain
		/// Match is appended. MissingOne is recorded only when the target produced no match.
		/// Example: the target yields one Match and the enclosing frame a different Match. The list
		/// then holds two, but x is true, so the target's method is chosen.
		/// </summary>
		public override MatchState MatchMethod(IProcedurePrototype a, out 手順定義 b)
		{
			if (TargetObject != null)
			{
				var list = new List<手順定義>();
				var m = TargetObject.LanderoType.TryGetMethodInfo(a, list, false);
				bool x = (list.Count == 1);
				if (m != MatchState.PerfectMatch)
				{
					MatchState k = base.MatchMethod(a, out b);
					if (k == MatchState.PerfectMatch)
					{
						list.Clear();
						list.Add(b);
						m = MatchState.PerfectMatch;
						x = false;
					}
					else if (k == MatchState.MissingOne)
					{
						if (!m.IsMatch())
						{
							m = MatchState.MissingOne;
						}
					}
					else if (k == MatchState.Match)
					{
						list.Add(b);
						m = MatchState.Match;
					}
				}
				if (list.Count == 1 || x)
				{
					b = list[0];
				}
				else if (m == MatchState.MissingOne)
				{
					// MissingOne is returned with a null method rather than being turned into
					// Mismatch.
					b = null;
				}
				else
				{
					b = null;
					m = MatchState.Mismatch;
				}
				return m;
			}
			return base.MatchMethod(a, out b);
		}

		public override bool IsMemberAccessible(IPMemberInfo a)
		{
			if (TargetObject != null && TargetObject.LanderoType==a.DeclaringType)
			{
				return true;
			}
			return base.IsMemberAccessible(a);
		}

		internal override bool TryGetPropertyValue(IPhrase a, out ILanderoValue b)
		{
			if (TargetObject is PObjectConstruct)
			{
				return (TargetObject as PObjectConstruct).Instance.TryGetPropertyValue(a, out b);
			}
			return base.TryGetPropertyValue(a, out b);
		}

		internal override PObjectConstruct BoundObject
		{
			get
			{
				if (TargetObject is PObjectConstruct)
				{
					return TargetObject as PObjectConstruct;
				}
				return base.BoundObject;
			}
		}

		internal override ILanderoValue ResultValue
		{
			get { return parent.ResultValue; }
			set { parent.ResultValue = value; }
		}

		protected override bool TrySetVariable(PVariable a, ILanderoValue b)
		{
			if (a is フィールド変数定義)
			{
				var field = a as フィールド変数定義;
				// A field write succeeds only through a script-object target whose type
				// IsAssignable accepts the field's declaring type. It never falls back to the
				// enclosing frame.
				return TargetObject is PObjectConstruct && TargetObject.LanderoType.IsAssignable(field.DeclaringType) && (TargetObject as PObjectConstruct).Instance.SetVariable(a, b);
			}
			return base.TrySetVariable(a, b);
		}

		public override bool TryGetFieldValue(フィールド変数定義 a, out ILanderoValue b)
		{
			if (a != null)
			{
				var d = a.DeclaringType;
				if (TargetObject is PObjectConstruct && TargetObject.LanderoType.IsAssignable(d))
				{
					// Unlike writes, a field read that the target cannot serve falls back to the
					// base lookup.
					return (TargetObject as PObjectConstruct).Instance.TryGetFieldValue(a, out b);
				}
			}
			return base.TryGetFieldValue(a, out b);
		}
	}
}
