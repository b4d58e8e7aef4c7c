/*
 * Scope types used between plugin and script procedures, and for the outermost construct.
 * ReturnScope forwards PendingResult, com and callee info to zj, and ApplyReturn passes its ayb
 * and a 帰る state to a given scope. When bhc is set, ClassInstanceScope checks bhc's type or
 * construct instance first for methods, accessibility, properties and fields, and falls back to
 * the base scope otherwise. GlobalScope is the top construct scope and analyzes static fields. It
 * resolves methods straight from overload sets, stores unresolved writes in zi, reads fields of
 * other files' global constructs through RootScope, and tracks IDisposable objects until
 * DisposeTrackedObjects.
 */
using System;
using System.Collections.Generic;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// プラグイン／プロデュール間や、プロデュール／プラグイン間、プラグイン／プラグイン間のスコープチェインを可能にするスコープです。
    /// </summary>
    internal sealed class ReturnScope : ProcedureScopeBase
    {
        internal ReturnScope(ScriptEngine cote, ScopeBase parent, Landero.Model.VariableList vars)
            : base(cote, parent, vars)
        {
            // zo copies the parent's cov without adding one, unlike ProcedureScope.
            zo = parent.cov;
        }

        
        /// <summary>
        /// プラグイン手順内から親に値を渡します。
        /// </summary>
        /// <param name="scope">スクリプトを保持するスコープ。</param>
        internal void ApplyReturn(ScopeBase scope)
        {
            // The value is set before the state, and 帰る marks the receiving scope as returning
            // with ayb as its result.
            scope.SetReturnValue(this.ayb);
            scope.SetExecState(ExecState.帰る);
        }

        internal override void CollectCalleeInfo(List<Landero.Debugger.InspectorCalleeInfo> list)
        {
            this.zj.CollectCalleeInfo(list);
        }

        internal override ILanderoValue PendingResult
        {
            get
            {
                return this.zj.PendingResult;
            }
            set
            {
                this.zj.PendingResult = value;
            }
        }
        /// <summary>
        /// com reads and writes go straight to zj, like PendingResult.
        /// </summary>
        public override bool com { get { return this.zj.com; } set { this.zj.com = value; } }

    }


    /// <summary>
    /// 実行時相対スコープです。
    /// </summary>
    internal sealed partial class ClassInstanceScope : ProcedureScopeBase
    {
        internal ClassInstanceScope(ScriptEngine cote, ScopeBase parent, Landero.Model.VariableList vars)
            : base(cote, parent, vars)
        {
        }

        /// <summary>
        /// もし手順を要するActionである場合、現在の文脈から使用するオブジェクトを決定します。
        /// </summary>
        internal override IPObject GetOwnerInstance(Landero.TypeModel.手順定義 method)
        {
            // bhc is used as the owner only when its type is exactly the method's declaring type.
            // Subtypes fall back to the base lookup.
            if (bhc != null && bhc.LanderoType == method.DeclaringType)
            {
                return bhc as IPObject;
            }
            return base.GetOwnerInstance(method);
        }

        public override MatchState TryGetMethod(IProcedurePrototype prototype, out 手順定義 result)
        {
            if (bhc != null)
            {
                List<手順定義> okList = new List<手順定義>();
                MatchState firstMatch = bhc.LanderoType.TryGetMethodInfo(prototype, okList, false);
                bool isOneResult = okList.Count == 1;
                // 引継いでいるオブジェクトと照合
                if (firstMatch != MatchState.PerfectMatch)
                {
                    // The base scope is consulted only when bhc's type lacks a perfect match. A
                    // perfect base match replaces every bhc candidate.
                    MatchState match = base.TryGetMethod(prototype, out result);
                    if (match == MatchState.PerfectMatch)
                    {
                        okList.Clear();
                        okList.Add(result);
                        firstMatch = MatchState.PerfectMatch;
                        isOneResult = false;
                    }
                    else if (match == MatchState.MissingOne)
                    {
                        // A base MissingOne does not lower a state that ar.bbx already accepts.
                        if (!ar.bbx(firstMatch))
                            firstMatch = MatchState.MissingOne;
                    }
                    else if (match == MatchState.Match)
                    {
                        okList.Add(result);
                        firstMatch = MatchState.Match;
                    }
                }
                // Picks the first candidate when the list, or bhc's type alone, had exactly one.
                // For example, one bhc Match plus one base Match still returns the bhc candidate.
                // MissingOne keeps its state with a null result, and every other multi-candidate
                // case becomes Mismatch.
                if (okList.Count == 1 | isOneResult)
                {
                    result = okList[0];
                }
                else if (firstMatch == MatchState.MissingOne)
                {
                    result = null;
                }
                else
                {
                    result = null;
                    firstMatch = MatchState.Mismatch;
                }
                return firstMatch;
            }
            return base.TryGetMethod(prototype, out result);
        }

        public override bool IsAccessible(Landero.TypeModel.IPMemberInfo info)
        {
            if (bhc != null && bhc.LanderoType == info.DeclaringType)
                return true;
            return base.IsAccessible(info);
        }

        internal override bool TryGetProperty(IPhrase phrase, out ILanderoValue result)
        {
            if (bhc is PObjectConstruct)
                return (bhc as PObjectConstruct).cnx.TryGetProperty(phrase, out result);
            return base.TryGetProperty(phrase, out result);
        }

        internal override PObjectConstruct ConstructInstanceOrNull
        {
            get
            {
                if (bhc is PObjectConstruct)
                    return bhc as PObjectConstruct;
                return base.ConstructInstanceOrNull;
            }
        }

        internal override ILanderoValue PendingResult
        {
            get
            {
                return this.zj.PendingResult;
            }
            set
            {
                this.zj.PendingResult = value;
            }
        }

        protected override bool SetVariable(PVariable var, ILanderoValue value)
        {
            if (var is フィールド変数定義)
            {
                フィールド変数定義 fdef = var as フィールド変数定義;
                // Field writes are never passed to the base scope. They succeed only through a
                // PObjectConstruct in bhc whose type IsAssignable to the field's declaring type,
                // and otherwise return false.
                return bhc is PObjectConstruct && bhc.LanderoType.IsAssignable(fdef.DeclaringType) && (bhc as PObjectConstruct).cnx.zz(var, value);
            }
            return base.SetVariable(var, value);
        }

        public override bool TryGetValue(フィールド変数定義 @ref, out ILanderoValue result)
        {
            // A null field reference skips the bhc check and goes straight to the base lookup.
            if (@ref != null)
            {
                Landero.Model.フィールド変数定義 varDef = @ref;
                if (bhc is PObjectConstruct && bhc.LanderoType.IsAssignable(varDef.DeclaringType))
                {
                    return (bhc as PObjectConstruct).cnx.TryGetValue(@ref, out result);
                }
            }
            return base.TryGetValue(@ref, out result);
        }
    }

    /// <summary>
    /// 最も外側のオブジェクト定義文のスコープです。かつここで処理を確定します。
    /// </summary>
    internal sealed partial class GlobalScope : ConstructScope
    {
        internal GlobalScope(ScriptEngine core, PObjectConstruct data)
            : base(core, data, true)
        {
        }

        public override bool IsAccessible(Landero.TypeModel.IPMemberInfo info)
        {
            // A member is accessible if the primary file's Global construct inherits its declaring
            // type, or if that type is a global class in any referenced namespace. Both loops stop
            // at the first such type.
            if (zg.PrimaryLanderoFile.Global.IsInherit(info.DeclaringType))
                return true;
            bool flag = false;
            foreach (IPNamespace ns in this.coo.References.Namespaces.Values)
            {
                foreach (PType type in ns.Types.GetList())
                {
                    if (type.IsGlobalClass && type == info.DeclaringType)
                    {
                        flag = true;
                        break;
                    }
                }
                if (flag)
                    break;
            }
            if (flag)
                return true;
            return base.IsAccessible(info);
        }

        public override MatchState TryGetMethod(IProcedurePrototype prototype, out 手順定義 result)
        {
            // Resolution ignores the scope chain. An IDynamicCall supplies its own overload set,
            // and any other prototype uses its verb's overloads.
            if (prototype is IDynamicCall)
                return (prototype as IDynamicCall).Overloads.alk(prototype, out result);
            else
                return prototype.PVerb.Overloads.alk(prototype, out result);
        }

        protected override bool SetVariable(PVariable var, ILanderoValue value)
        {
            if(base.SetVariable(var, value))
            {
                return true;
            }
            // A write the base scope cannot place is stored in zi, so SetVariable here always
            // returns true.
            zi[var] = value;
            return true;
        }

        public override bool TryGetValue(フィールド変数定義 @ref, out ILanderoValue result)
        {
            Landero.Model.GlobalConstruct gc = @ref.Owner as GlobalConstruct;
            // A field owned by a GlobalConstruct from a different LanderoFile is read through the
            // engine's RootScope, with this scope passed along.
            if (gc != null && gc.LanderoFile != this.coo)
            {
                return this.zg.RootScope.bfb(@ref, out result, this);
            }
            return base.TryGetValue(@ref, out result);
        }

        /// <summary>
        /// プロセスで解放するリソースを追加します。
        /// </summary>
        internal override void __n5feceb66ffc86f38d952786c(IDisposable obj)
        {
            if (this.btm == null)
                this.btm = new List<IDisposable>();
            // Adding the same object twice keeps one entry, so it is disposed only once.
            if (this.btm.Contains(obj))
                return;
            this.btm.Add(obj);
        }

        internal void DisposeTrackedObjects()
        {
            // プロセスで使用した全てのリソースを破棄します。
            if (this.btm != null)
            {
                // Objects are disposed in the order they were added.
                for (int i = 0; i < this.btm.Count; i++)
                {
                    ScriptEngine.EngineEnvironment.DisposeObject(this.btm[i]);
                }
                this.btm.Clear();
                // Setting the list to null makes the next add create a new list, and a repeated
                // call does nothing.
                this.btm = null;
            }
        }

        internal override Landero.Model.cm cot
        {
            get
            {
                return this.btn;
            }
            set
            {
                this.btn = value;
            }
        }
    }
}
