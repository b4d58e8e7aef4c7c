/*
 * Holds the runtime scopes that resolve variables, procedures and methods while a construct's code
 * runs. A ConstructScope keeps a construct instance's fields, partly in an index-addressed array
 * and partly in a name-keyed store, and chains to a parent scope taken from the base object.
 * GlobalConstructScope also holds static fields and accepts any assignment. ProcedureScope holds
 * one call's arguments and locals and links to its ConstructScope through sl. BlockScope and
 * InnerBlockScope sit on a procedure or another block and forward most properties through sl.
 * Lookups try the innermost scope first and fall back along sl, so an inner name hides the same
 * name further out.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;
using Landero.Parser;
using Landero.Debugger;

namespace Landero.RuntimeModel {
    #region Construct系

    /// <summary>
    /// クラスの継承チェインの一部または全体を実行するコンテキストを表します。
    /// </summary>
    internal partial class ConstructScope : RuntimeScope {
        /// <summary>
        /// クラス型、PObjectConstruct、コンストラクタの呼び出し時情報を指定して、<see cref="ConstructScope"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="engine">処理を行う <see cref="ScriptEngine"/> を指定します。</param>
        /// <param name="target">オブジェクトを指定します。</param>
        /// <param name="includeStaticFields">静的フィールドも含むかどうかを表す値を指定します。</param>
        internal ConstructScope(ScriptEngine engine, PObjectConstruct target, bool includeStaticFields)
            : base(engine) {
            // Resolved before anything else so that sl is set; the parent comes from the base
            // object passed in target.Inheritance.
            ResolveParentScope(engine, target.Inheritance);
            bkp = target;

            bko = target.LanderoType as Construct;

            sk = new VariableStore();
            // Slot numbering: instance fields get 0..n-1 in bko.Fields order, then statics
            // continue from n when included. Example: 2 fields and 1 static with
            // includeStaticFields true give icount 3, fields at 0 and 1, and the static at 2. The
            // index is written onto the shared PFieldVariable objects, so scopes built for this
            // construct share the numbering. When icount is 0, bkq is left unassigned here.
            int index = 0;
            int icount = bko.FieldVariables.Count + (includeStaticFields ? bko.StaticVariables.Count : 0);
            if (icount > 0) {
                bkq = new ILanderoValue[icount];

                foreach (PFieldVariable var in bko.Fields) {
                    var.abl = index++;
                }
                if (includeStaticFields) {
                    foreach (PFieldVariable var in bko.StaticVariables) {
                        var.abl = index++;
                    }
                }
            }
        }

        /// <summary>
        /// The parent is the chw of the base object when it is a PObjectConstruct, otherwise
        /// engine.ayg.chw. With neither, it is null, which ends the chain for every lookup that
        /// tests sl.
        /// </summary>
        internal void ResolveParentScope(ScriptEngine engine, IPObject baseObj) {
            if (baseObj is PObjectConstruct) {
                sl = ((PObjectConstruct)baseObj).chw;
            } else if (engine.ayg != null) {
                sl = engine.ayg.chw;
            } else {
                sl = null;
            }
        }

        /// <summary>
        /// 指定した種類変数の値を取得できるかどうかを調べます。<see cref="RuntimeScope"/> クラスによってオーバーライドなどがなされる場合があります。
        /// </summary>
        /// <param name="variable">指定する種類変数を表します。</param>
        /// <param name="value">実行時値が格納されます。</param>
        /// <returns>実行時値を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetValue(PFieldVariable variable, out ILanderoValue value) {
            // Only fields declared by bko are served here; fields of other types go to the base
            // implementation.
            if (variable.DeclaringType == bko) {
                // A static field reached through a non-static instance goes through the object
                // returned by ti(bko). No object makes the read fail; a different object means the
                // value is read through that object's type.
                if (variable.IsStatic && !bkp.IsStatic) {
                    var obj = ti(bko);
                    if (obj == null) {
                        value = null;
                        return false;
                    }

                    //簡潔化が可能な動的コードの場合、継承チェインの動的・静的区分をまたぐアクセスがおこる。
                    if (obj != bkp) {
                        value = ((ILanderoValue)obj).LanderoType.GetFieldValue(obj, variable);
                        return true;
                    }
                }

                // An abl of -1 marks a field without an array slot; its value is kept by variable
                // in sk.
                if (variable.abl == -1) {
                    value = sk[variable];
                } else {
                    value = bkq[variable.abl];
                }
                return true;
            }
            return base.TryGetValue(variable, out value);
        }

        /// <summary>
        /// 指定した値を、指定した種類変数に設定できるかどうかを取得します。
        /// </summary>
        /// <param name="variable">指定する種類変数を表す <see cref="PFieldVariable"/> を指定します。</param>
        /// <param name="value">実行時値を指定します。</param>
        /// <returns>設定できる場合は true、そうでない場合は false。</returns>
        protected override bool TrySetValue(PVariable variable, ILanderoValue value) {
            // Fields of bko are routed the same way as in TryGetValue(PFieldVariable); for them
            // this returns false only when ti(bko) yields no object for a static field.
            if (variable.Kind == VariableKind.Field) {
                var fv = variable as PFieldVariable;
                if (fv.DeclaringType == bko) {
                    if (fv.IsStatic && !bkp.IsStatic) {
                        var obj = ti(bko);
                        if (obj != null) {
                            ((ILanderoValue)obj).LanderoType.SetFieldValue(obj, fv, value);
                        } else {
                            return false;
                        }
                    } else {
                        if (fv.abl == -1) {
                            sk[fv] = value;
                        } else {
                            // When a ValueReference is assigned and VariableStore.atc returns true
                            // for the current slot value, the slot is left unchanged and the
                            // assignment still reports success.
                            if (value is ValueReference && VariableStore.atc(ref value, bkq[fv.abl], variable.ValueType)) {
                                return true;
                            }
                            bkq[fv.abl] = value;
                        }
                    }
                    return true;
                }
            }

            // Any other variable goes to the parent scope; with no parent, the set fails.
            if (sl == null) {
                return false;
            }
            return sl.sz(variable, value);
        }

        /// <summary>
        /// Resolution order: a variable this scope can see, then one found through the parent
        /// chain. For a non-reference assignment to an unknown name, a new untyped field owned by
        /// bko is stored in sk; for a reference assignment, tw(122, identifier) is called instead.
        /// </summary>
        internal override PVariable AssignVariable(string identifier, ILanderoValue value, bool isRef) {
            PVariable var;
            if (TryGetVariable(identifier, out var)) {
                TrySetValue(var, value);
            } else if (sl != null && sl.TryGetVariable(identifier, out var)) {
                sl.sz(var, value);
            } else if (!isRef) {
                var = new PFieldVariable(
                        identifier,
                        null,
                        AccessModifiers.None,
                        FieldAccessTypes.ReadAndWrite,
                        bko
                    );
                sk.asw(var, value);
            } else {
                tw(122, identifier);
            }
            return var;
        }

        /// <summary>
        /// 指定したローカル変数の値を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="variable">指定するローカル変数を表します。</param>
        /// <param name="value">実行時値が格納されます。</param>
        public override bool TryGetValue(PLocalVariable variable, out ILanderoValue value) {
            // A construct scope keeps no locals of its own. Local reads go to the parent chain and
            // fail with a null value when there is no parent.
            if (sl != null) {
                return sl.tb(variable, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// 指定した名前の変数を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="name">指定する変数の名前を表します。</param>
        /// <param name="variable">変数が格納されます。</param>
        /// <returns>変数を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetVariable(
                string name,
                out PVariable variable
            ) {
            // Searches declared instance fields, then names in sk, then static variables, and
            // stops at the first match.
            if (
                    !bko.FieldVariables.TryGetVariable(name, out variable) &&
                    !sk.asz(name, out variable) &&
                    !bko.StaticVariables.TryGetVariable(name, out variable)
                ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定した名前の種類変数を宣言します。既に宣言されている場合は、宣言を行わずに null を戻します。
        /// </summary>
        /// <param name="identifier">変数名を指定します。</param>
        /// <param name="valueType">値の型を指定します。</param>
        /// <param name="isRef">宣言の種類を表す値を指定します。</param>
        /// <returns>宣言した変数またはnull。</returns>
        public override PVariable CreateVariable(string identifier, PType valueType, bool isRef) {
            // Only a name already in sk counts as a duplicate and gives null. Otherwise the new
            // PFieldVariable, owned by OwnerConstruct, is stored in sk with a null value.
            if (sk.ata(identifier)) {
                return null;
            }
            PVariable var = new PFieldVariable(
                    identifier, valueType, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, OwnerConstruct
                );
            sk.asw(var, null);
            return var;
        }

        /// <summary>
        /// この実行スコープおよび継承元のスコープが含む手順から、指定した名前の手順を検索します。
        /// </summary>
        /// <param name="name">検索する手順の名前を指定します。</param>
        /// <param name="code">手順が格納されます。</param>
        /// <returns>手順の取得に成功した場合は true、そうでない場合は false。</returns>
        public override bool TryGetProcedure(string name, out Procedure code) {
            // Procedures of bko are checked first, so one here hides a procedure of the same name
            // further up the parent chain.
            if (bko.Procedures.TryGetProcedure(name, out code)) {
                return true;
            }
            if (sl != null) {
                return sl.TryGetProcedure(name, out code);
            }
            code = null;
            return false;
        }

        /// <summary>
        /// この実行スコープおよび継承元のスコープが含む手順から、手順プロトタイプを満たす手順を検索します。
        /// </summary>
        /// <param name="mainPt">検索する手順プロトタイプを指定します。</param>
        /// <param name="method">手順が格納されます。</param>
        /// <param name="sender">呼び出し元の型を指定します。</param>
        /// <returns>一致の度合い。</returns>
        public override MatchLevel TryMatchMethod(IProcedurePrototype mainPt, out PMethodInfo method, PType sender) {

            OverloadCollection methodCandidates = new OverloadCollection();

            /* バインドを停止するのは、完全一致、かつ、候補数が1以上のとき                                           */
            /* 候補数が1のとき、下位の氏名空間に対するバインドを省略するとその少しあとのアサーションにひっかかる       */
            /* 候補数が2以上のとき、下位の氏名空間に対するバインドを省略すると、下位氏名空間の完全一致候補を省略    */
            /* する可能性がある                                                                           */

            MatchLevel candLevel = OwnerConstruct.TryGetMethodInfo(mainPt, methodCandidates, false);
            // Records whether this construct alone gave exactly one candidate, before the parent
            // is asked.
            bool foundFirstCandidate = (methodCandidates.Count == 1);

            // The parent chain is asked only when this construct has no complete match. A complete
            // match from the parent clears the weaker local candidates. Unless the parent reports
            // Mismatch, candLevel takes the parent's level, and the parent's method is added when
            // akw returns false for it.
            if (candLevel != MatchLevel.Complete) {
                MatchLevel candLevel2;
                if (sl != null) {
                    candLevel2 = sl.TryMatchMethod(mainPt, out method, sender);
                } else {
                    candLevel2 = MatchLevel.Mismatch;
                    method = null;
                }
                if (candLevel2 != MatchLevel.Mismatch) {
                    if (candLevel2 == MatchLevel.Complete) {
                        if (methodCandidates.Count != 0) {
                            methodCandidates.Clear();
                        }
                    }
                    candLevel = candLevel2;
                    if (!methodCandidates.akw(method)) {
                        methodCandidates.Add(method);
                    }
                }
            }
            // Example: one local partial candidate plus a different parent partial candidate gives
            // two entries, yet foundFirstCandidate keeps FirstItem as the result. Two local
            // partial candidates with a parent Mismatch give a null method and Mismatch.
            if (methodCandidates.Count == 1 || foundFirstCandidate) {
                method = methodCandidates.FirstItem;
            } else {
                method = null;
                candLevel = MatchLevel.Mismatch;
            }
            return candLevel;
        }

        #endregion

        /// <summary>
        /// The table is created on first use. Adding a second handler for the same ConstructEvent
        /// makes Dictionary.Add throw ArgumentException.
        /// </summary>
        internal void AddEventHandler(ConstructEvent ce, Delegate handler) {
            if (bkr == null) {
                bkr = new Dictionary<ConstructEvent, Delegate>();
            }
            bkr.Add(ce, handler);
        }

        /// <summary>
        /// Does nothing when no handler was ever added or none matches ce. Otherwise the handler is
        /// called with this scope's instance bkp and the created object.
        /// </summary>
        internal void RaiseEvent(ConstructEvent ce, PObjectConstruct created) {
            if (bkr == null) {
                return;
            }
            Delegate entry;
            if (bkr.TryGetValue(ce, out entry)) {
                var d = entry as ConstructEventHandler;
                d(bkp, created);
            }
        }

        internal override IDeclarationCode DeclaringCode {
            get { return bko; }
        }

        internal override Procedure CurrentProcedure {
            get { return bko.EntryCode; }
        }

        public override Construct OwnerConstruct {
            get { return bko; }
        }

        internal override PObjectConstruct ConstructInstance {
            get { return bkp; }
        }

        /// <summary>
        /// Gathers fields, statics and cep.chi, then recurses only into a parent that is itself a
        /// ConstructScope; any other kind of parent ends the walk.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable var in bko.Fields) {
                list.Add(var);
            }
            foreach (PVariable var in bko.StaticVariables) {
                list.Add(var);
            }

            foreach (PVariable var in cep.chi) {
                list.Add(var);
            }

            if (this.sl is ConstructScope) {
                var cic = this.sl as ConstructScope;
                cic.CollectVariables(list);
            }
        }
    }

    #region Procedure系

    /// <summary>
    /// 入れ子呼び出し内の<see cref="GroupingStatement"/>の反復実行を行うコンテキスト情報を表します。
    /// </summary>
    internal class BlockScope : RuntimeFrame {

        /// <summary>
        /// parent becomes sl, which receives name lookups and forwarded properties. encloser goes
        /// to the base and supplies sn, and sq is one more than encloser.cff.
        /// </summary>
        internal BlockScope(ScriptEngine engine, RuntimeScope parent, RuntimeScope encloser)
            : base(engine, encloser) {
            sl = parent;
            sk = new VariableStore();
            sn = encloser.sn;
            sq = encloser.cff + 1;
        }

        #region 一時的に<see langword="internal"/>にするメンバ

        /// <summary>
        /// Runs the block's statements in this scope and returns byj afterwards.
        /// </summary>
        internal ILanderoValue ExecuteBlock(BlockPhrase block) {
            ss(block.Statements);
            return byj;
        }

        #endregion

        /// <summary>
        /// Only names already in this block's sk are set here. A new non-reference name is handed
        /// to the parent through sl.sz, so it is never created in the block itself.
        /// </summary>
        internal override PVariable AssignVariable(string identifier, ILanderoValue value, bool isRef) {
            PVariable var;
            if (TryGetVariable(identifier, out var)) {
                TrySetValue(var, value);
            } else if (!isRef) {
                var = sl.sz(identifier, value, isRef);
            } else {
                tw(122, identifier);
            }
            return var;
        }

        /// <summary>
        /// 指定した名前の変数を取得できるかどうかを調べます。<see cref="RuntimeScope"/> クラスによってオーバーライドなどがなされる場合があります。
        /// </summary>
        /// <param name="name">指定する変数の名前を表します。</param>
        /// <param name="variable">変数が格納されます。</param>
        /// <returns>変数を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetVariable(
                string name,
                out PVariable variable
            ) {
            // Only the block's own store is searched; variables of enclosing scopes are reached
            // through the TryGetValue overloads instead.
            return sk.asz(name, out variable);
        }

        /// <summary>
        /// 指定したローカル変数の値を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="variable">指定するローカル変数を表します。</param>
        /// <param name="value">実行時値が格納されます。</param>
        public override bool TryGetValue(PLocalVariable variable, out ILanderoValue value) {
            // A local stored in this block wins; otherwise the parent chain is asked, and the read
            // fails when there is no parent.
            if (sk.atb(variable, out value)) {
                return true;
            }
            if (sl != null) {
                return sl.tb(variable, out value);
            }
            value = null;
            return false;
        }

        public override bool TryGetValue(PArgVariable variable, out ILanderoValue value) {
            PVariable v;
            // A block variable with the same name as an argument hides it, and its value is read
            // through tb in this scope.
            if (TryGetVariable(variable.Name, out v)) {
                return this.tb(v, out value);
            }
            return base.TryGetValue(variable, out value);
        }

        /// <summary>
        /// 指定した名前の変数を宣言します。既に宣言されている場合は、宣言を行わずに null を戻します。
        /// </summary>
        /// <param name="identifier">変数名を指定します。</param>
        /// <param name="valueType">値の型を指定します。</param>
        /// <param name="isRef">このスコープに宣言するかどうかを表す値を指定します。false の場合は親のスコープに宣言します。</param>
        /// <returns>宣言した変数またはnull。</returns>
        public override PVariable CreateVariable(string identifier, PType valueType, bool isRef) {
            PVariable var;
            // With isRef true, the variable is created in this block, owned by the procedure
            // reported through sl, and watched when a debug tracer is attached; a name already in
            // sk gives null. With isRef false, the parent creates it.
            if (!isRef) {
                var = sl.CreateVariable(identifier, valueType, isRef);
            } else {
                if (!sk.ata(identifier)) {
                    var = new PLocalVariable(identifier, valueType, CurrentProcedure);
                    sk.asw(var, null);
                    if (DebugTracer != null) {
                        DebugTracer.cfn.ajt(new VariableWatch(var), var.Name);
                    }
                } else {
                    var = null;
                }
            }
            if (var == null) {
                return null;
            }
            return var;
        }

        /// <summary>
        /// Block variables are listed before those of the enclosing scopes.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable var in sk.chi) {
                list.Add(var);
            }
            if (this.sl != null) {
                this.sl.CollectVariables(list);
            }
        }

        /// <summary>
        /// These members read through sl, so a stack of blocks reports the procedure, construct and
        /// instance of the scope beneath it.
        /// </summary>
        internal override Procedure CurrentProcedure {
            get { return this.sl.CurrentProcedure; }
        }

        public override Construct OwnerConstruct {
            get { return this.sl.OwnerConstruct; }
        }

        internal override PObjectConstruct ConstructInstance {
            get { return this.sl.ConstructInstance; }
        }

        internal override ConstructScope RootConstructScope {
            get { return this.sl.RootConstructScope; }
        }

        /// <summary>
        /// Setting IsSuspended or DebugTracer on a block changes the parent, so nested blocks share
        /// one value.
        /// </summary>
        public override bool IsSuspended {
            get {
                return sl.IsSuspended;
            }
            set {
                sl.IsSuspended = value;
            }
        }

        internal override IDeclarationCode DeclaringCode {
            get {
                return sl.DeclaringCode;
            }
        }

        internal override DebugHandler DebugTracer {
            get {
                return sl.DebugTracer;
            }
            set {
                sl.DebugTracer = value;
            }
        }
    }

    /// <summary>
    /// Procedureの単位実行時の実行時情報を保持するためのコンテキスト クラスを表します。
    /// </summary>
    internal sealed partial class ProcedureScope : RuntimeFrame {
        /// <summary>
        /// Used when another scope encloses the call. sn and sq come from it, and it is kept in
        /// byk, which Invoke uses for argument errors and CollectCallees follows.
        /// </summary>
        internal ProcedureScope(Procedure code, ConstructScope encloser, RuntimeScope encloser_) : this(code, encloser) {
            if (encloser_ != null) {
                sn = encloser_.sn;
                byk = encloser_;
                sq = encloser_.cff + 1;
            }
        }

        /// <summary>
        /// The construct scope becomes sl. byr holds one slot per parameter plus one per gz entry,
        /// and byl one per PLocalVariable in LocalVariables. Example: 2 parameters and a gz of 3
        /// entries give byr 5 slots.
        /// </summary>
        internal ProcedureScope(Procedure code, ConstructScope cic)
            : base(cic.sh, null) {
            byp = code;
            byn = code.Construct;
            byo = cic.ConstructInstance;
            sl = cic;

            int count = 0;
            if (code.gz != null) {
                count += code.gz.Count;
            }

            sk = new VariableStore();
            byr = new ILanderoValue[code.Parameters.Length + count];


            int count2 = 0;
            foreach (var v in code.LocalVariables) {
                if (v is PLocalVariable) {
                    count2++;
                }
            }
            byl = new ILanderoValue[count2];
        }

        internal ILanderoValue Invoke(params ILanderoValue[] needs) {

            if (needs != null) {
                var param = byp.Parameters;

                // Values in needs match parameters by position. Parameters that are not
                // IVariableParameter are skipped but still use up their index.
                for (int i = 0; i < param.Length; i++) {
                    var p = param[i];
                    if (p is IVariableParameter) {
                        var ip = (IVariableParameter)p;
                        // With too few values, the error goes to byk when set, otherwise to this
                        // scope, and Invoke returns null without running the body.
                        if (i >= needs.Length) {
                            RuntimeScope encloser = byk != null ? byk : this;
                            encloser.tw(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        // A value that ir rejects reports error 114 with the particle text, or an
                        // empty string for a parameter without a particle, plus the expected type
                        // name.
                        if (!ip.Variable.ir(needs[i])) {
                            RuntimeScope encloser =
                            byk != null ? byk : this;

                            if (p is ParticleComplement) {
                                encloser.tw(114, ((ParticleComplement)p).Particle.Text, ip.Variable.ValueType.Name);
                            } else {
                                encloser.tw(114, "", ip.Variable.ValueType.Name);
                            }

                            return null;
                        }
                        sz(ip.Variable, needs[i]);
                    }
                }
            }

            // The body runs only when tz returns true; otherwise Invoke returns null.
            if (!tz()) {
                return null;
            }

            this.ss(byp.Statements);

            // A Break or Continue reaching the procedure's end is reported as an error because no
            // loop encloses it here. A Return is reset to NotSet so it ends at this call.
            switch (sp) {
                case ControlState.Continue:
                case ControlState.Break:
                    tw(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                case ControlState.Return:
                    __n535fa30d7e25dd8a49f15367(ControlState.NotSet);
                    break;
            }

            // A procedure that requires a result must have set one by the time its body has
            // finished normally or by returning.
            if (!byq && byp.IsReturnRequired && sp == ControlState.NotSet) {
                tw(new LanderoException("この手順では必ず結果を指定する必要があります。"));
            }

            return this.byj;
        }

        /// <summary>
        /// A null value, or a procedure without a ReturnValueType, is always accepted. Otherwise
        /// the value's type must be assignable, or a LanderoException names the expected type. byq
        /// then records that a result was set, which Invoke checks for procedures that require one.
        /// </summary>
        internal override void SetReturnValue(ILanderoValue value) {
            PType type = byp.ReturnValueType;
            if (value == null || type == null || type.IsAssignable(value.LanderoType)) {
                base.SetReturnValue(value);
                byq = true;
            } else {
                throw new LanderoException("戻り値は、" + type.Name + "型でなければなりません。");
            }
        }

        /// <summary>
        /// 指定したコレクションに、EntryCodeから現在の実行コンテキストまでの実行トレース情報を追加します。
        /// </summary>
        /// <param name="collection">実行トレース情報を追加するコレクション。</param>
        internal override void CollectCallees(List<InspectorCalleeInfo> collection) {
            // The base trace comes first, then that of the enclosing scope when one was given.
            base.CollectCallees(collection);
            if (byk != null) {
                byk.CollectCallees(collection);
            }
        }

        /// <summary>
        /// 指定した入力パラメーターの値を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="variable">入力パラメーターを指定します。</param>
        /// <param name="value">指定した入力パラメーターの値が格納されます。</param>
        /// <returns>値を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetValue(PArgVariable variable, out ILanderoValue value) {
            PArgVariable av = (PArgVariable)variable;
            // Arguments of another procedure are rejected with ArgumentException. Otherwise the
            // value is read from byr at the argument's auh slot and may still be null.
            if (av.Declared != byp) {
                throw new ArgumentException("不適切な変数操作です。" + variable.Name);
            }
            value = byr[av.auh];
            return true;
        }

        /// <summary>
        /// 指定したローカル変数の値を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="variable">指定するローカル変数を表します。</param>
        /// <param name="value">実行時値が格納されます。</param>
        public override bool TryGetValue(PLocalVariable variable, out ILanderoValue value) {
            PLocalVariable lv = (PLocalVariable)variable;
            // A local with a null Declared is accepted. Locals with alk -1 are kept by variable in
            // sk; the others use their byl slot.
            if (lv.Declared != null && lv.Declared != byp) {
                throw new ArgumentException("不適切な変数操作です。" + variable.Name);
            }
            if (lv.alk == -1) {
                return sk.atb(variable, out value);
            } else {
                value = byl[lv.alk];
                return true;
            }
        }

        /// <summary>
        /// 指定した値を、指定した変数に設定できるかどうかを取得します。
        /// </summary>
        /// <param name="variable">値を設定する変数を指定します。</param>
        /// <param name="value">実行時値を指定します。</param>
        /// <returns>設定できる場合は true、そうでない場合は false。</returns>
        protected override bool TrySetValue(PVariable variable, ILanderoValue value) {
            // Arguments are written to byr, with the same ValueReference handling as field slots.
            // Locals go through bym, and any other kind of variable is passed to sl.
            if (variable.Kind == VariableKind.Argument) {
                var av = variable as PArgVariable;
                if (av.Declared != byp) {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                if (value is ValueReference && VariableStore.atc(ref value, byr[av.auh], variable.ValueType)) {
                    return true;
                }
                byr[av.auh] = value;
            } else if (variable is PLocalVariable) {
                var lv = variable as PLocalVariable;
                if (lv.Declared != null && lv.Declared != byp) {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                bym(variable, value, lv);
            } else {
                return sl.sz(variable, value);
            }
            return true;
        }

        /// <summary>
        /// Like BlockScope.AssignVariable: only variables this procedure can see are set here, and
        /// a new non-reference name is created through the construct scope.
        /// </summary>
        internal override PVariable AssignVariable(string identifier, ILanderoValue value, bool isRef) {
            PVariable var;
            if (TryGetVariable(identifier, out var)) {
                TrySetValue(var, value);
            } else if (!isRef) {
                var = sl.sz(identifier, value, isRef);
            } else {
                tw(122, identifier);
            }
            return var;
        }

        internal void StoreVariable(PVariable variable, ILanderoValue value) {
            sk.asw(variable, value);
        }

        /// <summary>
        /// 指定した名前の変数を取得できるかどうかを調べます。
        /// </summary>
        /// <param name="name">指定する変数の名前を表します。</param>
        /// <param name="variable">変数が格納されます。</param>
        /// <returns>変数を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetVariable(
                string name,
                out PVariable variable
            ) {
            // Declared locals of the procedure are searched before locals created at run time in
            // sk.
            if (
                    !byp.LocalVariables.TryGetVariable(name, out variable) &&
                    !sk.asz(name, out variable)
                ) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定した名前の変数を宣言します。既に宣言されている場合は、宣言を行わずに null を戻します。
        /// </summary>
        /// <param name="identifier">変数名を指定します。</param>
        /// <param name="valueType">値の型を指定します。</param>
        /// <param name="isRef">このスコープに宣言するかどうかを表す値を指定します。false の場合は親のスコープに宣言します。</param>
        /// <returns>宣言した変数またはnull。</returns>
        public override PVariable CreateVariable(string identifier, PType valueType,bool isRef) {
            PVariable var;
            // Non-reference declarations, and any declaration inside the construct's EntryCode, go
            // to the ConstructScope and become fields in its sk. Only other reference declarations
            // create a PLocalVariable here, and null is returned when sk already has the name.
            if (!isRef || byp == OwnerConstruct.EntryCode) {
                var = sl.CreateVariable(identifier, valueType, isRef);
            } else {
                if (!sk.ata(identifier)) {
                    var = new PLocalVariable(identifier, valueType, byp);
                    StoreVariable(var, null);

                } else {
                    var = null;
                }
            }

            return var;
        }

        /// <summary>
        /// Lists declared locals, then run-time locals, then the variables of the enclosing scopes.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable var in byp.LocalVariables) {
                list.Add(var);
            }
            foreach (PVariable var in sk.chi) {
                list.Add(var);
            }
            if (this.sl != null) {
                this.sl.CollectVariables(list);
            }
        }

        internal override Procedure CurrentProcedure {
            get { return byp; }
        }

        internal override IDeclarationCode DeclaringCode {
            get { return byp; }
        }
        public override Construct OwnerConstruct {
            get { return byn; }
        }

        internal override PObjectConstruct ConstructInstance {
            get { return byo; }
        }
    }

    /// <summary>
    /// コンストラクタの初期化要素の単位実行時の情報を保持するためのコンテキスト クラスを表します。
    /// </summary>
    internal sealed partial class GlobalConstructScope : ConstructScope {
        /// <summary>
        /// 型を指定して、<see cref="GlobalConstructScope"/> クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="engine">処理を行う <see cref="ScriptEngine"/> を指定します。</param>
        /// <param name="target">オブジェクトを指定します。</param>
        internal GlobalConstructScope(ScriptEngine engine, PObjectConstruct target)
            : base(engine, target, true) {
        }

        /// <summary>
        /// 指定した木型とクラスの組み合わせがスコープ内で有効かどうかを表す値を返します。
        /// </summary>
        /// <param name="m">木型とクラスを指定します。</param>
        /// <returns>有効であれば <see langword="true"/>、そうでなければ <see langword="false"/>。</returns>
        public override bool IsAccessibleMember(IPMemberInfo m) {
            // A member is accessible when the primary file's Global type inherits its declaring
            // type, or when that type is a global class in a namespace listed in
            // cey.References.cec. Only otherwise does the base rule decide.
            if (sh.PrimaryLanderoFile.Global.IsInherit(m.DeclaringType)) {
                return true;
            }
            bool existInAlice = false;
            foreach (IPNamespace ispc in cey.References.cec.Values) {
                foreach (PType type in ispc.Types.List) {
                    if (type.IsGlobalClass && type == m.DeclaringType) {
                        existInAlice = true;
                        break;
                    }
                }
                if (existInAlice) {
                    break;
                }
            }
            if (existInAlice) {
                return true;
            }

            return base.IsAccessibleMember(m);
        }

        /// <summary>
        /// 手順プロトタイプを満たす手順を検索します。
        /// </summary>
        /// <param name="mainPt">検索する手順プロトタイプを指定します。</param>
        /// <param name="method">手順が格納されます。</param>
        /// <param name="sender">呼び出し元の型を指定します。</param>
        /// <returns>一致の度合い。</returns>
        public override MatchLevel TryMatchMethod(IProcedurePrototype mainPt, out PMethodInfo method, PType sender) {
            // Unlike ConstructScope, there is no search through the construct and its parents. An
            // fd prototype is matched against its cji, and any other prototype against the
            // overloads of its verb.
            if (mainPt is fd) {
                return (mainPt as fd).cji.aks(mainPt, out method, sender);
            }
            return mainPt.PVerb.Overloads.aks(mainPt, out method, sender);
        }

        protected override bool TrySetValue(PVariable variable, ILanderoValue value) {
            // Assignments the base scope cannot place are stored by variable in sk, so this
            // override always returns true.
            if (base.TrySetValue(variable, value)) {
                return true;
            }
            this.sk[variable] = value;
            //初期化コンストラクタは動的に宣言された変数を格納する
            return true;
        }

        /// <summary>
        /// Collects disposables for DisposeAll, creating the list on first use.
        /// </summary>
        internal override void __n5feceb66ffc86f38d952786c(IDisposable disposeTarget) {
            if (byu == null) {
                byu = new List<IDisposable>();
            }
            byu.Add(disposeTarget);
        }

        internal void DisposeAll() {
            // Disposes in registration order; nothing happens when none were registered.
            if (byu != null) {
                for (int i = 0; i < byu.Count; i++) {
                    byu[i].Dispose();
                }
            }
        }

        /// <summary>
        /// The tracer is kept in this scope's own byv field rather than forwarded through sl.
        /// </summary>
        internal override DebugHandler DebugTracer {
            get { return byv; }
            set { byv = value; }
        }
    }

    /// <summary>
    /// 入れ子呼び出し内の<see cref="Landero.Model.Statement.VariableDeclarationStatement"/>の反復実行を行うコンテキスト情報を表します。
    /// </summary>
    internal sealed partial class InnerBlockScope : BlockScope {
        /// <summary>
        /// parent serves as both parent and encloser. sq is then set to byk.cff, replacing
        /// BlockScope's value. byl gets one slot per declared variable, and byx keeps the list for
        /// the ownership checks below.
        /// </summary>
        internal InnerBlockScope(ScriptEngine engine, RuntimeScope parent, VariableList declared)
            : base(engine, parent, parent) {
            sq = byk.cff;
            byl = new ILanderoValue[declared.Count];
            byx = declared;
        }

        /// <summary>
        /// 指定した内部変数の値を取得できるかどうかを調べます。<see cref="RuntimeScope"/> クラスによってオーバーライドなどがなされる場合があります。
        /// </summary>
        /// <param name="pvar">指定する内部変数を表します。</param>
        /// <param name="value">実行時値が格納されます。</param>
        /// <returns>値を取得できる場合は true、そうでない場合は false。</returns>
        public override bool TryGetValue(PInnerVariable pvar, out ILanderoValue value) {

            // Only a variable from this declaration list that has a slot (alk not -1) is read from
            // byl; any other goes to the base lookup.
            if (pvar.LocalVariables == byx && pvar.alk != -1) {
                value = byl[pvar.alk];
                return true;
            }

            return base.TryGetValue(pvar, out value);
        }

        /// <summary>
        /// 指定した値を、指定した変数に設定できるかどうかを取得します。
        /// </summary>
        /// <param name="variable">値を設定する変数を指定します。</param>
        /// <param name="value">実行時値を指定します。</param>
        /// <returns>可能な場合は true、そうでない場合は false。</returns>
        protected override bool TrySetValue(PVariable variable, ILanderoValue value) {
            // Writes to this list's slotted inner variables go through bym; everything else falls
            // back to BlockScope's rules.
            if (variable.Kind == VariableKind.Inner) {
                PInnerVariable pvar = variable as PInnerVariable;

                if (pvar.LocalVariables == byx && pvar.alk != -1) {
                    bym(variable, value, pvar);
                    return true;
                }
            }
            return base.TrySetValue(variable, value);
        }

        /// <summary>
        /// ループ変数宣言の<see cref="PInnerVariable"/>の値を<paramref name="parent"/>の戻り値として戻します。
        /// </summary>
        /// <param name="parent">ループ変数宣言の<see cref="PInnerVariable"/>の値を戻り値として設定する<see cref="RuntimeScope"/>。</param>
        internal void PassReturnValue(RuntimeScope parent) {
            // The value is set on the parent first, then ControlState.Return is passed to it.
            parent.SetReturnValue(byj);
            parent.__n535fa30d7e25dd8a49f15367(ControlState.Return);
        }

        /// <summary>
        /// 指定したコレクションに、EntryCodeから現在の実行コンテキストまでの実行トレース情報を追加します。
        /// </summary>
        /// <param name="collection">実行トレース情報を追加するコレクション。</param>
        internal override void CollectCallees(List<InspectorCalleeInfo> collection) {
            // Only the enclosing scope's trace is added; this scope adds no entry of its own.
            this.byk.CollectCallees(collection);
        }

        /// <summary>
        /// Lists the declared inner variables, then sk, then the enclosing scopes' variables.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable var in byx) {
                list.Add(var);
            }
            foreach (PVariable var in sk.chi) {
                list.Add(var);
            }

            if (this.sl != null) {
                this.sl.CollectVariables(list);
            }
        }

        /// <summary>
        /// Reads and writes go to byk, so the block shares its result with the enclosing scope.
        /// </summary>
        internal override ILanderoValue ResultValue {
            get {
                return byk.ResultValue;
            }
            set {
                byk.ResultValue = value;
            }
        }
    }
    #endregion
}
