/*
 * A local scope whose member lookups target the value in instance. Procedure resolution, overload
 * matching, member tests, property reads and field access go to that value, through its cuv when
 * it is a PObjectConstruct, and to the base scope otherwise. While instance is null, every
 * override behaves as the base one.
 */
namespace Landero.RuntimeModel
{
    using System.Collections.Generic;

    using Landero;
    using Landero.Model;
    using Landero.TypeModel;

    /// <summary>
    /// 構築型の記述型⇒付属文の実行中に必要な情報を記録します。
    /// </summary>
    internal sealed class InstanceScope : LocalScope
    {
        /// <summary>
        /// Assigned outside the constructor; it may be any ILanderoValue, but property and field
        /// routing only applies when it is a PObjectConstruct.
        /// </summary>
        internal ILanderoValue instance;

        /// <summary>
        /// 構築型の付属文と関わる処理の情報を保持するクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="scriptEngine">実行中に属しているスクリプトエンジンのインスタンスを指定します。</param>
        /// <param name="inheritance">親の実行要素を指定します。</param>
        /// <param name="variables">この実行要素の変数を指定します。</param>
        internal InstanceScope(ScriptEngine scriptEngine, ExecutionScope inheritance, Model.VariableList variables)
            : base(scriptEngine, inheritance, variables)
        {
        }

        internal override ILanderoValue ResolveInstanceProcedure(手順定義 procedure)
        {
            // Exact type equality is required here, while the field overrides accept any declaring
            // type that passes instance's IsAssignable check.
            if (this.instance != null && this.instance.LanderoType == procedure.DeclaringType)
            {
                return this.instance;
            }
            else
            {
                return base.ResolveInstanceProcedure(procedure);
            }
        }
        public override MatchState __n31489056e0916d59fe3add79(IProcedurePrototype prototype, out 手順定義 procedure)
        {
            if (this.instance != null)
            {
                List<手順定義> perfects = new List<手順定義>();
                MatchState matchFinal = this.instance.LanderoType.TryGetMethodInfo(prototype, perfects, false);
                bool isSingleInType = (perfects.Count == 1);
                // A base PerfectMatch replaces every candidate and clears isSingleInType, and a
                // base Match is appended. With one candidate from the type, perfects[0] is still
                // the type's own.
                if (matchFinal != MatchState.PerfectMatch)
                {
                    // スクリプトで記述された手順
                    MatchState matchType = base.__n31489056e0916d59fe3add79(prototype, out procedure);
                    if (matchType == MatchState.PerfectMatch)
                    {
                        perfects.Clear();
                        perfects.Add(procedure);
                        matchFinal = MatchState.PerfectMatch;
                        isSingleInType = false;
                    }
                    else if (matchType == MatchState.MissingOne)
                    {
                        // A MissingOne from the base replaces matchFinal only when av.bhc rejects
                        // the type's own state.
                        if (!av.bhc(matchFinal))
                        {
                            matchFinal = MatchState.MissingOne;
                        }
                    }
                    else if (matchType == MatchState.Match)
                    {
                        perfects.Add(procedure);
                        matchFinal = MatchState.Match;
                    }
                }
                // Example: two Match candidates from the instance's type plus a Mismatch from the
                // base leave Count at 2 with isSingleInType false, so the result is Mismatch.
                if (perfects.Count == 1 || isSingleInType) // 既に見付かっていたら(完全一致が見付かっている)
                {
                    procedure = perfects[0];
                }
                else
                {
                    // MissingOne survives with a null procedure; any other unresolved state
                    // becomes Mismatch.
                    if (matchFinal == MatchState.MissingOne)
                    {
                        procedure = null;
                    }
                    else
                    {
                        procedure = null;
                        matchFinal = MatchState.Mismatch;
                    }
                }
                return matchFinal;
            }
            return base.__n31489056e0916d59fe3add79(prototype, out procedure);
        }
        public override bool IsInstanceMember(IPMemberInfo member)
        {
            if (this.instance != null && this.instance.LanderoType == member.DeclaringType)
            {
                return true;
            }
            else
            {
                return base.IsInstanceMember(member);
            }
        }

        internal override bool TryGetPropertyValue(IPhrase phrase, out ILanderoValue value)
        {
            if (this.instance is PObjectConstruct)
            {
                return (this.instance as PObjectConstruct).cuv.TryGetPropertyValue(phrase, out value);
            }
            else
            {
                return base.TryGetPropertyValue(phrase, out value);
            }
        }

        internal override PObjectConstruct ObjectConstruct
        {
            get
            {
                if (this.instance is PObjectConstruct)
                    return this.instance as PObjectConstruct;
                return base.ObjectConstruct;
            }
        }

        /// <summary>
        /// Forwards to gu, so this scope keeps no value of its own.
        /// </summary>
        internal override ILanderoValue CurrentValue
        {
            get
            {
                return gu.CurrentValue;
            }
            set
            {
                gu.CurrentValue = value;
            }
        }
        protected override bool SetVariableValue(Model.PVariable variable, ILanderoValue value)
        {
            // Field writes never reach the base. The result is false unless instance is a
            // PObjectConstruct whose type passes IsAssignable for the declaring type and whose cuv
            // accepts the write.
            if (variable is Model.フィールド変数定義)
            {
                フィールド変数定義 fld = variable as フィールド変数定義;
                return this.instance is PObjectConstruct && this.instance.LanderoType.IsAssignable(fld.DeclaringType) && (this.instance as PObjectConstruct).cuv.hk(variable, value);
            }
            else
            {
                return base.SetVariableValue(variable, value);
            }
        }

        public override bool TryGetFieldValue(フィールド変数定義 variable, out ILanderoValue value)
        {
            // Unlike writes, a field read that does not match instance falls back to the base
            // lookup, and so does a null variable.
            if (variable != null)
            {
                フィールド変数定義 fld = variable;
                if (this.instance is PObjectConstruct && this.instance.LanderoType.IsAssignable(fld.DeclaringType))
                {
                    return (this.instance as PObjectConstruct).cuv.TryGetFieldValue(variable, out value);
                }
            }
            return base.TryGetFieldValue(variable, out value);
        }
    }
}
