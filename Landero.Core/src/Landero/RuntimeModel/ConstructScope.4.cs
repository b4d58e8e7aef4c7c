/*
 * Runtime scope of one object-construct instance. The constructor gives each field variable, and
 * optionally each static one, a slot number in bjh. Values then live in yy, while yz records which
 * slots have been assigned, and fields with bjh -1 go through zi. For static fields accessed from
 * a non-static instance, reads and writes are redirected to the object returned by aai. Names,
 * methods, procedures and locals that this construct does not resolve fall through to the parent
 * chosen by SetParentScope. The class also keeps one delegate per ConstructEvent and builds
 * EventProcess bindings for host events.
 */
using System;
using System.Collections.Generic;
using Landero.Model;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// オブジェクト定義文のスコープです。
    /// </summary>
    internal partial class ConstructScope : ScopeBase
    {
        internal ConstructScope(ScriptEngine cote, PObjectConstruct owner, bool analyzeForwardStaticFieldVariables)
            : base(cote)
        {
            // The parent scope is chosen before anything else. All lookups in this class that miss
            // fall back to it.
            SetParentScope(cote, owner.Inheritance);
            this.yx = owner;
            this.yw = owner.LanderoType as Construct;
            // Slot count is the field count, plus the static count when
            // analyzeForwardStaticFieldVariables is set. With 2 fields and 1 static it is 3, with
            // the fields numbered 0 and 1 and the static numbered 2.
            int index = 0, len = this.yw.FieldVariables.Count + (analyzeForwardStaticFieldVariables ? yw.StaticVariables.Count : 0);
            if (len > 0)
            {
                // yz is kept apart from yy so that a slot assigned null can be told apart from a
                // slot never assigned.
                this.yy = new ILanderoValue[len];
                this.yz = new bool[len];
                // インデックス
                foreach (フィールド変数定義 var in yw.Fields)
                {
                    var.bjh = index++;
                }
                if (analyzeForwardStaticFieldVariables)
                {
                    foreach (フィールド変数定義 var in yw.StaticVariables)
                    {
                        var.bjh = index++;
                    }
                }
            }
        }

        internal void SetParentScope(ScriptEngine cote, IPObject inheritObject)
        {
            if (inheritObject is PObjectConstruct)
            {
                // Precedence: an inherited PObjectConstruct's cnx comes first, then cote.gs's cnx,
                // and otherwise there is no parent.
                this.zj = (inheritObject as PObjectConstruct).cnx;
                return;
            }
            if (cote.gs != null)
            {
                this.zj = cote.gs.cnx;
                return;
            }
            this.zj = null;
        }

        /// <summary>
        /// フィールド変数の値が指定した名前の変数定義として見つかるか、およびその値を取得します。
        /// </summary>
        /// <param name="varDef">見つける変数定義。</param>
        /// <param name="result">値を受け取る変数。</param>
        /// <returns>見つかれば<c>true</c>。</returns>
        public override bool TryGetValue(フィールド変数定義 varDef, out ILanderoValue result)
        {
            if (varDef.DeclaringType == this.yw)
            {
                // A static field read from a non-static instance is taken from the aai object.
                // When that object is this very instance, the read continues into the local slots
                // below.
                if (varDef.IsStatic && !this.yx.IsStatic)
                {
                    IPObject objSingleton = this.aai(this.yw);
                    if (objSingleton == null)
                    {
                        result = null;
                        return false;
                    }
                    if (objSingleton != this.yx)
                    {
                        result = ((ILanderoValue)objSingleton).LanderoType.GetFieldValue(objSingleton, varDef);
                        return true;
                    }
                }
                if (varDef.bjh == -1)
                {
                    // A field without a slot number is read from zi instead of the slot arrays.
                    return this.zi.bin(varDef, out result);
                }
                // A slotted field that has never been set reports false with a null result, even
                // though its slot exists.
                if (this.yz[varDef.bjh])
                {
                    result = this.yy[varDef.bjh];
                    return true;
                }
                else
                {
                    result = null;
                    return false;
                }
            }
            else
            {
                return base.TryGetValue(varDef, out result);
            }
        }

        /// <summary>
        /// 値を自身のフィールド変数定義に設定します。
        /// </summary>
        /// <param name="var">設定する変数。</param>
        /// <param name="value">設定する値。</param>
        protected override bool SetVariable(PVariable var, ILanderoValue value)
        {
            if (var.Kind == VariableKind.Field)
            {
                フィールド変数定義 varDef = var as フィールド変数定義;
                if (varDef.DeclaringType == this.yw)
                {
                    // Unlike TryGetValue, this writes through SetFieldValue whenever an aai object
                    // exists, including when that object is this instance. Without one it returns
                    // false.
                    if (varDef.IsStatic && !this.yx.IsStatic)
                    {
                        IPObject objSingleton = this.aai(this.yw);
                        if (objSingleton != null)
                        {
                            ((ILanderoValue)objSingleton).LanderoType.SetFieldValue(objSingleton, varDef, value);
                            return true;
                        }
                        return false;
                    }
                    else
                    {
                        if (varDef.bjh == -1)
                        {
                            zi[varDef] = value;
                        }
                        else
                        {
                            // The value and its assigned flag are written together, so TryGetValue
                            // will report the slot as set from now on.
                            this.yy[varDef.bjh] = value;
                            this.yz[varDef.bjh] = true;
                        }
                        return true;
                    }
                }
            }
            // Non-field variables, and fields declared by other constructs, are forwarded to the
            // parent. With no parent the write fails and returns false.
            return this.zj != null && this.zj.zz(var, value);
        }

        /// <summary>
        /// 指定した変数が未定義の場合に新規に生成します。
        /// </summary>
        /// <param name="name">変数の名前。</param>
        /// <param name="value">設定する値。</param>
        /// <param name="strict">引き込めない場合は、エラーにします。</param>
        /// <returns></returns>
        internal override PVariable SetOrDeclareVariable(string name, ILanderoValue value, bool strict)
        {
            PVariable var;
            if (this.TryGetVariable(name, out var))
            {
                this.SetVariable(var, value);
            }
            else if (this.zj != null && this.zj.TryGetVariable(name, out var))
            {
                this.zj.zz(var, value);
            }
            else
            {
                // Non-strict mode adds an undeclared name as a new read-write field of yw stored
                // in zi. Strict mode reports error 122 and returns whatever the failed lookups
                // left in var.
                if (!strict)
                {
                    var = new フィールド変数定義(name, null, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.yw);
                    this.zi.bii(var, value);
                }
                else
                {
                    this.aay(122, name);
                }
            }
            return var;
        }

        /// <summary>
        /// プロパティ情報と句を検索し、プロパティを取得します。
        /// </summary>
        internal override bool TryGetProperty(Landero.Model.Phrase.IPhrase ph, out ILanderoValue result)
        {
            Landero.TypeModel.IPPropertyInfo pi;
            if (this.yw.TryGetPropertyInfo(ph.Text, out pi))
            {
                try
                {
                    // vt evaluates the property against this instance. A LanderoException it
                    // throws is passed to aay and turned into a false result, so it does not
                    // escape.
                    result = yw.vt(this.yx, pi, this);
                }
                catch (LanderoException ex)
                {
                    result = null;
                    this.aay(ex);
                    return false;
                }
            }
            else
            {
                return base.TryGetProperty(ph, out result);
            }
            return true;
        }

        /// <summary>
        /// ローカル変数の値を取得します。
        /// </summary>
        /// <param name="ref">ローカル変数。</param>
        /// <param name="result">値を受け取る変数。</param>
        /// <returns></returns>
        public override bool TryGetLocal(PLocalVariable @ref, out ILanderoValue result)
        {
            if(this.zj != null)
            {
                // A construct scope has no locals of its own, so local lookups are always
                // delegated to the parent through aab.
                return this.zj.aab(@ref, out result);
            }
            else
            {
                result = null;
                return false;
            }
        }

        public override bool TryGetVariable(string name, out PVariable var)
        {
            // Search order is instance field variables, then names added at run time in zi, then
            // static variables. The first match wins.
            return this.yw.FieldVariables.TryGetVariable(name, out var) || this.zi.bil(name, out var) || this.yw.StaticVariables.TryGetVariable(name, out var);
        }

        public override PVariable DeclareVariable(string name, Landero.TypeModel.PType type, bool strict)
        {
            // Returns null when zi.bim reports the name. strict plays no part here.
            if (this.zi.bim(name))
                return null;
            フィールド変数定義 var = new フィールド変数定義(name, type, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.ConstructDef);
            this.zi.bii(var, null);
            return var;
        }

        public override bool TryGetProcedure(string name, out Procedure entry)
        {
            // 自身の手順から探し、見つからなければ引き継ぎから探す
            if (this.yw.Procedures.TryGetProcedure(name, out entry))
                return true;
            if (this.zj != null)
                return this.zj.TryGetProcedure(name, out entry);
            entry = null;
            return false;
        }

        public override Landero.TypeModel.MatchState TryGetMethod(Landero.TypeModel.IProcedurePrototype prototype, out Landero.TypeModel.手順定義 result)
        {
            Landero.TypeModel.OverloadCollection argMatches = new Landero.TypeModel.OverloadCollection();
            // Overloads matching on this construct are gathered into argMatches. isOneResult
            // records whether exactly one was found before the parent is consulted.
            Landero.TypeModel.MatchState firstMatch = this.ConstructDef.TryGetMethodInfo(prototype, argMatches, false);
            bool isOneResult = argMatches.Count == 1;
            // 引継いでいるオブジェクトと照合
            if (firstMatch != Landero.TypeModel.MatchState.PerfectMatch)
            {
                Landero.TypeModel.MatchState parentMatch;
                if (this.zj != null)
                {
                    parentMatch = this.zj.TryGetMethod(prototype, out result);
                }
                else
                {
                    parentMatch = Landero.TypeModel.MatchState.Mismatch;
                    result = null;
                }
                // The parent's result is adopted only when ar.bbx accepts its match state, and it
                // is added to the candidates unless alf reports it already present.
                if (Landero.TypeModel.ar.bbx(parentMatch))
                {
                    firstMatch = parentMatch;
                    if (!argMatches.alf(result))
                        argMatches.Add(result);
                }
            }
            // The non-short-circuit | picks the first candidate when either the final list or this
            // construct alone had exactly one. For example, one own Match plus one parent Match
            // gives two candidates, yet the own one is returned. Two own matches give Mismatch and
            // a null result.
            if (argMatches.Count == 1 | isOneResult)
            {
                result = argMatches.FirstItem;
            }
            else
            {
                result = null;
                firstMatch = Landero.TypeModel.MatchState.Mismatch;
            }
            return firstMatch;
        }

        internal void RegisterEventHandler(ConstructEvent @event, Delegate @delegate)
        {
            // The dictionary is created on first registration. Dictionary.Add throws on a second
            // handler for the same event, so each event holds one delegate.
            if (this.za == null)
                this.za = new Dictionary<ConstructEvent, Delegate>();
            this.za.Add(@event, @delegate);
        }

        internal void RaiseEventHandler(ConstructEvent @event, PObjectConstruct sender)
        {
            // Raising an event with no registered handler does nothing.
            if (this.za == null || this.za.Count == 0)
                return;
            Delegate @delegate;
            if (this.za.TryGetValue(@event, out @delegate))
            {
                (@delegate as ConstructEventHandler).Invoke(this.yx, sender);
            }
        }

        /// <summary>
        /// イベントハンドラリスナに指定した句のコードを登録します。
        /// </summary>
        /// <returns></returns>
        internal bool BindEvent(IPObject 発信者, Landero.TypeModel.IPEventInfo イベント, Landero.Model.Procedure 場)
        {
            Landero.TypeModel.PType ptype = ((ILanderoValue)発信者).LanderoType;
            // Each binding gets its own EventProcess over this scope and the procedure. The
            // delegate ank produces for the event's handler type is handed to the sender's type to
            // attach, and that call's bool is returned.
            EventProcess art = new EventProcess(this, 場);
            art.cpi = 発信者;
            Delegate @delegate = art.ank(イベント.EventHandlerType);
            return ptype.__nd4735e3a265e16eee03f5971(発信者, イベント, @delegate);
        }

        internal override Landero.Model.IDeclarationCode DeclarationCode
        {
            get { return this.yw; }
        }
        internal override Procedure EntryProcedure
        {
            get { return this.yw.EntryCode; }
        }
        /// <summary>
        /// 最も内部のオブジェクト定義を取得します。
        /// </summary>
        public override Construct ConstructDef
        {
            get { return this.yw; }
        }

        /// <summary>
        /// このスコープのオブジェクトを取得します。
        /// </summary>
        internal override PObjectConstruct ConstructInstance
        {
            get { return this.yx; }
        }

        internal override ILanderoValue PendingResult
        {
            get { return this.zb; }
            set { this.zb = value; }
        }

        /// <summary>
        /// 関係した変数を取得します。
        /// </summary>
        internal override void CollectVariables(List<PVariable> list)
        {
            foreach (PVariable v in this.yw.Fields)
            {
                list.Add(v);
            }
            foreach (PVariable v in this.yw.StaticVariables)
            {
                list.Add(v);
            }
            // Variables added at run time through cod.cqj follow the declared fields and statics.
            foreach (PVariable v in this.cod.cqj)
            {
                list.Add(v);
            }
            // Only a ConstructScope parent is walked, so inherited construct variables are
            // appended after this construct's own. Any other kind of parent contributes nothing.
            if (this.zj is ConstructScope)
            {
                (this.zj as ConstructScope).CollectVariables(list);
            }
        }
    }
}
