/*
 * Puts an object's members in front of the enclosing scope while its instance field is set.
 * Procedures declared by the instance's type are owned by it, and members of that type count as
 * declared. When the instance is a PObjectConstruct, phrases and field reads go to the object's
 * own scope, and so do field writes. Procedure matching tries the instance's type first and merges
 * in the parent's result. The current value belongs to the parent scope, so reading or setting it
 * here acts on the enclosing scope.
 */
using Landero.Model;
using Landero.Model.Phrase;
using Landero;
using Landero.Debugger;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace KeywordRules
{
    internal sealed class InstanceScope : Converters.VariableScope
    {
        /// <summary>
        /// Null until set; while it is null, most overrides defer to the base scope.
        /// </summary>
        internal global::Landero.ILanderoValue instance = null;

        internal InstanceScope(global::Landero.ScriptEngine engine, Converters.ScriptScope parent, global::Landero.Model.VariableList variables) : base(engine, parent, variables)
        {
        }

        /// <summary>
        /// Only a procedure whose declaring type is exactly the instance's type is owned by the
        /// instance; any other procedure is resolved by the base scope.
        /// </summary>
        internal override global::Landero.ILanderoValue FindProcedureOwner(global::Landero.TypeModel.手順定義 procedure)
        {
            if (instance != null && instance.LanderoType == procedure.DeclaringType)
            {
                return instance;
            }
            return base.FindProcedureOwner(procedure);
        }

        /// <summary>
        /// The instance's type is matched first, and unless that match is perfect the parent's
        /// result is merged in. A parent perfect match replaces all candidates, a parent MissingOne
        /// only upgrades a failed state, and a parent Match adds its procedure. Example: the
        /// instance type yields one Match candidate and the parent yields another Match; single
        /// stays true, so candidates[0], the instance's own procedure, is returned.
        /// </summary>
        public override global::Landero.TypeModel.MatchState MatchProcedure(global::Landero.TypeModel.IProcedurePrototype prototype, out global::Landero.TypeModel.手順定義 procedure)
        {
            if (instance != null)
            {
                System.Collections.Generic.List<global::Landero.TypeModel.手順定義> candidates = new System.Collections.Generic.List<global::Landero.TypeModel.手順定義>();
                MatchState state = instance.LanderoType.MatchProcedure(prototype, candidates, false);
                bool single = (candidates.Count == 1);
                if (state != MatchState.PerfectMatch)
                {
                    MatchState parentState = base.MatchProcedure(prototype, out procedure);
                    if (parentState == MatchState.PerfectMatch)
                    {
                        candidates.Clear();
                        candidates.Add(procedure);
                        state = MatchState.PerfectMatch;
                        // Clearing single makes the parent's procedure, now the only candidate, be
                        // chosen by the count test below.
                        single = false;
                    }
                    else if (parentState == MatchState.MissingOne)
                    {
                        // The parent's procedure is not added here; MissingOne replaces only a
                        // state that MatchCandidate.IsSuccessful rejects.
                        if (!App.Delegates.MatchCandidate.IsSuccessful(state))
                        {
                            state = MatchState.MissingOne;
                        }
                    }
                    else if (parentState == MatchState.Match)
                    {
                        candidates.Add(procedure);
                        state = MatchState.Match;
                    }
                }

                if (candidates.Count == 1 || single)
                {
                    procedure = candidates[0];
                }
                else if (state == MatchState.MissingOne)
                {
                    procedure = null;
                }
                else
                {
                    procedure = null;
                    state = MatchState.Mismatch;
                }

                return state;
            }

            return base.MatchProcedure(prototype, out procedure);
        }

        public override bool IsDeclared(IPMemberInfo member)
        {
            if (instance != null && instance.LanderoType == member.DeclaringType)
            {
                return true;
            }
            return base.IsDeclared(member);
        }

        /// <summary>
        /// The phrase is evaluated by the object's own scope, so its properties resolve there
        /// rather than against this scope's variables.
        /// </summary>
        internal override bool EvaluateAs(IPhrase phrase, out ILanderoValue value)
        {
            if (instance is PObjectConstruct)
            {
                PObjectConstruct objectConstruct = instance as PObjectConstruct;
                return objectConstruct.GetScope().EvaluateAs(phrase, out value);
            } else {
                return base.EvaluateAs(phrase, out value);
            }
        }

        internal override PObjectConstruct ObjectConstruct()
        {
            if (instance is PObjectConstruct)
            {
                return instance as PObjectConstruct;
            }
            return base.ObjectConstruct();
        }

        internal override ILanderoValue CurrentValue()
        {
            return ParentScope.CurrentValue();
        }

        internal override void SetCurrentValue(ILanderoValue value)
        {
            ParentScope.SetCurrentValue(value);
        }

        /// <summary>
        /// A field write goes to the instance's scope when its type is assignable with the field's
        /// declaring type; otherwise, including when instance is null, the write returns false
        /// without trying the parent chain. Other variables use VariableScope.
        /// </summary>
        protected override bool SetVariable(Landero.Model.PVariable variable, ILanderoValue value)
        {
            if (variable is Landero.Model.フィールド変数定義)
            {
                Landero.Model.フィールド変数定義 field = variable as Landero.Model.フィールド変数定義;
                return instance is PObjectConstruct && instance.LanderoType.IsAssignable(field.DeclaringType)
                    && (instance as PObjectConstruct).GetScope().AssignVariable(variable, value);
            }

            return base.SetVariable(variable, value);
        }

        /// <summary>
        /// Unlike writes, reads that the instance does not cover fall back to the base scope.
        /// </summary>
        public override bool ReadField(Landero.Model.フィールド変数定義 field, out ILanderoValue value)
        {
            if (field != null)
            {
                Landero.Model.フィールド変数定義 declared = field; 
                if (instance is PObjectConstruct && instance.LanderoType.IsAssignable(declared.DeclaringType))
                {
                    return (instance as PObjectConstruct).GetScope().ReadField(field, out value);
                }
            }
            return base.ReadField(field, out value);

        }
    }
}
