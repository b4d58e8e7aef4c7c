using System;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;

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
                        action(statement, this);
                    }
                    else if (statement is IPhrase)
                    {
                        IPhrase phrase = (IPhrase)statement;
                        PhraseMatchHandler handler = Engine.A(phrase);
                        if (handler(phrase, out ILanderoValue value, false, this))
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

    }
}
