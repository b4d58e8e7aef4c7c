/*
 * Holds the runtime variables and procedure lookup for one instance of a Construct type. Declared
 * fields live in a values array indexed by each field's SlotIndex, while names created at run time
 * go into the inherited Variables table with SlotIndex -1. Static fields read or written from a
 * non-static instance are redirected to the type's static instance. Lookups the construct cannot
 * satisfy fall through to the Outer scope chosen by SetParentScope, and event handlers are kept in
 * a lazily created table.
 */
namespace Landero.RuntimeModel
{
    using System.Collections.Generic;

    using Model;
    using TypeModel;

    internal class ConstructScope : ExecutionScope
    {
        Construct declCode;
        PObjectConstruct mainInstance;
        ILanderoValue[] values;
        Dictionary<ConstructEvent, System.Delegate> cacheEvents;

        /// <summary>
        /// 初期化
        /// </summary>
        internal ConstructScope(ScriptEngine engine, PObjectConstruct instance, bool isStatic) : base(engine)
        {
            this.SetParentScope(engine, instance.Inheritance);
            this.mainInstance = instance;
            this.declCode = instance.LanderoType as Construct;
            int index = 0;
            // Static fields get slots only in the static instance's scope. For example, 2 instance
            // fields and 1 static field with isStatic true give an array of 3: slots 0 and 1 for
            // the fields and slot 2 for the static field.
            var count = this.declCode.FieldVariables.Count +
                (isStatic ? this.declCode.StaticVariables.Count : 0);

            // With no fields, values stays null and no SlotIndex is assigned.
            if (count > 0)
            {
                values = new ILanderoValue[count];

                foreach (フィールド変数定義 field in this.declCode.Fields)
                {
                    // SlotIndex is stored on the type's field definitions, so the numbering is
                    // shared by every scope built for that type. Instance fields always come
                    // first, which keeps their slots the same whether isStatic is true or not.
                    field.SlotIndex = index;
                    ++index;
                }
                if (isStatic)
                {
                    foreach (フィールド変数定義 field in this.declCode.StaticVariables)
                    {
                        field.SlotIndex = index;
                        ++index;
                    }
                }
            }
        }

        internal void SetParentScope(ScriptEngine engine, IPObject parent)
        {
            // An instance whose parent is itself a construct object shares that object's outer
            // scope. Otherwise the outer scope is the parent engine's current call, or none for a
            // top-level engine.
            if (parent is PObjectConstruct)
            {
                this.Outer = (parent as PObjectConstruct).Outer;
            }
            else
            {
                if (engine.Parent != null)
                {
                    this.Outer = engine.Parent.CurrentCall;
                }
                else
                {
                    this.Outer = null;
                }
            }
        }

        /// <summary>
        /// 指定した変数の値を取得する
        /// </summary>
        /// <param name="variable">取得先の変数</param>
        /// <param name="value">値</param>
        /// <returns>取得に成功したかどうか</returns>
        public override bool TryGetFieldValue(フィールド変数定義 variable,
            out ILanderoValue value)
        {
            if (variable.DeclaringType == this.declCode)
            {
                // A static field read through an ordinary instance is served by the type's static
                // instance. If there is none the read fails, and if that instance is this one the
                // value comes from local storage below.
                if (variable.IsStatic && this.mainInstance.IsStatic == false)
                {
                    var seachstccallInstance = GetStaticInstance(this.declCode);
                    if (seachstccallInstance == null)
                    {
                        value = null;
                        return false;
                    }
                    else
                    {
                        if (seachstccallInstance != this.mainInstance)
                        {
                            value = seachstccallInstance.LanderoType.GetFieldValue(seachstccallInstance,
                                variable);
                            return true;
                        }
                    }
                }
                // SlotIndex -1 marks a field without a slot, kept in the Variables table instead
                // of the values array.
                if (variable.SlotIndex == -1)
                {
                    return this.Variables.TryGetValue(variable, out value);
                }
                else
                {
                    value = this.values[variable.SlotIndex];
                    return true;
                }
            }
            return base.TryGetFieldValue(variable, out value);
        }

        /// <summary>
        /// 変数の値を設定する
        /// </summary>
        /// <param name="variable">変数</param>
        /// <param name="value">値</param>
        /// <returns>成功ならtrue</returns>
        protected override bool TrySetVariable(PVariable variable, ILanderoValue value)
        {
            // Only fields declared by this construct are stored here. Every other variable,
            // including a field of another type, is handed to the outer scope, and the set fails
            // when there is none.
            if (variable.Kind == VariableKind.Field)
            {
                var field = variable as フィールド変数定義;
                if (field.DeclaringType == this.declCode)
                {
                    // As with reads, a static field set from an ordinary instance goes to the
                    // static instance, and the set fails if that instance does not exist.
                    if (field.IsStatic && this.mainInstance.IsStatic == false)
                    {
                        var instance = GetStaticInstance(this.declCode);
                        if (instance != null)
                        {
                            instance.LanderoType.SetFieldValue(instance, field, value);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    if (field.SlotIndex == -1)
                    {
                        this.Variables[field] = value;
                    }
                    else
                    {
                        this.values[field.SlotIndex] = value;
                    }
                    return true;
                }
            }
            return this.Outer != null && this.Outer.SetVariableValue(variable, value);
        }

        internal override PVariable GetOrCreateVariable(string name, ILanderoValue value,
            bool additional)
        {
            PVariable variable;
            // Lookup order is this construct, then the outer scope. Only when neither has the name
            // is a new untyped field declared here; with additional set to true an unknown name is
            // reported as error 122 instead.
            if (SearchVariable(name, out variable))
            {
                this.TrySetVariable(variable, value);
            }
            else if (this.Outer != null && this.Outer.SearchVariable(name, out variable))
            {
                this.Outer.SetVariableValue(variable, value);
            }
            else if (additional == false)
            {
                variable = new フィールド変数定義(name, null,
                    AccessModifiers.None, FieldAccessTypes.ReadAndWrite,
                    this.declCode);
                this.Variables.Declare(variable, value);
            }
            else
            {
                this.ReportError(122, name);
            }
            return variable;
        }

        /// <summary>
        /// ローカル変数の値を取得する
        /// </summary>
        /// <param name="variable">変数</param>
        /// <param name="value">値</param>
        /// <returns>取得に成功したかどうか</returns>
        public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
        {
            if (this.Outer != null)
            {
                // A construct scope has no locals of its own, so local variables are resolved only
                // through the outer scope.
                return this.Outer.TryResolveLocalValue(variable, out value);
            }
            value = null;
            return false;
        }

        /// <summary>
        /// 変数を名前で探す
        /// </summary>
        /// <param name="name">変数名</param>
        /// <param name="variable">見つかった変数</param>
        /// <returns>見つかったかどうか</returns>
        public override bool SearchVariable(string name, out PVariable variable)
        {
            // On a name clash, declared instance fields win over run-time variables, which win
            // over static fields.
            return this.declCode.FieldVariables.TryGetVariable(name, out variable) ||
                this.Variables.TryGetVariable(name, out variable) ||
                this.declCode.StaticVariables.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// 変数を宣言する
        /// </summary>
        /// <param name="name">変数名</param>
        /// <param name="vt">変数の型</param>
        /// <param name="additional">必要に応じて宣言するかどうか</param>
        /// <returns>変数情報</returns>
        public override PVariable CreateVariable(
            string name, PType vt, bool additional)
        {
            // A name already present as a field in Variables is not redeclared and null is
            // returned; otherwise the new field starts with a null value.
            if (this.Variables.ContainsFromFieldOnly(name))
            {
                return null;
            }

            var field = new フィールド変数定義(name, vt, AccessModifiers.None, FieldAccessTypes.ReadAndWrite, this.ConstructDefinition);
            this.Variables.Declare(field, null);

            return field;
        }

        /// <summary>
        /// 手続きを取得する
        /// </summary>
        /// <param name="name">メソッド名</param>
        /// <param name="info">手続き</param>
        /// <returns>成功ならtrue</returns>
        public override bool TryGetProcedure(string name, out Landero.Model.Procedure info)
        {
            // Procedures declared on the construct hide same-named ones in outer scopes.
            if (this.declCode.Procedures.TryGetProcedure(name, out info))
            {
                return true;
            }
            else if (this.Outer != null)
            {
                return this.Outer.TryGetProcedure(name, out info);
            }
            info = null;
            return false;
        }

        /// <summary>
        /// 手続き情報を取得する
        /// </summary>
        /// <param name="prototype">手続き並び</param>
        /// <param name="info">手続き</param>
        /// <returns>成功かどうか</returns>
        public override MatchState MatchProcedure(IProcedurePrototype prototype, out 手順定義 info)
        {
            var overloads = new OverloadCollection();
            // Local overloads are gathered first; result0 records whether exactly one was found
            // before any outer candidate is added.
            var state = this.declCode.TryGetMethodInfo(prototype, overloads, false);
            var result0 = (overloads.Count == 1);

            // Short of a perfect local match, the outer scope is asked too. Its candidate is added
            // only when it is a valid code block not already in the list; otherwise the local
            // state is kept.
            if (state != MatchState.PerfectMatch)
            {
                var localState = state;
                if (this.Outer != null)
                {
                    state = Outer.MatchProcedure(prototype, out info);
                }
                else
                {
                    state = MatchState.Mismatch;
                    info = null;
                }

                if (MatchStateEx.IsValidCodeBlock(state))
                {
                    if (overloads.ContainsCodeBlock(info) == false)
                    {
                        overloads.Add(info);
                    }
                }
                else
                {
                    state = localState;
                }
            }

            // One candidate in total, or exactly one local candidate, picks the first entry. For
            // example, one local partial match plus a valid outer match gives two entries, but
            // result0 is true, so the local one is chosen with the outer scope's state. Two or
            // more local candidates always end in a mismatch.
            if (overloads.Count == 1 | result0)
            {
                info = overloads.FirstItem;
            }
            else
            {
                info = null;
                state = MatchState.Mismatch;
            }

            return state;
        }

        /// <summary>
        /// 指定したイベントを記録する
        /// </summary>
        /// <param name="ce">イベント</param>
        /// <param name="callback">呼出されるデリゲート</param>
        internal void AddEventHandler(ConstructEvent ce, System.Delegate callback)
        {
            if (this.cacheEvents == null)
            {
                this.cacheEvents = new Dictionary<ConstructEvent, System.Delegate>();
            }
            // Dictionary.Add throws on a second handler for the same event, so each ConstructEvent
            // can be recorded only once per scope.
            this.cacheEvents.Add(ce, callback);
        }

        /// <summary>
        /// 指定したイベントが記録されていれば発生させる
        /// </summary>
        /// <param name="ce">イベント</param>
        /// <param name="items">引数</param>
        internal void RaiseEvent(ConstructEvent ce, PObjectConstruct items)
        {
            if (this.cacheEvents == null)
            {
                return;
            }

            System.Delegate callback;
            // The stored delegate is invoked as a ConstructEventHandler with this scope's instance
            // as its first argument; events that were never recorded are ignored.
            if (this.cacheEvents.TryGetValue(ce, out callback))
            {
                (callback as ConstructEventHandler)(this.mainInstance, items);
            }
        }

        /// <summary>
        /// イベントが発生することを登録する。
        /// </summary>
        /// <param name="value">コンストラクト型を持つオブジェクト</param>
        /// <param name="name">イベント情報</param>
        /// <param name="eh">イベント処理メソッド情報</param>
        internal bool BindEvent(IPObject value, IPEventInfo name,
            Procedure eh)
        {
            var pt = value.LanderoType;

            // The procedure is wrapped in a ProcedureRunner tied to this scope, so the handler
            // runs with this construct's variables. The resulting delegate has the event's handler
            // type and is registered through the target object's type.
            var runner = new ProcedureRunner(this, eh);
            var @delegate = runner.CreateDelegate(name.EventHandlerType);
            var result = pt.AddEventHandler(value, name, @delegate);
            return result;
        }

        /// <summary>
        /// 自分を表す手続き情報を取得する
        /// </summary>
        internal override IDeclarationCode DeclarationCode
        {
            get { return this.declCode; }
        }
        internal override Procedure EntryProcedure
        {
            get { return this.declCode.EntryCode; }
        }

        /// <summary>
        /// 自分自身の型情報を取得する
        /// </summary>
        /// <returns>型情報</returns>
        public override Construct ConstructDefinition
        {
            get
            {
                return this.declCode;
            }
        }

        /// <summary>
        /// 動作しているオブジェクトを取得する
        /// </summary>
        /// <returns>オブジェクト</returns>
        internal override PObjectConstruct ConstructObject
        {
            get
            {
                return this.mainInstance;
            }
        }

        /// <summary>
        /// 利用できるすべての変数を列挙する
        /// </summary>
        /// <param name="variables">追加する先</param>
        internal override void CollectVariables(List<PVariable> variables)
        {
            // Collects declared fields, static fields and runtime variables, then adds those of
            // the outer scope only when it is itself a ConstructScope.
            foreach (var item in this.declCode.Fields)
            {
                variables.Add(item);
            }
            foreach (var item in this.declCode.StaticVariables)
            {
                variables.Add(item);
            }
            foreach (var item in this.Runtime.RuntimeVariables)
            {
                variables.Add(item);
            }
            if (this.Outer is ConstructScope)
            {
                (this.Outer as ConstructScope).CollectVariables(variables);
            }
        }
    }
}
