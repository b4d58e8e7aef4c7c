/*
 * Execution frame for a single call of a Procedure. Arguments sit in ayk at each argument's azo,
 * and by-reference arguments are stored as ByRefBox. Locals sit in ayc at each local's bss, while
 * those numbered -1 and locals declared at run time go through zi. Invoke binds and converts the
 * arguments, checks abd, hands the statements to zq, and then settles the final ExecState and the
 * required-result rule. Variables that are neither arguments nor locals are forwarded to zj. ayl
 * links the frame to its caller, which receives exception states and callee info.
 */
using System;
using System.Collections.Generic;
using Landero.CoreLibrary;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero.RuntimeModel
{
    /// <summary>
    /// 手順、さらにはスクリプトやイベントに割り当てられた、実行時変数スコープです。
    /// </summary>
    internal sealed partial class ProcedureScope : ExecutionFrame
    {
        internal ProcedureScope(Landero.Model.Procedure prod, ConstructScope contains, ScopeBase parent)
            : this(prod, contains)
        {
            if (parent != null)
            {
                this.zl = parent.zl;
                this.ayl = parent;
                // zo is set one above the parent's cov, whereas ReturnScope copies cov unchanged.
                this.zo = parent.cov + 1;
            }
        }

        internal ProcedureScope(Landero.Model.Procedure prod, ConstructScope core)
            : base(core.zg, core)
        {
            this.ayi = prod;
            this.ayg = prod.Construct;
            this.ayh = core.ConstructInstance;
            int len = 0;
            // ayk holds the declared parameters plus the extra entries counted by awe, if there
            // are any. With 2 parameters and awe.Count 3 it has 5 slots.
            if (prod.awe != null)
                len += prod.awe.Count;
            this.ayk = new ILanderoValue[prod.Parameters.Length + len];
            int ycount = 0;
            foreach (Landero.Model.PVariable var in prod.LocalVariables)
            {
                if (var is PLocalVariable)
                {
                    ycount++;
                }
            }
            // Only PLocalVariable entries of LocalVariables get a slot in ayc.
            this.ayc = new ILanderoValue[ycount];
        }

        internal ILanderoValue Invoke(params ILanderoValue[] args)
        {
            if (args != null)
            {
                IUserParameter[] paras = this.ayi.Parameters;
                // Position i in args matches parameter i. Non-variable parameters bind nothing but
                // still take up their position. When args is null no binding happens at all.
                for (int i = 0; i < paras.Length; i++)
                {
                    if (paras[i] is IVariableParameter)
                    {
                        Landero.Model.PArgVariable arg = (paras[i] as IVariableParameter).Variable;
                        // Too few arguments is reported to the caller's scope when there is one,
                        // and the call returns null without running the body.
                        if (i >= args.Length)
                        {
                            (this.ayl ?? this).aay(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        ILanderoValue value = args[i];
                        // azk may replace value with a converted one. On failure, error 114 names
                        // the particle for a 実補語定義 parameter and an empty text otherwise, along
                        // with the expected type.
                        if (!arg.azk(ref value))
                        {
                            ScopeBase errOwner = this.ayl ?? this;
                            if (paras[i] is 実補語定義)
                            {
                                errOwner.aay(114, (paras[i] as 実補語定義).Particle.Text,
                                                    arg.ValueType.Name);
                            }
                            else
                            {
                                errOwner.aay(114, "", arg.ValueType.Name);
                            }
                            return null;
                        }
                        this.zz(arg, value);
                    }
                }
            }
            // If abd returns false, the body is not run and the result is null.
            if (!this.abd())
                return null;
            this.zq(this.ayi.Statements);
            // The final state is captured before the switch, because resetting 帰る to 即時実行 changes
            // zn and the required-result check below needs the original state.
            ExecState endState = this.zn;
            switch (this.zn)
            {
                case ExecState.繰り返し中断:
                case ExecState.繰り返し継続:
                    this.aay(new LanderoException("繰り返しで囲まれていない部分で『繰り返しから抜ける』ことや『繰り返しを続ける』ことはできません。"));
                    break;
                case ExecState.帰る:
                    this.SetExecState(ExecState.即時実行);
                    break;
            }
            // ayj is set only by a successful SetReturnValue. The error is raised when a procedure
            // requiring a result ended in 帰る without one, and no other end state triggers this
            // check.
            if (!this.ayj && this.ayi.cpj == Procedure.ReturnRequestType.Required && endState == ExecState.帰る)
            {
                this.aay(new LanderoException("この手順は必ず結果を返す必要があります。"));
            }
            return this.ayb;
        }

        internal override void SetReturnValue(ILanderoValue value)
        {
            // zw checks the value against the declared return type and may convert it through ref.
            // A value that does not fit is rejected with an exception, and nothing is stored.
            if (this.zw(ref value, this.ayi.ReturnValueType))
            {
                base.SetReturnValue(value);
                ayj = true;
            }
            else
            {
                throw new LanderoException("戻り値は、" + this.ayi.ReturnValueType.Name + "型でなければなりません。");
            }
        }

        internal override void CollectCalleeInfo(List<Landero.Debugger.InspectorCalleeInfo> list)
        {
            base.CollectCalleeInfo(list);
            // This frame's callee info comes first, followed by the entries of its caller chain.
            if (ayl != null)
                ayl.CollectCalleeInfo(list);
        }

        internal override void SetExecState(ExecState state)
        {
            base.SetExecState(state);
            // 例外 always propagates to the caller. 即時実行 propagates only while the caller is in 例外,
            // so clearing an exception in the callee also clears it in the caller.
            if (ayl != null && (state == ExecState.例外 || ayl.cou == ExecState.例外 && state == ExecState.即時実行))
            {
                this.ayl.SetExecState(state);
            }
        }

        public override bool TryGetArgument(Landero.Model.PArgVariable @ref, out ILanderoValue result)
        {
            Landero.Model.PArgVariable arg = @ref;
            // An argument declared by a different procedure is rejected. Slots are indexed per
            // procedure, so an azo from another one would read an unrelated slot.
            if (arg.Declared != this.ayi)
            {
                throw new ArgumentException("不適切な変数操作です。" + @ref.Name);
            }
            if (arg.IsByRef)
            {
                // A by-reference argument's slot holds a ByRefBox, and the value is read through
                // it.
                ByRefBox pref = this.ayk[arg.azo] as ByRefBox;
                result = pref.GetValue<ILanderoValue>();
            }
            else
            {
                result = this.ayk[arg.azo];
            }
            return true;
        }

        public override bool TryGetLocal(Landero.Model.PLocalVariable @ref, out ILanderoValue result)
        {
            Landero.Model.PLocalVariable var = @ref;
            // A local whose Declared is null is accepted in any procedure frame.
            if (var.Declared != null && var.Declared != this.ayi)
            {
                throw new ArgumentException("不適切な変数操作です。" + @ref.Name);
            }
            // A bss of -1 means the local has no slot in ayc, so it is looked up in zi.
            if (var.bss == -1)
            {
                return this.zi.bin(@ref, out result);
            }
            else
            {
                result = ayc[var.bss];
                return true;
            }
        }

        /// <summary>
        /// 変数に値を設定します。
        /// </summary>
        /// <param name="var">ローカル変数。</param>
        /// <param name="value">格納する値。</param>
        /// <returns></returns>
        protected override bool SetVariable(Landero.Model.PVariable var, ILanderoValue value)
        {
            if (var.Kind == VariableKind.Argument)
            {
                Landero.Model.PArgVariable arg = var as Landero.Model.PArgVariable;
                if (arg.Declared != this.ayi)
                {
                    throw new ArgumentException("不適切な変数操作です。" + var.Name);
                }
                // An ordinary value is written into the ByRefBox, which is skipped if the slot
                // holds none. A PVariableName replaces the slot itself and goes through the else
                // branch.
                if (arg.IsByRef && !(value is PVariableName))
                {
                    ByRefBox pref = this.ayk[arg.azo] as ByRefBox;
                    if (pref != null)
                    {
                        pref.SetValue(value);
                    }
                }
                else
                {
                    this.ayk[arg.azo] = value;
                }
            }
            else if (var is PLocalVariable)
            {
                PLocalVariable l = var as PLocalVariable;
                if (l.Declared != null && l.Declared != this.ayi)
                {
                    throw new ArgumentException("不適切な変数操作です。" + var.Name);
                }
                this.ayd(var, value, l);
            }
            else
            {
                // Fields and any other kinds are not stored in this frame but handed to zj.
                return this.zj.zz(var, value);
            }
            return true;
        }

        internal override PVariable SetOrDeclareVariable(string name, ILanderoValue value, bool strict)
        {
            PVariable var;
            if (this.TryGetVariable(name, out var))
            {
                this.SetVariable(var, value);
            }
            else if (!strict)
            {
                // In non-strict mode an unknown name goes to zj's three-argument zz, which decides
                // whether and where to declare it. Strict mode reports error 122 and returns var
                // as left by the failed lookup.
                var = this.zj.zz(name, value, strict);
            }
            else
            {
                this.aay(122, name);
            }
            return var;
        }

        /// <summary>
        /// 指定したローカル変数に値を設定します。
        /// </summary>
        /// <param name="var">ローカル変数。</param>
        /// <param name="value">格納する値。</param>
        internal void AssignLocal(PVariable var, ILanderoValue value)
        {
            this.zi.bii(var, value);
        }

        public override bool TryGetVariable(string name, out PVariable var)
        {
            return this.ayi.LocalVariables.TryGetVariable(name, out var) || this.zi.bil(name, out var);
        }

        /// <summary>
        /// 未定義の変数を定義して、その情報を取得します。
        /// </summary>
        /// <param name="name">変数の名前。</param>
        /// <param name="strict">実行場の宣言を解決できないとき、エラーにする場合は<c>true</c>。</param>
        /// <param name="type">変数の型。</param>
        /// <returns>見つかった変数。なければ<c>null</c>。</returns>
        public override PVariable DeclareVariable(string name, Landero.TypeModel.PType type, bool strict)
        {
            PVariable var;
            // In non-strict mode, or when this procedure is its construct's entry code,
            // declaration goes to zj. Otherwise a PLocalVariable owned by this procedure is added.
            if (!strict || this.ayi == this.ConstructDef.EntryCode)
            {
                var = this.zj.DeclareVariable(name, type, strict);
            }
            else
            {
                // Returns null when zi.bim reports the name.
                if (!this.zi.bim(name))
                {
                    var = new PLocalVariable(name, type, this.ayi);
                    this.AssignLocal(var, null);
                }
                else
                {
                    var = null;
                }
            }
            return var;
        }

        /// <summary>
        /// 関係した変数を取得します。
        /// </summary>
        internal override void CollectVariables(List<Landero.Model.PVariable> list)
        {
            foreach (Landero.Model.PVariable var in this.ayi.LocalVariables)
            {
                list.Add(var);
            }
            // Run-time locals from zi.cqj follow the declared locals, and then zj adds its own
            // variables.
            foreach (Landero.Model.PVariable var in this.zi.cqj)
            {
                list.Add(var);
            }
            if (zj != null)
            {
                zj.CollectVariables(list);
            }
        }

        /// <summary>
        /// 実行場を取得します。
        /// </summary>
        internal override Landero.Model.Procedure EntryProcedure
        {
            get { return this.ayi; }
        }
        internal override Landero.Model.IDeclarationCode DeclarationCode
        {
            get { return this.ayi; }
        }
        /// <summary>
        /// 最も内側の実行場定義を取得します。
        /// </summary>
        public override Landero.Model.Construct ConstructDef
        {
            get { return this.ayg; }
        }

        /// <summary>
        /// このスコープのオブジェクトを取得します。
        /// </summary>
        internal override PObjectConstruct ConstructInstance
        {
            get { return this.ayh; }
        }

        internal override ILanderoValue PendingResult
        {
            get { return this.aym; }
            set { this.aym = value; }
        }

    }
}
