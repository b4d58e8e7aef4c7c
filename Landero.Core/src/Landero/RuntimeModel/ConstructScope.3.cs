/*
 * Holds the field storage of one construct object and resolves names, properties, procedures and
 * overloads against its construct before falling back to gu. ResolveOuterContext sets gu from the
 * object's inheritance or from the script's vs. Fields declared on the construct live in
 * fieldValues by bnm. When this object is not static, static fields are reached through the object
 * returned by ht, and names added at run time are kept in gt. Name lookup runs over instance
 * fields, then gt, then static fields. Events are wired either by storing delegates under
 * ConstructEvent keys or by wrapping a script procedure in an EventForwarder.
 */
namespace Landero.RuntimeModel
{
    using System;
    using System.Collections.Generic;

    using Landero.Model;
    using Landero.TypeModel;

    /// <summary>
    /// 構築記述型⇒__ThisなどのLandero特有の要素を扱い、オブジェクトとの相互作用を定義します。
    /// </summary>
    internal class ConstructScope : ExecutionScope
    {
        private Construct construct;
        private PObjectConstruct constructObject;
        /// <summary>
        /// Indexed by the field definition's bnm; both arrays stay null when there is nothing to
        /// store.
        /// </summary>
        private ILanderoValue[] fieldValues;
        /// <summary>
        /// Parallel to fieldValues, so a field set to null can be told apart from one never
        /// assigned.
        /// </summary>
        private bool[] fieldAssigned;
        /// <summary>
        /// Created on the first AddEventHandler call.
        /// </summary>
        private Dictionary<ConstructEvent, Delegate> eventHandlers;
        /// <summary>
        /// Stored on this scope; ReturnableScope and InstanceScope forward their CurrentValue to
        /// gu, and that chain can end here.
        /// </summary>
        private ILanderoValue pendingValue;

        /// <summary>
        /// 実行コンテキストを初期化し、記述型⇒引数を指定してインスタンスを生成します。
        /// </summary>
        /// <param name="script">実行コンテキストが属しているスクリプトエンジンを指定します。</param>
        /// <param name="instance">実行コンテキストの属する構築型オブジェクトのインスタンスを指定します。</param>
        /// <param name="isStatic">静的変数の領域も確保するかどうかを指定します。</param>
        internal ConstructScope(ScriptEngine script, PObjectConstruct instance, bool isStatic)
            : base(script)
        {
            // Runs before the field arrays are sized, so gu is set even for a construct with no
            // fields.
            this.ResolveOuterContext(script, instance.Inheritance);
            this.constructObject = instance;
            this.construct = instance.LanderoType as Construct;
            // Example: three instance fields and two static fields give five slots when isStatic
            // is true and three when it is false.
            int fieldsCount = this.construct.FieldVariables.Count + (isStatic ? this.construct.StaticVariables.Count : 0);
            if (fieldsCount > 0)
            {
                this.fieldValues = new ILanderoValue[fieldsCount];
                this.fieldAssigned = new bool[fieldsCount];
            }
        }
        internal void ResolveOuterContext(ScriptEngine script, IPObject core)
        {
            // An inheriting PObjectConstruct supplies gu through its cuv; otherwise the script's
            // vs supplies it, and with no vs gu is null.
            if (core is PObjectConstruct)
            {
                this.gu = (core as PObjectConstruct).cuv;
            }
            else
            {
                if (script.vs != null)
                {
                    this.gu = script.vs.cuv;
                }
                else
                {
                    this.gu = null;
                }
            }
        }
        #region 内部関数(構築型)
        /// <summary>
        /// 指定された構築型に属するフィールド変数の値を取得しようと試みります。
        /// 操作は現在の実行コンテキストによる属性値に対して行われます。
        /// </summary>
        /// <param name="variable">値を求める変数を指定します。</param>
        /// <param name="value">変数が定義されている場合、この実行コンテキストから得られる変数の値を設定します。</param>
        /// <returns>指定された変数がこの実行コンテキスト内で定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetFieldValue(Model.フィールド変数定義 variable, out ILanderoValue value)
        {
            // Only fields declared by this exact construct are served here; fields of other types
            // go to the base implementation.
            if (variable.DeclaringType == this.construct) // 現在の構築型のフィールド
            {
                // A static field read from a non-static object is taken from the object that ht
                // returns for this construct. A null object gives false, and when that object is
                // this one the read falls through to local storage.
                if (variable.IsStatic && !this.constructObject.IsStatic)
                {
                    ILanderoValue con = this.ht(this.construct);
                    if (con == null)
                    {
                        value = null;
                        return false;
                    }
                    else if (con != this.constructObject)
                    {
                        value = con.LanderoType.GetFieldValue(con, variable);
                        return true;
                    }
                }
                // A bnm of -1 means the field has no slot in fieldValues, so gt supplies the
                // answer.
                if (variable.bnm == -1)
                {
                    // ここから先は、実行時に新規にフィールド変数の変更がなされた場合の回避策で
                    // 本来は設定できないものである。
                    return this.gt.bmu(variable, out value);
                }
                else
                {
                    // An unassigned slot gives false and null even though the field exists.
                    if (this.fieldAssigned[variable.bnm])
                    {
                        value = this.fieldValues[variable.bnm];
                        return true;
                    }
                    else
                    {
                        value = null;
                        return false;
                    }
                }
            }
            else
            {
                return base.TryGetFieldValue(variable, out value);
            }
        }
        /// <summary>
        /// 指定された構築型に属するフィールド変数の値を設定しようと試みます。
        /// 操作は現在の実行コンテキストによる属性値に対して行われます。
        /// </summary>
        /// <param name="variable">値を設定する変数を指定します。</param>
        /// <param name="value">設定する変数の値を指定します。</param>
        /// <returns>設定に成功した場合は true を、それ以外の場合は false を返します。</returns>
        protected override bool SetVariableValue(Model.PVariable variable, ILanderoValue value)
        {
            // Mirrors TryGetFieldValue: this construct's fields are written locally or through the
            // static owner, and everything else, including non-field variables, goes to gu.hk,
            // which gives false when gu is null.
            if (variable.Kind == VariableKind.Field)
            {
                Model.フィールド変数定義 var = variable as フィールド変数定義;

                if (var.DeclaringType == this.construct) // 現在の構築型のフィールド
                {
                    if (var.IsStatic && !this.constructObject.IsStatic)
                    {
                        ILanderoValue con = this.ht(this.construct);
                        if (con != null)
                        {
                            con.LanderoType.SetFieldValue(con, var, value);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    if (var.bnm == -1)
                    {
                        // ここから先は、実行時に新規にフィールド変数の変更がなされた場合の回避策で
                        // 本来は設定できないものである。
                        this.gt[var] = value;
                    }
                    else
                    {
                        // Setting the flag is what makes the slot readable through
                        // TryGetFieldValue.
                        this.fieldValues[var.bnm] = value;
                        this.fieldAssigned[var.bnm] = true;
                    }
                    return true;
                }
            }
            return (this.gu != null && this.gu.hk(variable, value));
        }
        /// <summary>
        /// 指定された名前で変数を設定します。対象の変数が見付からない場合は、新たに定義し値を設定します。
        /// </summary>
        /// <param name="name">設定する変数の名前を指定します。</param>
        /// <param name="value">設定する値を指定します。既存の変数が見付かる場合、設定値の型は変換を試みます。</param>
        /// <param name="ignoreOuterContext">親の実行要素を無視するかどうかを指定します。既定では false で、親の実行要素に対しても定義が検索されます。</param>
        /// <returns>見付けた場合は変数、見付からない場合は定義した新規の変数を返します。</returns>
        internal override PVariable DefineOrAssignVariable(string name, ILanderoValue value, bool ignoreOuterContext)
        {
            // gu is searched whatever ignoreOuterContext is; the flag only chooses between
            // reporting PRS-51 and creating an untyped field definition on this construct, stored
            // in gt together with the value.
            PVariable variable;

            // 現在の実行要素内の変数の場合
            if (this.TryGetVariable(name, out variable))
            {
                // The write result is ignored, so the found variable is returned even if
                // SetVariableValue gave false.
                this.SetVariableValue(variable, value);
            }
            else if (this.gu != null && this.gu.TryGetVariable(name, out variable))
            {
                this.gu.hk(variable, value);
            }
            else
            {
                if (ignoreOuterContext)
                {
                    this.ii("PRS-51", TypeModelResources.VariableNotFound, name);
                }
                else
                {
                    // 新規に変数を定義
                    variable = new Model.フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.construct);
                    this.gt.bmp(variable, value);
                }
            }
            return variable;
        }
        /// <summary>
        /// 指定された句が表す構築型のプロパティの値を求めようと試みます。
        /// </summary>
        /// <param name="phrase">プロパティを表す句を指定します。</param>
        /// <param name="value">対象プロパティの値を取得します。</param>
        /// <returns>指定された句がプロパティを表している場合は true を、そうでない場合は false を返します。</returns>
        internal override bool TryGetPropertyValue(IPhrase phrase, out ILanderoValue value)
        {
            IPPropertyInfo ppinf;

            // Properties are matched by phrase text, and uk receives this scope along with the
            // object.
            if (this.construct.TryGetPropertyInfo(phrase.Text, out ppinf))
            {
                // A LanderoException from the property getter is handed to this.ik and becomes a
                // false result. Other exceptions still propagate.
                try
                {
                    value = this.construct.uk(this.constructObject, ppinf, this);
                }
                catch (LanderoException pre)
                {
                    value = null;
                    this.ik(pre);
                    return false;
                }
                return true;
            }
            else
            {
                return base.TryGetPropertyValue(phrase, out value);
            }
        }
        #endregion
        #region IVariableContext メンバ
        /// <summary>
        /// 指定されたローカル変数の値を求めようと試みます。
        /// </summary>
        /// <param name="variable">値を求めるローカル変数を指定します。</param>
        /// <param name="value">変数が定義されている場合、この実行コンテキストから得られる変数の値を設定します。</param>
        /// <returns>指定された変数がこの実行コンテキスト内で定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
        {
            // A construct keeps no locals of its own, so the request goes to gu.hm; with no gu the
            // result is false with null.
            if (this.gu != null)
            {
                return this.gu.hm(variable, out value);
            }
            value = null;
            return false;
        }
        /// <summary>
        /// このオブジェクトによって持たれている値への指定された名前の変数を検索しようと試みます。
        /// </summary>
        /// <param name="name">検索する変数の名前を指定します。</param>
        /// <param name="variable">変数が見付かった場合、この実行コンテキストから得られる変数を設定します。</param>
        /// <returns>指定された名前の変数がこの実行コンテキスト内で定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetVariable(string name, out Model.PVariable variable)
        {
            // インスタンスフィールド
            // 静的フィールド
            if (!this.construct.FieldVariables.TryGetVariable(name, out variable) // メンバーフィールド
                && !this.gt.bms(name, out variable)  // 未定義の変数
                && !this.construct.StaticVariables.TryGetVariable(name, out variable)) // 静的フィールド
            {
                // Reached only when none of the three searches finds the name; because gt is
                // searched before the statics, a name stored there shadows a static field of the
                // same name, but not an instance field.
                return false;
            }
            return true;
        }
        /// <summary>
        /// この実行コンテキスト内で、指定された名前で変数を定義を試みます。
        /// </summary>
        /// <param name="name">定義する変数の名前を指定します。</param>
        /// <param name="valueType">定義する変数の値の型を指定します。</param>
        /// <param name="isStaticVariable">定義する変数を静的変数として定義するかどうかを指定します。</param>
        /// <returns>定義に成功した場合は値として定義された変数を、対象要素内で変数が見出され定義できない場合は null を返します。</returns>
        public override PVariable DeclareVariable(string name, PType valueType, bool isStaticVariable)
        {
            // Only gt is checked for an existing name, and isStaticVariable is not consulted; the
            // new definition takes valueType and starts with a null value.
            if (this.gt.bmt(name))
            {
                return null;
            }
            PVariable variable = new Model.フィールド変数定義(name, valueType, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.ConstructType);
            this.gt.bmp(variable, null);
            return variable;
        }
        /// <summary>
        /// 指定された手順の名前からこの実行要素内での定義を見出そうと試みます。
        /// </summary>
        /// <param name="name">見付ける手順の名前を指定します。</param>
        /// <param name="procedure">見出された場合に、その名前の対象となる手順を取得します。</param>
        /// <returns>名前で指定された名前の手順が定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetProcedure(string name, out Procedure procedure)
        {
            // The construct's own procedures hide same-named ones reachable through gu.
            if (this.construct.Procedures.TryGetProcedure(name, out procedure))
            {
                return true;
            }
            else
            {
                // 次の位相で検索
                if (this.gu != null)
                {
                    return this.gu.TryGetProcedure(name, out procedure);
                }
                else
                {
                    procedure = null;
                    return false;
                }
            }
        }
        /// <summary>
        /// 現在の場にて見出される手順に指定された渡す実引数を渡したときの、手順定義の手次構文に対する合致状況を見付けます。
        /// </summary>
        /// <param name="prototype">試験対象の手順の定義である手次構文を指定します。</param>
        /// <param name="procedure">見付かった場合、この位相にて見付かった手順の手順定義を取得します。見付からない場合、null が返ります。</param>
        /// <returns>指定された手次構文が見出された各手順の合致の試験に渡された場合の、指定された中で最善の合致状況を示す値が返ります。</returns>
        public override MatchState __n31489056e0916d59fe3add79(IProcedurePrototype prototype, out 手順定義 procedure)
        {
            // Candidates from this construct go into perfects. Only a non-perfect result consults
            // gu, and gu's procedure is added when av.bhc accepts its state and perfects.apm
            // returns false.
            OverloadCollection perfects = new OverloadCollection();
            MatchState matchType = this.ConstructType.TryGetMethodInfo(prototype, perfects, false);
            bool isSingleInType = (perfects.Count == 1);

            if (matchType != MatchState.PerfectMatch)
            {
                // スクリプトで記述された手順
                if (this.gu != null)
                {
                    matchType = this.gu.__n31489056e0916d59fe3add79(prototype, out procedure);
                }
                else
                {
                    matchType = MatchState.Mismatch;
                    procedure = null;
                }
                if (av.bhc(matchType) && !perfects.apm(procedure))
                {
                    perfects.Add(procedure);
                }
            }
            // Example: two perfect matches in the construct leave Count at 2 with isSingleInType
            // false, so gu is never asked and the result is Mismatch with a null procedure.
            if (perfects.Count == 1 || isSingleInType) // 既に見付かっていたら(完全一致が見付かっている)
            {
                procedure = perfects.FirstItem;
            }
            else
            {
                procedure = null;
                matchType = MatchState.Mismatch;
            }
            return matchType;
        }

        #region イベント処理
        internal void AddEventHandler(ConstructEvent ev, Delegate handler)
        {
            // Dictionary.Add throws ArgumentException when ev already has a delegate, so each
            // event takes one handler here.
            if (this.eventHandlers == null)
            {
                this.eventHandlers = new Dictionary<ConstructEvent, Delegate>();
            }
            this.eventHandlers.Add(ev, handler);
        }
        internal void RaiseEvent(Model.ConstructEvent ev, PObjectConstruct sender)
        {
            // An event with no stored delegate is ignored; a stored one is cast to
            // ConstructEventHandler and called with this scope's object first and sender second.
            if (this.eventHandlers == null)
                return;
            Delegate dele;
            if (this.eventHandlers.TryGetValue(ev, out dele))
            {
                (dele as ConstructEventHandler).Invoke(this.constructObject, sender);
            }
        }
        internal bool BindEvent(IPObject target, IPEvent ev, Model.Procedure eventHandler)
        {
            PType tar = ((ILanderoValue)target).LanderoType;
            // The forwarder ties eventHandler to this scope and keeps target in cvm; the Delegate
            // that ars returns for ev.EventHandlerType is passed with target and ev to the target
            // type's method, whose result is returned.
            Delegate handler = new EventForwarder(this, eventHandler) { cvm = target }.ars(ev.EventHandlerType);
            return tar.__n4b227777d4dd1fc61c6f884f((ILanderoValue)target, ev, handler);
        }
        #endregion
        #endregion

        #region スタックトレース
        internal override Model.IDeclarationCode DeclarationCode
        {
            get { return this.construct; }
        }
        internal override Model.Procedure EntryProcedure
        {
            // CallScope.DeclareVariable compares its procedure with this EntryCode.
            get { return this.construct.EntryCode; }
        }
        public override Construct ConstructType
        {
            get { return this.construct; }
        }
        internal override PObjectConstruct ObjectConstruct
        {
            get { return this.constructObject; }
        }
        #endregion internal

        internal override ILanderoValue CurrentValue
        {
            get
            {
                return this.pendingValue;
            }
            set
            {
                this.pendingValue = value;
            }
        }

        internal override void CollectVariables(List<Model.PVariable> variables)
        {
            // The order is Fields, StaticVariables, then the non-static definitions in ctx.cwi. gu
            // is followed only when it is another ConstructScope, so other kinds of enclosing
            // scope contribute nothing.
            foreach (Model.PVariable item in this.construct.Fields)
            {
                variables.Add(item);
            }
            foreach (Model.PVariable item2 in this.construct.StaticVariables)
            {
                variables.Add(item2);
            }
            foreach (Model.フィールド変数定義 item3 in this.ctx.cwi)
            {
                if (!item3.IsStatic)
                {
                    variables.Add(item3);
                }
            }
            if (this.gu is ConstructScope)
            {
                (this.gu as ConstructScope).CollectVariables(variables);
            }
        }
    }
}
