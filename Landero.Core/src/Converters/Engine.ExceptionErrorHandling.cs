/*
 * Turns failures into reported script errors. The Report methods resolve an exception or an error
 * number into a message and add the error's location: the construct, the procedure, the file when
 * it is not the primary one, and the line. RaiseError then takes the message. Nothing is reported
 * while the engine is stopped or in ErrorOneSkip, or while the scope is active. RaiseError either
 * writes the error into the 例外監視 record that ExecuteTry attaches and sets the Finish state, or
 * passes it on to the engine. BindPlugin creates a plug-in object for a .NET type and can bind it
 * to a name.
 */
using System;
using App.Delegates;
using Landero;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Converters
{
    partial class ScriptScope
    {
        /// <summary>
        /// Maps typeof(T) to its registered script type and creates an instance through
        /// CreateInstanceOfType; an unknown type throws error 305. The wrapped .NET object is
        /// returned, and a created value that is not a PObjectPlugin gives default(T).
        /// </summary>
        public T BindPlugin<T>(PVariableName name)
        {
            Type type = typeof(T);
            PType pluginType = PluginManager.GetLanderoType(type);
            if (pluginType == null)
            {
                throw new LanderoException(305, type.Name);
            }

            PObjectPlugin plugin = CreateInstanceOfType(pluginType, false) as PObjectPlugin;
            if (plugin == null)
            {
                return default;
            }
            // With a name, the object is also bound as a named part of the running object (see
            // BindName).
            if (name != null)
            {
                BindName(name, plugin);
            }

            return (T)plugin.ManagedObject;
        }

        internal void ReportException(Exception exception)
        {
            ReportExceptionAt(exception, CurrentStatement);
        }

        /// <summary>
        /// The checks run from most to least specific: ArgumentNullException and
        /// ArgumentOutOfRangeException derive from ArgumentException, so testing ArgumentException
        /// first would give them 902 instead of 903 and 904.
        /// </summary>
        internal void ReportExceptionAt(Exception exception, IStatement statement)
        {
            if (exception is LanderoException landeroException)
            {
                ReportErrorAt(statement, landeroException);
                return;
            }

            if (exception is ArgumentNullException)
            {
                ReportErrorWithArgs(statement, 903, exception.Message);
                return;
            }

            if (exception is ArgumentOutOfRangeException)
            {
                ReportErrorWithArgs(statement, 904, exception.Message);
                return;
            }

            if (exception is ArgumentException)
            {
                ReportErrorWithArgs(statement, 902, exception.Message);
                return;
            }

            if (exception is System.IO.FileNotFoundException)
            {
                // A missing file is reported by its file name, not by the exception's message.
                ReportErrorWithArgs(statement, 201, ((System.IO.FileNotFoundException)exception).FileName);
                return;
            }

            ReportErrorWithArgs(statement, 901, exception.Message);
        }

        internal void ReportError(LanderoException exception)
        {
            ReportErrorAt(CurrentStatement, exception);
        }

        internal void ReportMessage(string title, string message)
        {
            ReportErrorAt(CurrentStatement, new LanderoException(title, message));
        }

        internal void ReportErrorMessage(IStatement statement, string title, string message)
        {
            ReportErrorAt(statement, new LanderoException(title, message));
        }

        /// <summary>
        /// An exception with an inner exception is reported as number 2 with the inner type,
        /// message and stack trace. One with an error number is formatted from that number and its
        /// arguments. One with neither keeps its own message and number 0.
        /// </summary>
        internal void ReportErrorAt(IStatement statement, LanderoException exception)
        {
            EngineState state = Engine.EngineStatus;
            // This method and ReportErrorWithArgs both stay silent while the engine is stopped or
            // skipping one error, and while this scope is active (see ParseAs and IsFaulted).
            if (state == EngineState.Stop || state == EngineState.ErrorOneSkip)
            {
                return;
            }

            if (IsActive())
            {
                return;
            }

            int number;
            string message;
            if (exception.InnerException != null)
            {
                Exception inner = exception.InnerException;
                number = 2;
                message = exception.Message + Environment.NewLine;
                message += inner.GetType().Name + Resources.StringTable.gx() + inner.Message;
                message += Environment.NewLine + inner.StackTrace;
                message += FormatErrorLocation(number, statement);
            }
            else if (exception.ErrorNumber != 0)
            {
                // When the exception holds no arguments, a two-element array of a fixed resource
                // text and the exception's message takes their place.
                object[] arguments = exception.Argument ?? new object[] { Resources.StringTable.GetString77(), exception.Message };

                number = exception.ErrorNumber;
                message = ScriptEngine.A(number, arguments);
                message += FormatErrorLocation(number, statement);
            }
            else
            {
                number = exception.ErrorNumber;
                message = exception.Message + FormatErrorLocation(number, statement);
            }

            RaiseError(statement, number, message);
        }

        internal void ReportErrorCode(IStatement statement, PErrors error, params object[] arguments)
        {
            ReportErrorWithArgs(statement, (int)error, arguments);
        }

        internal void ReportErrorNumber(int number, params object[] arguments)
        {
            ReportErrorWithArgs(CurrentStatement, number, arguments);
        }

        /// <summary>
        /// Unlike ReportErrorAt, the message is prefixed with the statement: a static call by its
        /// method's display string, any other statement by its text; a null statement gets no
        /// prefix.
        /// </summary>
        internal void ReportErrorWithArgs(IStatement statement, int number, params object[] arguments)
        {
            EngineState state = Engine.EngineStatus;
            if (state == EngineState.Stop)
            {
                return;
            }

            if (state == EngineState.ErrorOneSkip)
            {
                return;
            }

            if (IsActive())
            {
                return;
            }

            string message = ScriptEngine.A(number, arguments);
            message += FormatErrorLocation(number, statement);
            if (statement is StaticCallExpression)
            {
                message = ((StaticCallExpression)statement).MethodInfo.GetDisplayString() + Resources.StringTable.GetString1() + message;
            }
            else if (statement != null)
            {
                message = Resources.StringTable.GetString343() + statement.Text + Resources.StringTable.KJ() + message;
            }
            RaiseError(statement, number, message);
        }

        /// <summary>
        /// A TargetInvocationException from reflection is unwrapped to the exception the invoked
        /// code threw, so the message reports that one.
        /// </summary>
        internal void ReportSystemError(IStatement statement, Exception exception)
        {
            if (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
            {
                exception = exception.InnerException;
            }
            // A missing file a constructor reports (ファイルバージョン情報(「無い.dll」), which names it in its message only) is 201, as one a procedure reports.
            ReportErrorWithArgs(statement, exception is System.IO.FileNotFoundException ? 201 : 901, exception.Message);
        }

        /// <summary>
        /// The file name comes from the current procedure's construct, and the line from the
        /// statement's start, 0 without a statement.
        /// </summary>
        private void RaiseError(IStatement statement, int number, string message)
        {
            Procedure procedure = CurrentProcedure();
            ErrorDebuggerInfo info = new ErrorDebuggerInfo(message, number)
            {
                sy = procedure != null ? procedure.Construct.LanderoFile.Name : null,
                sz = statement != null ? statement.Range.Start.LineNo : 0,
            };

            if (statement is IHintProvider)
            {
                info.HintUrl = ((IHintProvider)statement).GetHintUrl();
            }

            // Inside 例外監視 the error fills the attached record and sets Finish instead of going to
            // the engine. ExecuteStatements then stops after this statement, because the handler
            // state is no longer default.
            if (ErrorInfo != null)
            {
                ErrorInfo.番号 = number;
                ErrorInfo.メッセージ = message;
                ErrorInfo.ファイル = info.sy;
                ErrorInfo.行番号 = info.sz;
                SetErrorHandler(MemberKind.Finish);
                return;
            }

            Engine.A(info, statement, this);
        }

        private string FormatErrorLocation(int number, ICodeElement element)
        {
            Procedure procedure = CurrentProcedure();
            string location = Resources.StringTable.GetString77();
            if (procedure != null)
            {
                Construct construct = DefaultConstruct();
                LanderoFile file = construct.LanderoFile;
                if (!(construct is GlobalConstruct))
                {
                    location = construct.Name + Resources.StringTable.GetString68();
                }

                string procedureName;
                if (procedure == file.Global.EntryCode)
                {
                    procedureName = procedure.UniqueName;
                    location += procedureName + Resources.StringTable.GetString69();
                }
                else
                {
                    procedureName = procedure.UniqueName;
                    location += procedureName + Resources.StringTable.GetString69();
                }

                if (!file.EqualsPath(Engine.PrimaryLanderoFile.FullPath))
                {
                    location = brirevo.FileUtils.OnlyFileName(DefaultConstruct().LanderoFile.FullPath) + Resources.StringTable.gx() + location;
                }
            }
            int lineNo = element?.Range.Start.LineNo ?? 0;
            return Resources.StringTable.Kj() + number.ToString() + Resources.StringTable.KK() + location + lineNo.ToString() + Resources.StringTable.Kk();
        }

        /// <summary>
        /// 例外監視: the watched statements run with an error record attached, so an error in
        /// them (or in a procedure they call) ends them and is written to the record instead of
        /// stopping the script. Then the 発生した場合 statements run, with the record in the error
        /// variable.
        /// </summary>
        internal void ExecuteTry(TryCatchStatement statement)
        {
            // The outer record is saved and put back, so each nested 例外監視 collects only the errors
            // raised inside its own watched statements.
            Landero.CoreLibrary.エラー情報 previous = ErrorInfo;
            Landero.CoreLibrary.エラー情報 info = new Landero.CoreLibrary.エラー情報();
            ErrorInfo = info;
            ExecuteStatements(statement.TryStatements);
            ErrorInfo = previous;
            // Finish here means an error was recorded while the watched statements ran. Any other
            // state (a return, a loop jump, or none) is left for the callers, and the handler
            // statements do not run.
            if (ErrorHandler != MemberKind.Finish)
            {
                return;
            }
            // A block scope passed the handled state to the scopes around it: they go on too.
            SetErrorHandler(default(MemberKind));
            if (statement.ErrorVariable != null)
            {
                ILanderoValue value = PConverter.CreateValue(info);
                // The record goes to the error variable; when AssignVariable cannot set it,
                // StoreVariable stores it in this scope or declares it.
                if (!AssignVariable(statement.ErrorVariable, value))
                {
                    StoreVariable(statement.ErrorVariable, value);
                }
            }
            ExecuteStatements(statement.CatchStatements);
        }

        /// <summary>A phrase the parser could not read reports its reason when it is run.</summary>
        internal void ReportParseError(ParseErrorPhrase phrase)
        {
            ReportErrorMessage(phrase, phrase.ActualText, phrase.Reason);
        }

        /// <summary>
        /// Set by エラーを無視する: errors of this scope (and of the blocks in it) are no longer
        /// reported, as while the scope is active.
        /// </summary>
        internal bool IsFaulted
        {
            // IsFaulted and IsActive are the same flag, so ignoring errors and the silence during
            // ParseAs share one state.
            get { return IsActive(); }
            set { SetActive(value); }
        }
    }
}
