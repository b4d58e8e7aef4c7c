using System;
using System.Collections.Generic;
using App.Delegates;
using Converters;
using Landero.Debugger;
using Landero.Model;
using Landero.RuntimeModel;
using Landero.TypeModel;

namespace Landero
{
    /// <summary>
    /// Runs a parsed script: creates the main (global) object, runs its entry code through the
    /// Converters.ScriptScope family, keeps the engine state, the root tables and the services.
    /// Statements and phrases are run through the handler tables (RegisterStatement /
    /// RegisterPhrase), keyed by PhraseTypes.
    /// </summary>
    public class ScriptEngine : IreHost, ICreator
    {
        public delegate bool RuntimeErrorHandler(string message, BreakPoint breakPoint, InspectorScope scope);

        private static string messageNotifierName;
        private static string engineEnvironmentName;
        private static IAppEnvironment engineEnvironment;

        /// <summary>Set by TypeReliabilityGranted for one trusted key.</summary>
        internal static SpanKind Behavior;

        public static SecurityPolicy SecurityPolicy;

        public static readonly string Version = typeof(ScriptEngine).Assembly.GetName().Version.ToString();

        private static readonly Dictionary<PhraseTypes, StatementAction> statementActions = new Dictionary<PhraseTypes, StatementAction>();
        private static readonly Dictionary<PhraseTypes, PhraseMatchHandler> phraseHandlers = new Dictionary<PhraseTypes, PhraseMatchHandler>();

        private EngineState state;
        private RequireActions grantedActions = RequireActions.None;
        private ILanderoDebugger debugger;

        /// <summary>The main (global) object of the primary file.</summary>
        internal PObjectConstruct qt;

        public readonly RootScope RootScope = new RootScope();

        public string[] ApplicationArguments { get; set; }

        public string ProgramTitle { get; set; }

        public LanderoFile PrimaryLanderoFile { get; private set; }

        public PluginManager PluginManager { get; private set; }

        /// <summary>Called once when the engine stops (a message loop host ends its loop here).</summary>
        public Action<ScriptEngine> FinalizeAction;

        public event RuntimeErrorHandler RuntimeError;

        public ScriptEngine()
        {
            AddService(typeof(IMessageNotifier), CreateNamed<IMessageNotifier>(messageNotifierName));
            AddService(typeof(IAppEnvironment), EngineEnvironment);
            // Every scope asks for the debugger service; without a debugger it must find none
            // rather than have GetSerivce make one.
            AddService(typeof(DebuggerHostService), null);
            AddService(typeof(EngineService), new EngineService(this));
        }

        #region static configuration

        /// <summary>Assembly-qualified type name of the IMessageNotifier the next engines use.</summary>
        public static void SetMessageNotifierName(string typeName)
        {
            messageNotifierName = typeName;
        }

        /// <summary>Assembly-qualified type name of the IAppEnvironment the next engines use.</summary>
        public static void SetEngineEnvironmentName(string typeName)
        {
            engineEnvironmentName = typeName;
            engineEnvironment = null;
        }

        /// <summary>
        /// The application environment; made on first use from the name given to
        /// SetEngineEnvironmentName, else the environment without user interface.
        /// </summary>
        public static IAppEnvironment EngineEnvironment
        {
            get
            {
                if (engineEnvironment == null)
                {
                    engineEnvironment = CreateNamed<IAppEnvironment>(engineEnvironmentName) ?? new DefaultAppEnvironment();
                }
                return engineEnvironment;
            }
            set { engineEnvironment = value; }
        }

        private static T CreateNamed<T>(string typeName) where T : class
        {
            if (string.IsNullOrEmpty(typeName))
            {
                return null;
            }
            Type type = Type.GetType(typeName, false);
            return type == null ? null : Activator.CreateInstance(type) as T;
        }

        /// <summary>Sets the window icon file of the program (compiled programs).</summary>
        public static void SetIcon(string fileName)
        {
            IconFileName = fileName;
        }

        internal static string IconFileName;

        #endregion

        #region setup

        /// <summary>Grants the script every action.</summary>
        public void SetDreamer()
        {
            SetDreamer(RequireActions.All);
        }

        /// <summary>Grants the script the given actions only.</summary>
        public void SetDreamer(RequireActions actions)
        {
            grantedActions = actions;
        }

        public void SetDebugHost(ILanderoDebugger debugger)
        {
            this.debugger = debugger;
            AddService(typeof(DebuggerHostService), new DebuggerHostService(this, debugger));
        }

        /// <summary>UI calls are marshalled through the application environment.</summary>
        public void SetInvokeControl()
        {
            AddService(typeof(IUIThreadInvoker), EngineEnvironment as IUIThreadInvoker);
        }

        /// <summary>
        /// Makes the assemblies bundled in the named resource set of the entry assembly (full name
        /// -> assembly bytes) resolvable by name.
        /// </summary>
        public void LoadAppResource(string resourceName)
        {
            var resources = new System.Resources.ResourceManager(resourceName, System.Reflection.Assembly.GetEntryAssembly());
            var loaded = new Dictionary<string, System.Reflection.Assembly>();
            AppDomain.CurrentDomain.AssemblyResolve += delegate(object sender, ResolveEventArgs e)
            {
                System.Reflection.Assembly assembly;
                if (!loaded.TryGetValue(e.Name, out assembly))
                {
                    byte[] image = resources.GetObject(e.Name) as byte[];
                    assembly = image == null ? null : System.Reflection.Assembly.Load(image);
                    loaded[e.Name] = assembly;
                }
                return assembly;
            };
        }

        #endregion

        #region run

        public override bool IsStoped
        {
            get { return EngineStatus == EngineState.Stop; }
        }

        public EngineState EngineStatus
        {
            get { return state; }
        }

        internal EngineState qp
        {
            get { return state; }
            set { state = value; }
        }

        public PObjectConstruct RootObject
        {
            get { return qt; }
        }

        public void Run(SourceUnit unit, PluginManager plugins)
        {
            if (unit.List.Count > 0)
            {
                Run(unit.List[0].LanderoFile, plugins);
            }
        }

        /// <summary>Runs the file and, while the script has not stopped, the host's message loop.</summary>
        public void Run(LanderoFile file, PluginManager plugins)
        {
            Start(file, null);
            if (state != EngineState.Stop)
            {
                EngineEnvironment.Run(this);
            }
            Stop();
        }

        /// <summary>
        /// Creates the main object of the file and runs its entry code. The handler runs after the
        /// main object exists and before its code, and may cancel the run by returning false.
        /// </summary>
        public void Start(LanderoFile file, RunCodeHandler beforeRun)
        {
            PrimaryLanderoFile = file;
            if (ProgramTitle == null)
            {
                ProgramTitle = file.Name;
            }
            state = EngineState.Running;
            qt = new PObjectConstruct(this, file.Global, true);
            RootScope.a[file.Global] = qt;
            RootScope.aau.Add(qt);
            if (beforeRun != null && !beforeRun(this))
            {
                return;
            }
            qt.RawInitialize(null, null, null);
        }

        public void Pause()
        {
            if (state == EngineState.Running)
            {
                state = EngineState.Pause;
            }
        }

        public void Resume()
        {
            if (state == EngineState.Pause)
            {
                state = EngineState.Running;
            }
        }

        /// <summary>Stops the script, closes the watcher services and ends the debugger session.</summary>
        public void Stop()
        {
            bool wasStopped = state == EngineState.Stop && finished;
            state = EngineState.Stop;
            if (wasStopped)
            {
                return;
            }
            finished = true;
            foreach (IIreHostService service in new List<IIreHostService>(services.Values))
            {
                if (service is IRdrHostWatcherService)
                {
                    ((IRdrHostWatcherService)service).Close();
                }
            }
            if (debugger != null)
            {
                debugger.Finish();
            }
            if (FinalizeAction != null)
            {
                FinalizeAction(this);
            }
        }

        private bool finished;

        #endregion

        #region scope services

        public object CreateInstance(Type type, object[] args)
        {
            return Activator.CreateInstance(type, args);
        }

        internal static void RegisterStatement(PhraseTypes type, StatementAction action)
        {
            statementActions[type] = action;
        }

        internal static void RegisterPhrase(PhraseTypes type, PhraseMatchHandler handler)
        {
            phraseHandlers[type] = handler;
        }

        /// <summary>Finds the action that runs a statement of this kind.</summary>
        internal bool A(IStatement statement, out StatementAction action)
        {
            return statementActions.TryGetValue(statement.PhraseType, out action);
        }

        /// <summary>
        /// The handler that evaluates a phrase of this kind; a kind with no handler evaluates to
        /// nothing, which the scope reports as error 127.
        /// </summary>
        internal PhraseMatchHandler A(IPhrase phrase)
        {
            PhraseMatchHandler handler;
            if (phraseHandlers.TryGetValue(phrase.PhraseType, out handler))
            {
                return handler;
            }
            return NoMatch;
        }

        private static bool NoMatch(IPhrase phrase, out ILanderoValue value, bool strict, ScriptScope scope)
        {
            value = null;
            return false;
        }

        /// <summary>
        /// Raises a runtime error: the debugger and the RuntimeError handlers may take it; else the
        /// message notifier shows it. The engine stops unless the error is skipped.
        /// </summary>
        internal void A(ErrorDebuggerInfo info, IStatement statement, ScriptScope scope)
        {
            BreakResult result = BreakResult.Stop;
            if (debugger is ILanderoDebuggerEx)
            {
                result = ((ILanderoDebuggerEx)debugger).Error(info);
            }
            else if (debugger != null)
            {
                result = debugger.Error(info.Message, info.Number);
            }
            else if (RuntimeError != null)
            {
                BreakPoint breakPoint = statement != null ? new BreakPoint(scope, statement.Range) : null;
                result = RuntimeError(info.Message, breakPoint, new InspectorScope(scope)) ? BreakResult.Continue : BreakResult.Stop;
            }
            else
            {
                IMessageNotifier notifier = GetSerivce<IMessageNotifier>();
                if (notifier != null)
                {
                    notifier.ShowError(info.Message);
                }
            }
            state = result == BreakResult.Continue ? EngineState.ErrorOneSkip : EngineState.Stop;
        }

        /// <summary>The message of a numbered error (the message texts are kept by LanderoException).</summary>
        internal static string A(int number, params object[] arguments)
        {
            return new LanderoException(number, arguments).Message;
        }

        /// <summary>
        /// True when the caller runs on another thread than the user interface (plug-in types
        /// marked [メインスレッド] are then called through Invoke).
        /// </summary>
        internal bool IsOtherThread()
        {
            IUIThreadInvoker invoker = GetSerivce<IUIThreadInvoker>();
            return invoker != null && invoker.InvokeRequired;
        }

        /// <summary>Runs the function on the user-interface thread and gives its result.</summary>
        internal object Invoke(Func<object> function)
        {
            IUIThreadInvoker invoker = GetSerivce<IUIThreadInvoker>();
            if (invoker == null)
            {
                return function();
            }
            return invoker.InvokeUIThread(() => function());
        }

        /// <summary>
        /// Demands an action of the script (the [要求動作] of a plug-in member). Actions granted by
        /// SetDreamer pass; any other is left to the host's security service, and refused when
        /// there is none.
        /// </summary>
        internal void Demand(RequireActions actions)
        {
            if ((grantedActions & actions) == actions)
            {
                return;
            }
            IPSecurityService security = GetSerivce<IPSecurityService>();
            if (security == null)
            {
                throw new System.Security.SecurityException(actions.ToString());
            }
            security.Demand(actions);
        }

        #endregion
    }
}
