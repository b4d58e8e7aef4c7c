/*
 * Runs one call of a script procedure. The constructor sizes per-call slot arrays for arguments
 * and locals, and TryInvoke binds and converts the actual arguments, runs the statements, and
 * turns the final flow state into a result or an error. Reads and writes are routed by variable
 * kind: arguments go to argumentValues by bep, declared locals to localValues by bxy, names stored
 * at run time to gt, and everything else to gu. When a caller is given, it receives the error
 * reports from argument binding, extends the stack collection and gets some flow states passed up.
 */
namespace Landero.RuntimeModel
{
    using System;
    using System.Collections.Generic;

    using Landero.Model;
    using Landero.TypeModel;

    /// <summary>
    /// 手順実行中のコンテキストを示します。
    /// </summary>
    /// <remarks>
    /// このクラスは、クラスを継承することができません。
    /// </remarks>
    internal sealed partial class CallScope : ProcedureScope
    {
        /// <summary>
        /// One slot per PLocalVariable in the procedure's LocalVariables, indexed by that
        /// variable's bxy; other entries of that list get no slot.
        /// </summary>
        private ILanderoValue[] localValues;
        private Construct procedureConstruct;
        private PObjectConstruct objectConstruct;
        private Procedure procedure;
        /// <summary>
        /// Set only by SetReturnValue after a successful conversion; TryInvoke reads it to require
        /// a result from a procedure whose cvn is Required.
        /// </summary>
        private bool returnSet;
        /// <summary>
        /// Indexed by PArgVariable.bep; a by-ref slot holds either the PVariableName passed in or a
        /// ReferenceCell, and any other slot holds the converted value.
        /// </summary>
        private ILanderoValue[] argumentValues;
        /// <summary>
        /// Stays null when only the two-argument constructor runs; every use checks for null first.
        /// </summary>
        private ExecutionScope caller;
        /// <summary>
        /// Kept per call; unlike ReturnableScope, which forwards CurrentValue to gu, this value is
        /// not shared with an enclosing scope.
        /// </summary>
        private ILanderoValue frameValue;

        /// <summary>
        /// The two-argument constructor runs first, so the slot arrays exist before gw and gz are
        /// taken from the caller; gz becomes the caller's cuo plus one.
        /// </summary>
        internal CallScope(Procedure procedure, ConstructScope objectContext, ExecutionScope caller)
            : this(procedure, objectContext)
        {
            if (caller != null)
            {
                this.gw = caller.gw;
                this.caller = caller;
                this.gz = caller.cuo + 1;
            }
        }
        internal CallScope(Procedure procedure, ConstructScope objectContext)
            : base(objectContext.gr, objectContext)
        {
            this.procedure = procedure;
            this.procedureConstruct = procedure.Construct;
            this.objectConstruct = objectContext.ObjectConstruct;
            // bbm may be null, and then only the declared parameters are counted.
            int argc = 0;
            if (procedure.bbm != null)
            {
                argc += procedure.bbm.Count;
            }
            // Example: two parameters and a bbm list of one entry give argumentValues three slots.
            this.argumentValues = new ILanderoValue[procedure.Parameters.Length + argc];
            int vc = 0;
            // Example: LocalVariables holding three PLocalVariable entries and one other PVariable
            // gives localValues three slots.
            foreach (PVariable l in procedure.LocalVariables)
            {
                if (l is PLocalVariable) vc++;
            }
            this.localValues = new ILanderoValue[vc];
        }

        /// <summary>
        /// Returns false with ret null on any binding, precondition or flow error, after reporting
        /// it through ii; on success ret is bdl, which SetReturnValue may have set while the
        /// statements ran.
        /// </summary>
        internal bool TryInvoke(out ILanderoValue ret, params ILanderoValue[] args)
        {
            // A null args array skips binding entirely, so the argument slots keep their initial
            // nulls.
            if (args != null)
            {
                Model.IUserParameter[] vp = this.procedure.Parameters;
                for (int i = 0; i < vp.Length; i++)
                {
                    // Only IVariableParameter entries are bound; other parameters leave their
                    // slots untouched.
                    Model.IUserParameter param = vp[i];
                    // 変数を引数に持つ引数
                    if (param is Model.IVariableParameter)
                    {
                        Model.IVariableParameter prm = param as Model.IVariableParameter;
                        // args is matched to Parameters by position; too few actual arguments is
                        // reported as PRS-52, against the caller when there is one.
                        if (i < args.Length)
                        {
                            // 実引数から変換
                            Model.PArgVariable var = prm.Variable;
                            ILanderoValue val = args[i];
                            // A by-ref argument given as a PVariableName is stored as it is, with
                            // no conversion and no call to hk.
                            if (var.IsByRef && val is PVariableName)
                            {
                                this.argumentValues[var.bep] = val;
                            }
                            else if (!PConverter.tf(var, ref val))
                            {
                                // A failed conversion is reported against the caller when present;
                                // PRS-53 names the particle of a 実補語定義 parameter, and PRS-54
                                // passes an empty string in its place.
                                if (param is 実補語定義)
                                {
                                    (this.caller != null ? this.caller : this).ii("PRS-53", PExeResources.CanNotConvertArgument, (param as 実補語定義).Particle.Text, var.ValueType.Name);
                                }
                                else
                                {
                                    (this.caller != null ? this.caller : this).ii("PRS-54", PExeResources.CanNotConvertArgument, "", var.ValueType.Name);
                                }
                                ret = null;
                                return false;
                            }
                            // val is passed by ref to tf, so hk receives whatever tf left in it.
                            this.hk(var, val);
                        }
                        else
                        {
                            (this.caller != null ? this.caller : this).ii("PRS-52", "必要な情報が不足しています。");
                            ret = null;
                            return false;
                        }
                    }
                }
            }
            // iq runs after binding, so the argument values are already in place; a false result
            // ends the call before any statement runs.
            if (!this.iq())
            {
                // エラー終了
                ret = null;
                return false;
            }
            this.hb(this.procedure.Statements);

            // A break or continue that reaches the procedure body had no enclosing loop to absorb
            // it, which is PRS-55. A return is turned into ExitFlow through HandleFlowState, which
            // may also pass it on to the caller.
            switch (this.gy)
            {
                case FlowState.BreakFlow:
                case FlowState.ContinueFlow:
                    this.ii("PRS-55", "繰り返しで囲まれていない部分で『繰り返しから抜ける』ことや『繰り返しを続ける』ことはできません。");
                    ret = null;
                    return false;
                case FlowState.ReturnFlow:
                    this.HandleFlowState(FlowState.ExitFlow);
                    break;
            }
            // The required-result check applies only when the flow ended as ExitFlow, which covers
            // both running off the end and a normalised return; it fails when SetReturnValue never
            // succeeded.
            if (!this.returnSet && this.procedure.cvn == Procedure.ReturnRequestType.Required && this.gy == FlowState.ExitFlow)
            {
                this.ii("PRS-56", "この手順は必ず結果を返す必要があります。");
                ret = null;
                return false;
            }
            // bdl is returned even when nothing was set and no result was required.
            ret = this.bdl;
            return true;
        }
        /// <summary>
        /// 戻り値の変換を行い記録をします。
        /// </summary>
        /// <param name="returnValue">戻り値を指定します。</param>
        internal override void SetReturnValue(ILanderoValue returnValue)
        {
            // A conversion failure throws PRX-02 rather than reporting through ii, so the error
            // leaves through whoever called SetReturnValue; returnSet is set only after
            // base.SetReturnValue has stored the converted value.
            if (PConverter.tf(ref returnValue, this.procedure.ReturnValueType))
            {
                base.SetReturnValue(returnValue);
                this.returnSet = true;
            }
            else
            {
                throw new LanderoException("PRX-02", "戻り値は、" + this.procedure.ReturnValueType.Name + "型でなければなりません。");
            }
        }
        /// <summary>
        /// 現在のスクリプトの実行状態を記録します。
        /// </summary>
        /// <param name="stackTraceList">スタックトレースを追加するリストを指定します。</param>
        internal override void CollectCallees(List<Debugger.InspectorCalleeInfo> stackTraceList)
        {
            // This scope is added before the caller chain, so the list runs from the innermost
            // call outward.
            base.CollectCallees(stackTraceList);
            if (this.caller != null)
                this.caller.CollectCallees(stackTraceList);
        }
        internal override void HandleFlowState(FlowState flags)
        {
            base.HandleFlowState(flags);
            if (this.caller != null)
            {
                // BreakContext always reaches the caller; ExitFlow reaches it only when the
                // caller's cun is BreakContext; every other state stays within this call.
                if (flags == FlowState.BreakContext || (this.caller.cun == FlowState.BreakContext && flags == FlowState.ExitFlow))
                {
                    this.caller.HandleFlowState(flags);
                }
            }
        }
        /// <summary>
        /// 指定された引数変数の値を求めようと試みます。
        /// </summary>
        /// <param name="variable">値を求める引数変数を指定します。</param>
        /// <param name="value">この実行コンテキストから得られる変数の値を設定します。</param>
        /// <returns>常に true を返します。</returns>
        public override bool TryGetArgumentValue(PArgVariable variable, out ILanderoValue value)
        {
            PArgVariable argv = variable;
            // An argument declared by another procedure throws ArgumentException instead of
            // returning false.
            if (argv.Declared != this.procedure)
            {
                throw new ArgumentException("不適切な変数操作です。" + variable.Name);
            }
            // A by-ref read goes through the ReferenceCell in the slot, so it sees the cell's
            // current value.
            if (argv.IsByRef)
            {
                ReferenceCell prod = this.argumentValues[argv.bep] as ReferenceCell;
                value = prod.GetValue<ILanderoValue>();
            }
            else
            {
                value = this.argumentValues[argv.bep];
            }
            return true;
        }
        /// <summary>
        /// 指定されたローカル変数の値を求めようと試みます。
        /// </summary>
        /// <param name="variable">値を求めるローカル変数を指定します。</param>
        /// <param name="value">変数が定義されている場合、この実行コンテキストから得られる変数の値を設定します。</param>
        /// <returns>指定された変数がこの実行コンテキスト内で定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetLocalValue(PLocalVariable variable, out ILanderoValue value)
        {
            PLocalVariable lvar = variable;
            // A local with no Declared procedure is accepted here, as is one declared by this
            // procedure.
            if (lvar.Declared != null && lvar.Declared != this.procedure)
            {
                throw new ArgumentException("不適切な変数操作です。" + variable.Name);
            }
            // A bxy of -1 means the local has no slot in localValues, so gt is asked and its
            // answer is returned unchanged.
            if (lvar.bxy == -1) // 変数の場が違っていた場合
            {
                return this.gt.bmu(variable, out value);
            }
            else
            {
                value = this.localValues[lvar.bxy];
                return true;
            }
        }
        /// <summary>
        /// 指定された変数に値を設定します。
        /// </summary>
        /// <param name="variable">設定する変数を指定します。</param>
        /// <param name="value">設定する値を指定します。</param>
        /// <returns>設定に成功した場合は true を、それ以外の場合は false を返します。</returns>
        protected override bool SetVariableValue(Model.PVariable variable, ILanderoValue value)
        {
            // Arguments and locals are written here and return true; any other kind goes to gu.hk,
            // and its result is returned.
            if (variable.Kind == VariableKind.Argument)
            {
                Model.PArgVariable var = variable as Model.PArgVariable;
                if (var.Declared != this.procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                // A plain value for a by-ref argument is written through the slot's ReferenceCell,
                // and nothing is stored when the slot holds none; assigning a PVariableName
                // replaces the slot itself.
                if (var.IsByRef && !(value is PVariableName))
                {
                    ReferenceCell prod = this.argumentValues[var.bep] as ReferenceCell;
                    if (prod != null)
                    {
                        prod.SetValue<ILanderoValue>(value);
                    }
                }
                else
                {
                    this.argumentValues[var.bep] = value;
                }
            }
            else if (variable is Model.PLocalVariable)
            {
                Model.PLocalVariable lvar = variable as Model.PLocalVariable;
                if (lvar.Declared != null && lvar.Declared != this.procedure)
                {
                    throw new ArgumentException("不適切な変数操作です。" + variable.Name);
                }
                this.bdn(variable, value, lvar);
            }
            else
            {
                return this.gu.hk(variable, value);
            }
            return true;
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
            // Example: a name found among the procedure's variables is assigned in place. An
            // unknown name with ignoreOuterContext false goes to gu.hk, and the variable it
            // returns is returned. With the flag true, PRS-57 is reported and whatever
            // TryGetVariable left in variable is returned.
            PVariable variable;

            // 現在の実行要素内の変数の場合
            if (this.TryGetVariable(name, out variable))
            {
                // The result of SetVariableValue is discarded, so the found variable is returned
                // even when the write did not happen.
                this.SetVariableValue(variable, value);
            }
            else if (!ignoreOuterContext)
            {
                variable = this.gu.hk(name, value, ignoreOuterContext);
            }
            else
            {
                this.ii("PRS-57", TypeModelResources.VariableNotFound, name);
            }
            return variable;
        }
        /// <summary>
        /// 指定された変数と値を、この実行要素内の変数として記録します。
        /// </summary>
        /// <param name="variable">記録する変数を指定します。</param>
        /// <param name="value">記録する値を指定します。</param>
        internal void StoreLocal(Model.PVariable variable, ILanderoValue value)
        {
            // Entries stored here live in gt, outside localValues; TryGetLocalValue consults gt
            // for locals whose bxy is -1.
            this.gt.bmp(variable, value);
        }
        /// <summary>
        /// 指定された名前で変数が定義されているか見出そうと試みます。
        /// </summary>
        /// <param name="name">検索する変数の名前を指定します。</param>
        /// <param name="variable">変数が見付かった場合、この実行コンテキストから得られる変数を設定します。</param>
        /// <returns>指定された名前の変数がこの実行コンテキスト内で定義されている場合は true を、それ以外の場合は false を返します。</returns>
        public override bool TryGetVariable(string name, out Model.PVariable variable)
        {
            // Declared locals are searched before gt, so a declared local shadows a name stored at
            // run time.
            if (!this.procedure.LocalVariables.TryGetVariable(name, out variable)
                && !this.gt.bms(name, out variable))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 手順のローカル変数から指定された変数を削除します。
        /// </summary>
        /// <param name="variable">対象となる変数を指定します。</param>
        public override void RemoveLocal(PVariable variable)
        {
            // Removal is from the procedure's LocalVariables, which every CallScope of this
            // procedure reads when sizing and searching, and not from this call's localValues.
            this.procedure.LocalVariables.Remove(variable);
        }
        /// <summary>
        /// この実行コンテキスト内で、指定された名前で変数を定義を試みます。
        /// </summary>
        /// <param name="name">定義する変数の名前を指定します。</param>
        /// <param name="valueType">定義する変数の値の型を指定します。</param>
        /// <param name="isStaticVariable">定義する変数を静的変数として定義するかどうかを指定します。</param>
        /// <returns>定義に成功した場合は値として定義された変数を、失敗した場合または対象要素内で変数が見出され定義できない場合は null を返します。</returns>
        public override PVariable DeclareVariable(string name, PType valueType, bool isStaticVariable)
        {
            PVariable variable;
            // Non-static declarations, and any declaration made while running the construct's
            // EntryCode, go to gu. A static declaration inside any other procedure becomes a
            // PLocalVariable kept in gt with a null value; when gt.bmt reports the name, the
            // result is null instead.
            if (!isStaticVariable || this.procedure == this.ConstructType.EntryCode)
            {
                variable = this.gu.DeclareVariable(name, valueType, isStaticVariable);
            }
            else if (!this.gt.bmt(name))
            {
                variable = new PLocalVariable(name, valueType, this.procedure);
                this.StoreLocal(variable, null);
            }
            else
            {
                variable = null;
            }
            return variable;
        }
        internal override void CollectVariables(List<Model.PVariable> variables)
        {
            // The order is this procedure's declared locals, then gt.cwi, then gu's variables, so
            // inner names come first.
            foreach (Model.PVariable item in this.procedure.LocalVariables)
            {
                variables.Add(item);
            }
            foreach (Model.PVariable item2 in this.gt.cwi)
            {
                variables.Add(item2);
            }
            if (this.gu != null)
            {
                this.gu.CollectVariables(variables);
            }
        }

        internal override Model.Procedure EntryProcedure
        {
            get { return this.procedure; }
        }
        internal override Model.IDeclarationCode DeclarationCode
        {
            get { return this.procedure; }
        }
        /// <summary>
        /// Fixed at construction from procedure.Construct; DeclareVariable reads its EntryCode to
        /// detect entry-code declarations.
        /// </summary>
        public override Construct ConstructType
        {
            get { return this.procedureConstruct; }
        }
        internal override PObjectConstruct ObjectConstruct
        {
            get { return this.objectConstruct; }
        }

        internal override ILanderoValue CurrentValue
        {
            get
            {
                return this.frameValue;
            }
            set
            {
                this.frameValue = value;
            }
        }
    }
}
