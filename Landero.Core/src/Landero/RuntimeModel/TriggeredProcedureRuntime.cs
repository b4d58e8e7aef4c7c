/*
 * Defines the run-time frames for a procedure call and for a nested block. ProcedureScope stores
 * arguments and declared locals in arrays indexed by their variables, keeps variables created
 * while running in a table, and passes everything else to the ConstructScope it was built with.
 * Its Execute checks arguments, runs the body, then enforces flow and return rules. BlockScope
 * holds only its own block variables and defers everything else, including procedure, construct
 * and stop state, to its next scope. Each nested frame shares the global table of the frame it
 * came from and sits one statement level deeper.
 */
using System;
using System.Collections.Generic;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Parser;
using Landero.TypeModel;

namespace Landero.RuntimeModel {
    sealed partial class ProcedureScope : FrameBase {

        /// <summary>
        /// With a parent, the new scope shares the parent's global run-time table, reports errors
        /// against it and sits one level deeper. A null parent leaves it as a top-level call.
        /// </summary>
        internal ProcedureScope(Procedure procedure, ConstructScope constructScope, ScopeBase parent)
            : this(procedure, constructScope) {
            if (parent != null) {
                _globalEntryLocalVariables = parent._globalEntryLocalVariables;
                parentScope = parent;
                _headStatementLine = parent.HeadStatementLine + 1;
            }
        }

        internal ProcedureScope(Procedure procedure, ConstructScope constructScope)
            : base(constructScope.RuntimeEngine, null) {
            procedure2 = procedure;
            construct = procedure.Construct;
            constructObject = constructScope.ConstructObject;
            _nextProperty = constructScope;

            int varIndex = 0;
            if (procedure.acquisitionVariables != null) {
                varIndex += procedure.acquisitionVariables.Count;
            }
            _entryLocalVariables = new VariableTable();
            // Argument slots cover every declared parameter plus each acquisition variable; for
            // example, 2 parameters and 1 acquisition variable give 3 slots.
            argumentValues = new ILanderoValue[procedure.Parameters.Length + varIndex];
            int k = 0;
            // Only PLocalVariable entries get a slot, so localValues is sized by counting them
            // rather than by the full table size.
            foreach (PVariable item in procedure.LocalVariables) {
                if (item is PLocalVariable) {
                    k++;
                }
            }
            localValues = new ILanderoValue[k];
        }

        /// <summary>
        /// When args is null, no argument is checked or bound. Each variable parameter at index i
        /// takes args[i]; other parameter kinds are skipped.
        /// </summary>
        internal ILanderoValue Execute(params ILanderoValue[] args) {
            if (args != null) {
                IUserParameter[] dParams = procedure2.Parameters;
                for (int i = 0; i < dParams.Length; i++) {
                    IUserParameter item = dParams[i];
                    if (item is IVariableParameter) {
                        IVariableParameter vParam = item as IVariableParameter;
                        // A missing argument reads as null, so too few arguments reach the
                        // i >= args.Length branch.
                        ILanderoValue test = i < args.Length ? args[i] : null;
                        if (test != null && vParam.Variable.RejectValueType(test.LanderoType)) {
                            // Errors are raised on the calling scope when there is one, so they
                            // are reported against the caller.
                            ScopeBase context = parentScope != null ? parentScope : this;
                            // Error 114 receives the parameter's particle text when the parameter
                            // is a 実補語定義 (an empty string otherwise), plus the expected type name.
                            if (item is 実補語定義) {
                                context.RaiseErrorException(114, (item as 実補語定義).Particle.Text, vParam.Variable.ValueType.Name);
                            }
                            else {
                                context.RaiseErrorException(114, "", vParam.Variable.ValueType.Name);
                            }
                            return null;
                        }
                        else if (i >= args.Length) {
                            (parentScope != null ? parentScope : this).RaiseErrorException(new LanderoException("必要な情報が不足しています。"));
                            return null;
                        }
                        else {
                            SetContextValue(vParam.Variable as PVariable, args[i]);
                        }
                    }
                }
            }

            // ConfigureParameters runs after arguments are bound; when it reports false, the call
            // returns null without running the body.
            if (!ConfigureParameters()) {
                return null;
            }
            PushStatements(procedure2.Statements);
            // A break or continue that reaches procedure level had no enclosing loop, so it is an
            // error here.
            switch (_execControl) {
                case FlowSignal.Continue:
                case FlowSignal.Break:
                    RaiseErrorException(new LanderoException("繰り返しで囲まれていない部分で「繰り返しから抜ける」ことや「繰り返しを続ける」ことはできません。"));
                    break;
                case FlowSignal.Return:
                    SetExecControl(FlowSignal.Normal);	// 受け止めたので解除しておく
                    break;
            }
            // This runs after the return signal has been reset to Normal, so both a normal end and
            // a return are checked here.
            if (!_resultSet && procedure2.IsReturnRequired
                && _execControl == FlowSignal.Normal) {
                RaiseErrorException(new LanderoException("この手順では必ず結果を返す必要があります。"));
            }
            return _resultData;
        }

        /// <summary>
        /// A null result, or a procedure with no declared return type, passes the type check;
        /// otherwise a mismatched type throws before anything is stored. Setting _resultSet is what
        /// satisfies the required-result check in Execute.
        /// </summary>
        internal override void SetReturnValue(ILanderoValue result) {
            // 結果が適正でない
            PType vType = procedure2.ReturnValueType;
            if (result != null && vType != null && !vType.IsAssignable(result.LanderoType)) {
                throw new LanderoException("戻り値は、" + vType.Name + "型でなければなりません。");
            }
            base.SetReturnValue(result);
            _resultSet = true;
        }

        /// <summary>
        /// Callees are listed for this frame first, then for each parent frame in turn.
        /// </summary>
        internal override void CollectCallees(List<Landero.Debugger.InspectorCalleeInfo> infoList) {
            base.CollectCallees(infoList);
            if (parentScope != null) {
                parentScope.CollectCallees(infoList);
            }
        }

        /// <summary>
        /// Arguments may only be read through the procedure that declares them. A by-reference
        /// argument's slot holds a variable name, and the value is read through it.
        /// </summary>
        public override bool GetVariableValue(PArgVariable argVar, out ILanderoValue value) {
            if ((object)argVar.Declared != (object)procedure2) {
                throw new ArgumentException("不適切な変数操作です。" + argVar.Name);
            }
            if (argVar.IsRef) {
                PVariableNameInternal vName = argumentValues[argVar.ArgumentIndex] as PVariableNameInternal;
                value = vName.GetValue<ILanderoValue>();
            }
            else {
                value = argumentValues[argVar.ArgumentIndex];
            }
            return true;
        }

        /// <summary>
        /// A local with no declaring procedure is accepted. Locals with index -1 are read from the
        /// run-time table, and that read can fail; others come straight from localValues.
        /// </summary>
        public override bool GetVariableValue(PLocalVariable localVar, out ILanderoValue value) {
            if (localVar.Declared != null && (object)localVar.Declared != (object)procedure2) {
                throw new ArgumentException("不適切な変数操作です。" + localVar.Name);
            }
            if (localVar.Index == -1) { // 一つも無い変数を取得した or 下位互換対応
                return _entryLocalVariables.TryGetValue(localVar, out value);
            }
            else {
                value = localValues[localVar.Index];
                return true;
            }
        }

        protected override bool SetVariableValue(PVariable pVariable, ILanderoValue value) {
            if (pVariable.Kind == VariableKind.Argument) {
                PArgVariable var = pVariable as PArgVariable;
                if ((object)var.Declared != (object)procedure2) {
                    throw new ArgumentException("不適切な変数操作です。" + pVariable.Name);
                }
                // Assigning a plain value to a by-reference argument writes through to the
                // referenced variable, and is dropped if the slot holds no such name. Assigning a
                // PVariableName rebinds the slot itself.
                if (var.IsRef && !(value is PVariableName)) {
                    PVariableNameInternal name = argumentValues[var.ArgumentIndex] as PVariableNameInternal;
                    if (name != null) {
                        name.SetValue(value);
                    }
                }
                else {
                    argumentValues[var.ArgumentIndex] = value;
                }
            }
            else if (pVariable is PLocalVariable) {
                PLocalVariable lv = pVariable as PLocalVariable;
                if (lv.Declared != null && (object)lv.Declared != (object)procedure2) {
                    throw new ArgumentException("不適切な変数操作です。" + pVariable.Name);
                }
                SetLocalVariableValue(pVariable, value, lv);
            }
            else {
                // Fields and other non-local variables are written through the construct scope.
                return _nextProperty.SetContextValue(pVariable, value);
            }
            return true;
        }

        /// <summary>
        /// Assignment updates a variable already visible in this procedure. Otherwise, unless
        /// tryOnly is set, the name is handed to the construct scope; with tryOnly, error 122 is
        /// raised.
        /// </summary>
        internal override PVariable AssignVariable(string token, ILanderoValue value, bool tryOnly) {
            PVariable v;
            if (TryGetVariable(token, out v)) {
                SetVariableValue(v, value);
            }
            else if (!tryOnly) {
                v = _nextProperty.SetContextValue(token, value, tryOnly);
            }
            else {
                RaiseErrorException(122, token);
            }
            return v;
        }

        internal void AddLocal(PVariable pVariable, ILanderoValue value) {
            _entryLocalVariables.Add(pVariable, value);
        }

        /// <summary>
        /// Declared locals are searched before run-time locals.
        /// </summary>
        public override bool TryGetVariable(string token, out PVariable variable) {
            if (!procedure2.LocalVariables.TryGetVariable(token, out variable)) {
                if (!_entryLocalVariables.TryGetVariable(token, out variable)) {
                    return false;
                }
            }
            return true;
        }

        public override PVariable DeclareVariable(string token, PType vType, bool tryOnly) {
            PVariable v;
            // Only a tryOnly declaration outside the construct's entry code creates a procedure
            // local, returning null for a name already in the run-time table. Everything else goes
            // to the construct scope, whose DeclareVariable adds a construct field, so variables
            // declared in entry code become fields.
            if (tryOnly && procedure2 != Construct.EntryCode) {
                if (!_entryLocalVariables.ExistVariableName(token)) {
                    v = new PLocalVariable(token, vType, procedure2);
                    AddLocal(v, null);
                }
                else {
                    v = null;
                }
            }
            else {
                v = _nextProperty.DeclareVariable(token, vType, tryOnly);
            }
            return v;
        }

        /// <summary>
        /// Lists declared locals, then run-time locals, then everything the next scope lists.
        /// </summary>
        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable item in procedure2.LocalVariables) {
                list.Add(item);
            }
            foreach (PVariable item in _entryLocalVariables.ValueCollection) {
                list.Add(item);
            }
            if (_nextProperty != null) {
                _nextProperty.CollectVariables(list);
            }
        }

        internal override Procedure Procedure {
            get { return procedure2; }
        }
        internal override IDeclarationCode Declaration {
            get {
                return procedure2;
            }
        }
        public override Construct Construct {
            get {
                return construct;
            }
        }
        internal override PObjectConstruct ConstructObject {
            get {
                return constructObject;
            }
        }
    }

    /// <summary>
    /// Scope for a block of statements. Its next scope resolves the names it lacks. reflectContext
    /// is the frame passed to the base and also supplies the shared global table and the statement
    /// depth, so it must not be null.
    /// </summary>
    class BlockScope : FrameBase {
        internal BlockScope(ScriptEngine engine, ScopeBase nextContext, ScopeBase reflectContext) : base(engine, reflectContext) {
            _nextProperty = nextContext;
            _entryLocalVariables = new VariableTable();
            _globalEntryLocalVariables = reflectContext._globalEntryLocalVariables;
            _headStatementLine = reflectContext.HeadStatementLine + 1;
        }

        /// <summary>
        /// Runs the block's statements in this scope and returns whatever result they left in
        /// _resultData.
        /// </summary>
        internal ILanderoValue Evaluate(ブロック句 blockGroup) {
            PushStatements(blockGroup.Statements);
            return _resultData;
        }

        internal override PVariable AssignVariable(string token, ILanderoValue value, bool tryOnly) {
            PVariable v;
            if (TryGetVariable(token, out v)) {
                SetVariableValue(v, value);
            }
            else if (!tryOnly) {
                v = _nextProperty.SetContextValue(token, value, tryOnly);
            }
            else {
                RaiseErrorException(122, token);
            }
            return v;
        }

        /// <summary>
        /// Only variables created in this block are visible through this lookup.
        /// </summary>
        public override bool TryGetVariable(string token, out PVariable variable) {
            return _entryLocalVariables.TryGetVariable(token, out variable);
        }

        /// <summary>
        /// A block local is tried first, then the next scope; with no next scope the read fails.
        /// </summary>
        public override bool GetVariableValue(PLocalVariable localVar, out ILanderoValue value) {
            if (_entryLocalVariables.TryGetValue(localVar, out value)) {
                return true;
            }
            return _nextProperty != null && _nextProperty.GetContextValue(localVar, out value);
        }

        /// <summary>
        /// A block variable with the same name as an argument hides that argument.
        /// </summary>
        public override bool GetVariableValue(PArgVariable pVariable, out ILanderoValue value) {
            PVariable variable;
            if (TryGetVariable(pVariable.Name, out variable)) {
                return GetContextValue(variable, out value);
            }
            return base.GetVariableValue(pVariable, out value);
        }

        /// <summary>
        /// As in ProcedureScope, only a tryOnly declaration creates a variable here. It is bound to
        /// the enclosing procedure and, when parse tracing is on, announced to the trace. Other
        /// declarations are forwarded, and a duplicate name yields null.
        /// </summary>
        public override PVariable DeclareVariable(string token, PType vType, bool tryOnly) {
            PVariable v;
            if (!tryOnly) {
                v = _nextProperty.DeclareVariable(token, vType, tryOnly);
            }
            else if (!_entryLocalVariables.ExistVariableName(token)) {
                v = new PLocalVariable(token, vType, Procedure);
                _entryLocalVariables.Add(v, null);

                if (ParseTrace != null) {
                    ParseTrace.Out.Deploy(new VariableNotifier(v), v.Name);
                }
            }
            else {
                v = null;
            }
            if (v == null) {
                return null;
            }
            return v;
        }

        internal override void CollectVariables(List<PVariable> list) {
            foreach (PVariable item in _entryLocalVariables.ValueCollection) {
                list.Add(item);
            }
            if (_nextProperty != null) {
                _nextProperty.CollectVariables(list);
            }
        }

        /// <summary>
        /// These members delegate to the next scope, so a block reports the procedure, construct
        /// and declaration of the scope it is nested in.
        /// </summary>
        internal override Procedure Procedure {
            get { return _nextProperty.Procedure; }
        }

        public override Construct Construct {
            get { return _nextProperty.Construct; }
        }
        internal override PObjectConstruct ConstructObject {
            get { return _nextProperty.ConstructObject; }
        }
        internal override ConstructScope ConstructScope {
            get { return _nextProperty.ConstructScope; }
        }
        /// <summary>
        /// Stop state and the parse trace are read and written on the next scope, so stopping
        /// inside a block stops the enclosing frame.
        /// </summary>
        public override bool IsStopped {
            get { return _nextProperty.IsStopped; }
            set { _nextProperty.IsStopped = value; }
        }

        internal override IDeclarationCode Declaration {
            get { return _nextProperty.Declaration; }
        }
        internal override ParseTrace ParseTrace {
            get { return _nextProperty.ParseTrace; }
            set { _nextProperty.ParseTrace = value; }
        }
    }
}
