using System;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Skipped statements are whitespace, annotations and sentence-ending punctuation. The
        /// previous current statement is restored on exit, so a nested run does not disturb the
        /// caller's error location.
        /// </summary>
        internal void ExecuteStatements(StatementCollection statements)
        {
            if (Engine.qp != EngineState.Stop)
            {
                Engine.qp = EngineState.Running;
            }

            bool stop = false;
            IStatement previous = CurrentStatement;
            foreach (IStatement statement in statements)
            {
                if (PPhrase.IsWhiteSpaceNewLine(statement) || statement.PhraseType == PhraseTypes.アノテーション文 || statement.PhraseType == PhraseTypes.ピリオド字句 || statement.PhraseType == PhraseTypes.句点字句)
                {
                    continue;
                }

                CurrentStatement = statement;
                // The debugger may ask for a stop before a statement runs. Control statements are
                // not offered to it.
                if (debuggerService != null && !(statement is IControlStatement) && debuggerService.A(this, statement))
                {
                    stop = true;
                    break;
                }

                try
                {
                    StatementAction action;
                    if (Engine.A(statement, out action))
                    {
                        // 「Xを倍にして、それを返す」: the clause before a reserved verb's statement runs first, as before a call.
                        複文句 former = ((statement as SpecialStatement)?.Prototype as Sentence)?.Former;
                        if (former != null && Engine.A(former.Expression)(former.Expression, out ILanderoValue formerValue, false, this))
                        {
                            SetCurrentValue(formerValue);
                        }
                        action(statement, this);
                    }
                    else if (statement is IPhrase)
                    {
                        IPhrase phrase = (IPhrase)statement;
                        PhraseMatchHandler handler = Engine.A(phrase);
                        // A procedure with no return value leaves それ as it was (ProcedureInvocation sets it only from a
                        // returned value): 「ピクチャー1を初期化開始する」, then 「それの位置と大きさを…」 as the designer saves it.
                        if (handler(phrase, out ILanderoValue value, false, this) && value != null)
                        {
                            SetCurrentValue(value);
                        }
                    }
                }
                catch (LanderoException exception)
                {
                    ReportError(exception);
                }
                catch (System.IO.FileNotFoundException exception)
                {
                    ReportException(exception);
                }
                catch (Exception exception)
                {
                    ReportSystemError(statement, exception);
                }

                switch (Engine.EngineStatus)
                {
                    case EngineState.Running:
                        // A set error handler ends this block after the statement.
                        if (ErrorHandler != default(MemberKind))
                        {
                            stop = true;
                        }
                        break;

                    case EngineState.Pause:
                        if (debuggerService != null)
                        {
                            debuggerService.A(this, statement);
                        }
                        break;

                    // The skip state allows one error through, then running resumes.
                    case EngineState.ErrorOneSkip:
                        Engine.qp = EngineState.Running;
                        break;

                    default:
                        stop = true;
                        break;
                }

                if (stop)
                {
                    break;
                }
            }
            CurrentStatement = previous;
        }

        /// <summary>
        /// Throws 109 when the bound procedure returns nothing, and 116 when it has no receiver.
        /// </summary>
        internal bool EvaluatePrototype(IPrototypeExpression expression, out ILanderoValue value, bool flag)
        {
            ProcedureInvocation invocation = BindingFinder.FindBinding(expression, this, flag);
            if (invocation == null)
            {
                value = null;
                return false;
            }

            if (!invocation.GetCurrentProcedure().HasReturnValue)
            {
                throw new LanderoException(109, expression.動詞字句.Text);
            }

            if (invocation.GetReceiverValue() == null)
            {
                throw new LanderoException(116, expression.動詞字句.Text);
            }

            return invocation.TryEvaluateReceiver(true, out value);
        }


        /// <summary>
        /// Runs the first case of a もし文 whose condition holds (a case written with でない holds
        /// when its condition does not), else the else case.
        /// </summary>
        internal void ExecuteIf(もし文 statement)
        {
            foreach (CaseIf ifCase in statement.CaseList)
            {
                if (!EvaluateCondition(ifCase.Condition, out bool holds))
                {
                    return;
                }
                if (holds != ifCase.NotCondition)
                {
                    BodyScope(statement.ScopeVariables).ExecuteStatements(ifCase.Statements);
                    return;
                }
            }
            if (statement.ElseCase != null)
            {
                BodyScope(statement.ScopeVariables).ExecuteStatements(statement.ElseCase.Statements);
            }
        }

        /// <summary>
        /// Runs the first case of a 分岐文 that the value matches: a comma list matches any of its
        /// values, a condition case (以上, より小さい ...) compares the value with its own, any
        /// other case matches an equal value. A case without a label, or the else case, runs when
        /// none matched. The value is evaluated once.
        /// </summary>
        internal void ExecuteSwitch(分岐文 statement)
        {
            if (!EvaluateValue(statement.Expression, out ILanderoValue value))
            {
                return;
            }
            SwitchCaseBase otherwise = statement.ElseCase;
            foreach (IStatement element in statement.Statements)
            {
                SwitchCase switchCase = element as SwitchCase;
                if (switchCase == null)
                {
                    if (element is SwitchCaseBase && otherwise == null)
                    {
                        otherwise = (SwitchCaseBase)element;
                    }
                    continue;
                }
                if (!MatchCase(value, switchCase.CasePhrase, out bool matched))
                {
                    return;
                }
                if (matched)
                {
                    ExecuteStatements(switchCase.Statements);
                    return;
                }
            }
            if (otherwise != null)
            {
                ExecuteStatements(otherwise.Statements);
            }
        }

        private bool MatchCase(ILanderoValue value, IPhrase casePhrase, out bool matched)
        {
            matched = false;
            if (casePhrase is カンマ列挙句)
            {
                foreach (IPhrase element in ((カンマ列挙句)casePhrase).GetElements())
                {
                    if (!EvaluateValue(element, out ILanderoValue caseValue))
                    {
                        return false;
                    }
                    if (CompareValues(value, caseValue, OperatorTypes.Equal))
                    {
                        matched = true;
                        return true;
                    }
                }
                return true;
            }
            if (casePhrase is SwitchConditionPhrase)
            {
                SwitchConditionPhrase condition = (SwitchConditionPhrase)casePhrase;
                if (!EvaluateValue(condition.ValuePhrase, out ILanderoValue caseValue))
                {
                    return false;
                }
                matched = CompareValues(value, caseValue, (OperatorTypes)(int)condition.SuffixToken.CompareType);
                return true;
            }
            if (!EvaluateValue(casePhrase, out ILanderoValue other))
            {
                return false;
            }
            matched = CompareValues(value, other, OperatorTypes.Equal);
            return true;
        }

        /// <summary>
        /// 返す文: the value (if given) becomes the value of the procedure, and the procedure ends;
        /// a bare 「返す」 gives the current value, as the procedure's end does. An error a 例外監視 handled in the value
        /// (「器：「重い」をポンドにしたものを返す」) is left to end the watched statements, not turned into the return.
        /// </summary>
        internal void ExecuteReturn(返す文 statement)
        {
            ILanderoValue value = statement.ReturnPhrase == null ? CurrentValue() : null;
            if (statement.ReturnPhrase != null && !EvaluateValue(statement.ReturnPhrase, out value) || ErrorHandler == MemberKind.Finish)
            {
                return;
            }
            HandleUnsupported(value);
            SetErrorHandler(MemberKind.End);
        }

        /// <summary>
        /// Runs a call: the prototype is bound to the procedure the parser chose (a static call),
        /// to one of the candidates by the values of the arguments (a dynamic call), or with the
        /// one omitted complement filled by the current value (a partial call). useValue is set
        /// when the call stands in an expression, and then the procedure must give a value.
        /// </summary>
        internal bool EvaluateCall(ProcedureCallExpression call, out ILanderoValue value, bool useValue)
        {
            value = null;
            // 「3を倍にして、それを表示する」: the clause before runs first, and its value is the current value (それ, or the
            // complement a partial call leaves out).
            複文句 former = call.Expression.BaseSentence?.Former;
            if (former != null && Engine.A(former.Expression)(former.Expression, out ILanderoValue formerValue, false, this))
            {
                SetCurrentValue(formerValue);
            }
            ProcedureInvocation invocation = ProcedureInvocation.Create(call.Expression, this);
            if (invocation == null)
            {
                return false;
            }
            bool bound;
            if (call is StaticCallExpression || call is DynamicCallExpression && call.MethodInfo != null)
            {
                bound = invocation.ResolveReceiver(call.MethodInfo);
                // The procedure chosen for a receiver typed only at run time (選択1 of 「バー1へ選択1という選択リストを作る」) gives
                // way to one the receiver's own type has; with none, the call is reported as one no procedure takes (a データ行
                // given to 辞書's 設定 by 「行へ「名前」として「丁」を設定する」 would run it on the row and crash Mono).
                ILanderoValue receiver = invocation.GetReceiverValue();
                if (bound && (call.MethodInfo.FindReceiverComplement() != null || call.Expression is レシーバ呼出句) && receiver != null
                    && !call.MethodInfo.DeclaringType.IsAssignable(receiver.LanderoType))
                {
                    bound = invocation.TryBindOverloads(true);
                }
                else if (bound)
                {
                    invocation.SetProcedure(call.MethodInfo);
                }
            }
            else if (call is ParticalCallExpression)
            {
                bound = invocation.BindSelectedProcedure();
            }
            else
            {
                bound = invocation.TryBindOverloads(true);
            }
            if (!bound)
            {
                // The binding has reported why; the statement counts as handled.
                return !useValue;
            }
            return invocation.TryEvaluateReceiver(useValue, out value) || !useValue;
        }

        /// <summary>
        /// Runs a prototype the parser left unbound (a sentence or a receiver call): its procedure
        /// is found now among the overloads of its verb.
        /// </summary>
        internal bool EvaluatePrototypeCall(IPrototypeExpression expression, out ILanderoValue value, bool useValue)
        {
            // 「…を利用する」 / 「…を参照する」 loaded their plug-in or file when the script was parsed (ScriptParser.ProcessReservedSentence).
            if (expression.PVerb is 予約動詞語 && (((予約動詞語)expression.PVerb).VerbType == ReservedVerbs.利用 || ((予約動詞語)expression.PVerb).VerbType == ReservedVerbs.参照))
            {
                value = null;
                return true;
            }
            if (useValue)
            {
                return EvaluatePrototype(expression, out value, true);
            }
            value = null;
            ProcedureInvocation invocation = BindingFinder.FindBinding(expression, this, true);
            if (invocation != null)
            {
                invocation.TryEvaluateReceiver(false, out value);
            }
            return true;
        }

        /// <summary>
        /// 対象限定文: the statements run with the target object first in line for procedures,
        /// members and fields.
        /// </summary>
        internal void ExecuteTargetLimited(対象限定文 statement)
        {
            if (!EvaluateValue(statement.GetExpression(), out ILanderoValue target))
            {
                return;
            }
            KeywordRules.InstanceScope scope = new KeywordRules.InstanceScope(Engine, this, statement.Scope ?? new VariableList());
            scope.instance = target;
            scope.ExecuteStatements(statement.Statements);
            if (scope.GetErrorHandler() != default(MemberKind))
            {
                SetErrorHandler(scope.GetErrorHandler());
            }
        }

        /// <summary>
        /// 使う文: runs the global code of the script file it names, once the parser has loaded it
        /// among the references of this file.
        /// </summary>
        internal void ExecuteRefer(使う文 statement)
        {
            if (!EvaluateValue(statement.対象, out ILanderoValue name) || name == null)
            {
                return;
            }
            LanderoFile file = CurrentFile();
            string path = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(file.FullPath) ?? string.Empty, PConverter.ToString(name)));
            if (!string.IsNullOrEmpty(PluginManager.PluginsPath) && !System.IO.File.Exists(path))
            {
                string pluginFile = System.IO.Path.GetFullPath(System.IO.Path.Combine(PluginManager.PluginsPath, PConverter.ToString(name)));
                if (System.IO.File.Exists(pluginFile))
                {
                    path = pluginFile;
                }
            }
            string indexName = LanderoFile.GetIndexName(file.GetAbstrutePath(path));
            foreach (IPNamespace space in file.References.Namespaces.Values)
            {
                LanderoFile imported = space as LanderoFile;
                if (imported != null && imported != file && string.Equals(imported.IndexName, indexName, StringComparison.CurrentCultureIgnoreCase))
                {
                    Engine.Refer(imported, true, this);
                    return;
                }
            }
            ReportErrorNumber(201, path);
        }

        /// <summary>
        /// Binds an event of an object (this object when no target is written) to a procedure of
        /// this script.
        /// </summary>
        internal void ExecuteAssignEvent(AssignEventStatement statement)
        {
            ILanderoValue target;
            if (statement.Target == null)
            {
                target = ObjectConstruct();
            }
            else if (!EvaluateValue(statement.Target, out target))
            {
                return;
            }
            IPEvent targetEvent = statement.EventInfo;
            if (targetEvent == null && target != null)
            {
                target.LanderoType.TryGetEvent(statement.EventName, out targetEvent);
            }
            if (statement.AssignProcedure == null || targetEvent == null || !(target is IPObject))
            {
                ReportErrorNumber(127, statement.ActionPhrase != null ? statement.ActionPhrase.ActualText : statement.Text);
                return;
            }
            ConstructScope handlerScope = ParentScopeHandle() ?? CurrentObject().GetScope();
            handlerScope.BindEvent((IPObject)target, targetEvent, statement.AssignProcedure);
        }

        /// <summary>Raises an event of this script's own construct with this object as the sender.</summary>
        internal void ExecuteRaiseEvent(RaiseEventStatement statement)
        {
            PObjectConstruct current = CurrentObject();
            current.GetScope().RaiseEvent(statement.ConstructEvent, current);
        }

        /// <summary>Grants or refuses an action a plug-in member demands ([要求動作]).</summary>
        internal void Demand(RequireActions actions)
        {
            Engine.Demand(actions);
        }
    }
}
