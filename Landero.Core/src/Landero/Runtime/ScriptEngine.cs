using System;
using System.Collections.Generic;
using App.Delegates;
using Converters;
using Landero.Debugger;
using Landero.Model;
using Landero.Model.Statement;
using Landero.RuntimeModel;
using Landero.TypeModel;
using Landero.Typed;

namespace Landero
{
    /// <summary>
    /// Runs a parsed script: creates the main (global) object, runs its entry code through the
    /// Converters.ScriptScope family, keeps the engine state, the root tables and the services.
    /// Statements and phrases are run through the handler tables (RegisterStatement /
    /// RegisterPhrase), keyed by PhraseTypes.
    /// </summary>
    public class ScriptEngine : IreHost, ICreator, IStaticPObjectService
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

        /// <summary>Finds the plug-ins the script refers to; set by the host, else one that looks beside the engine.</summary>
        public PluginManager PluginManager { get; set; }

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
            AddService(typeof(IPSecurityService), new EngineSecurityService(this));
            AddService(typeof(ICreatorService), new EngineCreatorService(this));
            AddService(typeof(IRdrResourceService), new Rules.ResourceServiceHost());
            AddService(typeof(IStaticPObjectService), this);
        }

        /// <summary>The shared object of the type (the dialogs of 基本ダイアログ): the one the root holds, else one made now and kept.</summary>
        public T GetStaticObject<T>() where T : ILanderoClass
        {
            PType type = PluginManager.ConvertType(typeof(T));
            ILanderoValue value;
            if (!RootScope.a.TryGetValue(type, out value) || value == null)
            {
                value = RootScope.a[type] = type.CreateInstance(this, true);
            }
            return (T)PType.GetManagedObject(value);
        }

        /// <summary>
        /// Fills the handler tables: what each kind of statement the parser produces does when it
        /// runs, and how each kind of phrase gives its value. The statements of a control kind run
        /// their bodies through the scope; a phrase standing as a statement is evaluated with its
        /// value unused (strict false).
        /// </summary>
        static ScriptEngine()
        {
            RegisterStatement(PhraseTypes.もし文, (s, scope) => scope.ExecuteIf((もし文)s));
            RegisterStatement(PhraseTypes.繰り返し文, (s, scope) => scope.ExecuteLoop((繰り返し文)s));
            RegisterStatement(PhraseTypes.分岐文, (s, scope) => scope.ExecuteSwitch((分岐文)s));
            RegisterStatement(PhraseTypes.代入文, (s, scope) => scope.ExecuteAssign(((代入文)s).Left, ((代入文)s).Right));
            RegisterStatement(PhraseTypes.変える文, (s, scope) => scope.ExecuteAssign(((変える文)s).対象, ((変える文)s).内容));
            RegisterStatement(PhraseTypes.AssignVerbStatement, (s, scope) => scope.ExecuteAssign(((AssignVerbStatement)s).左辺, ((AssignVerbStatement)s).右辺));
            RegisterStatement(PhraseTypes.SetPropertyValueStatement, (s, scope) => scope.ExecuteAssign(((SetPropertyValueStatement)s).対象, ((SetPropertyValueStatement)s).内容));
            RegisterStatement(PhraseTypes.返す文, (s, scope) => scope.ExecuteReturn((返す文)s));
            RegisterStatement(PhraseTypes.抜け出す文, (s, scope) => scope.SetErrorHandler(ScriptScope.BreakLoop));
            RegisterStatement(PhraseTypes.続ける文, (s, scope) => scope.SetErrorHandler(ScriptScope.ContinueLoop));
            RegisterStatement(PhraseTypes.TryCatchStatement, (s, scope) => scope.ExecuteTry((TryCatchStatement)s));
            RegisterStatement(PhraseTypes.対象限定文, (s, scope) => scope.ExecuteTargetLimited((対象限定文)s));
            RegisterStatement(PhraseTypes.使う文, (s, scope) => scope.ExecuteRefer((使う文)s));
            RegisterStatement(PhraseTypes.AssignEventStatement, (s, scope) => scope.ExecuteAssignEvent((AssignEventStatement)s));
            RegisterStatement(PhraseTypes.RaiseEventStatement, (s, scope) => scope.ExecuteRaiseEvent((RaiseEventStatement)s));
            RegisterStatement(PhraseTypes.ParseError, (s, scope) => scope.ReportParseError((ParseErrorPhrase)s));
            RegisterStatement(PhraseTypes.IncompleteStatement, (s, scope) => scope.ReportParseError((IncompleteStatement)s));
            // A statement the code-keeping parser wrapped to keep its source text runs as the statement it wraps.
            RegisterStatement(PhraseTypes.GenerateIncomplete, (s, scope) => scope.ExecuteStatements(new StatementCollection { ((GenerateIncompleteStatement)s).Statement }));
            // Block ends, remarks and the ends of sentences do nothing when run.
            StatementAction nothing = (s, scope) => { };
            RegisterStatement(PhraseTypes.ブロック終了文, nothing);
            RegisterStatement(PhraseTypes.コメント字句, nothing);
            RegisterStatement(PhraseTypes.一行コメント字句, nothing);
            RegisterStatement(PhraseTypes.改行字句, nothing);
            RegisterStatement(PhraseTypes.空白字句, nothing);
            RegisterStatement(PhraseTypes.インデント空白, nothing);

            // Calls.
            PhraseMatchHandler call = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateCall((ProcedureCallExpression)p, out v, used);
            RegisterPhrase(PhraseTypes.StaticCall, call);
            RegisterPhrase(PhraseTypes.DynamicCall, call);
            RegisterPhrase(PhraseTypes.ParticalCallExpression, call);
            PhraseMatchHandler prototype = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluatePrototypeCall((IPrototypeExpression)p, out v, used);
            RegisterPhrase(PhraseTypes.Sentence, prototype);
            RegisterPhrase(PhraseTypes.NoArgsProcedureCall, prototype);
            RegisterPhrase(PhraseTypes.レシーバ呼出句, prototype);
            RegisterPhrase(PhraseTypes.CreateObjectExpression, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateCreateObject((CreateObjectExpression)p, out v));
            RegisterPhrase(PhraseTypes.AttributedTypeName, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAttributedCreation((AttributedTypeNamePhrase)p, out v));
            RegisterPhrase(PhraseTypes.設定項目初期値列挙句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateInitializers((初期属性値列挙句)p, out v));

            // Values written in the script.
            RegisterPhrase(PhraseTypes.NumberTokenInt, ScriptScope.EvaluateNumberToken<int>);
            RegisterPhrase(PhraseTypes.NumberTokenLong, ScriptScope.EvaluateNumberToken<long>);
            RegisterPhrase(PhraseTypes.NumberTokenFloat, ScriptScope.EvaluateNumberToken<float>);
            RegisterPhrase(PhraseTypes.NumberTokenDouble, ScriptScope.EvaluateNumberToken<double>);
            RegisterPhrase(PhraseTypes.NumberTokenDecimal, ScriptScope.EvaluateNumberToken<decimal>);
            PhraseMatchHandler text = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => ScriptScope.EvaluateText(p, out v);
            RegisterPhrase(PhraseTypes.文字列定数句, text);
            RegisterPhrase(PhraseTypes.文字列字句片, text);
            RegisterPhrase(PhraseTypes.文字列定数字句, text);
            RegisterPhrase(PhraseTypes.StringToken, text);
            RegisterPhrase(PhraseTypes.定型句, text);
            RegisterPhrase(PhraseTypes.未知語, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) =>
                ((未知語字句)p).ActualPhrase != null ? scope.EvaluateAny(((未知語字句)p).ActualPhrase, out v) : scope.EvaluateUnknownWord((未知語字句)p, out v));
            RegisterPhrase(PhraseTypes.連結文字列句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateJoinedText((連結文字列句)p, out v));
            RegisterPhrase(PhraseTypes.BooleanTrueToken, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => { v = CoreLibrary.真偽値.True; return true; });
            RegisterPhrase(PhraseTypes.BooleanFalseToken, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => { v = CoreLibrary.真偽値.False; return true; });
            RegisterPhrase(PhraseTypes.無字句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => { v = null; return true; });
            RegisterPhrase(PhraseTypes.配列句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateArray((配列句)p, out v));
            RegisterPhrase(PhraseTypes.辞書定数句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateDictionary((辞書定数句)p, out v));
            RegisterPhrase(PhraseTypes.ブロック句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateBlock((ブロック句)p, out v));
            RegisterPhrase(PhraseTypes.範囲句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateRange((範囲句)p, out v));

            // Variables, pronouns, members of this object, types.
            PhraseMatchHandler variable = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateVariable((IVariableToken)p, out v);
            RegisterPhrase(PhraseTypes.VariableToken, variable);
            RegisterPhrase(PhraseTypes.変数宣言句, variable);
            RegisterPhrase(PhraseTypes.SpecialVariableToken, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateSpecialVariable((特別変数字句)p, out v));
            PhraseMatchHandler pronoun = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluatePronoun(p, out v);
            RegisterPhrase(PhraseTypes.それ代名詞字句, pronoun);
            RegisterPhrase(PhraseTypes.これ代名詞字句, pronoun);
            RegisterPhrase(PhraseTypes.自分代名詞字句, pronoun);
            RegisterPhrase(PhraseTypes.継承元代名詞字句, pronoun);
            RegisterPhrase(PhraseTypes.設定項目名字句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluatePropertyName((設定項目名字句)p, out v));
            RegisterPhrase(PhraseTypes.PTypeToken, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateTypeToken((IPTypeToken)p, out v));
            RegisterPhrase(PhraseTypes.静的変数式, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateStatic((静的変数式)p, out v));
            RegisterPhrase(PhraseTypes.ParameteredType, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) =>
            {
                ParameteredTypePhrase typePhrase = (ParameteredTypePhrase)p;
                v = scope.CreateInstanceOfType(typePhrase.LanderoType, false, typePhrase.GetElements());
                return v != null;
            });

            // Enclosures and clauses give the value of what they hold.
            PhraseMatchHandler inner = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(PPhrase.GetActual(p), out v);
            RegisterPhrase(PhraseTypes.丸囲い句, inner);
            RegisterPhrase(PhraseTypes.DoubleQuotedPhrase, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(((DoubleQuotedPhrase)p).中身, out v));
            RegisterPhrase(PhraseTypes.SquareBracketed, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(((四角囲い句)p).中身, out v));
            RegisterPhrase(PhraseTypes.判断冒頭句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(((判断冒頭句)p).Expression, out v));
            RegisterPhrase(PhraseTypes.実補語句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(((実補語句)p).Expression, out v));
            RegisterPhrase(PhraseTypes.複文句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateAny(((複文句)p).Expression, out v));

            // Operators and conditions.
            RegisterPhrase(PhraseTypes.二項演算式, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateBinary((二項演算式)p, out v));
            RegisterPhrase(PhraseTypes.符号付き句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateSigned((符号付き句)p, out v));
            RegisterPhrase(PhraseTypes.否定条件句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) =>
            {
                bool result = scope.EvaluateCondition(((否定条件句)p).式句, out bool holds);
                v = CoreLibrary.真偽値.Create(!holds);
                return result;
            });
            PhraseMatchHandler japanese = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateJapaneseCondition((日本語条件句)p, out v);
            RegisterPhrase(PhraseTypes.日本語条件句, japanese);
            RegisterPhrase(PhraseTypes.末尾付き日本語条件句, japanese);
            RegisterPhrase(PhraseTypes.複文条件句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateClauseCondition((複文条件句)p, out v));
            RegisterPhrase(PhraseTypes.TypeOfCondition, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateTypeOf((TypeOfCondition)p, out v));
            RegisterPhrase(PhraseTypes.キャスト句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateCast((キャスト句)p, out v));

            // Members, elements and ordinals.
            PhraseMatchHandler access = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateObjectAccess((ObjectAccessPhrase)p, out v);
            RegisterPhrase(PhraseTypes.ObjectAccess, access);
            RegisterPhrase(PhraseTypes.設定項目アクセス句, access);
            RegisterPhrase(PhraseTypes.フィールドアクセス句, access);
            RegisterPhrase(PhraseTypes.インデクサアクセス句, access);
            RegisterPhrase(PhraseTypes.零インデクサアクセス句, access);
            RegisterPhrase(PhraseTypes.過去後置アクセス句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluatePostfixAccess((過去後置アクセス句)p, out v));
            RegisterPhrase(PhraseTypes.序数詞句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) =>
            {
                // A position alone (「3番目」) is the position with its counting word.
                bool result = scope.EvaluateValue(((序数詞句)p).Index, out ILanderoValue index);
                v = new POrdinal(index, ((序数詞句)p).MeasureWord);
                return result;
            });
            RegisterPhrase(PhraseTypes.主序数詞句, (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateOrdinal((主序数詞句)p, out v));
            PhraseMatchHandler function = (IPhrase p, out ILanderoValue v, bool used, ScriptScope scope) => scope.EvaluateFunctionStyle((FunctionStyleBasePhrase)p, out v);
            RegisterPhrase(PhraseTypes.MathFunctionStyle, function);
            RegisterPhrase(PhraseTypes.MathIndexerAccessPhrase, function);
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
            int comma = typeName.IndexOf(',');
            if (type == null && comma > 0)
            {
                // A full name made for another build: the assembly's simple name only (its version and key are not this
                // build's), and the first dotted segment of the type and assembly names is this engine's root namespace.
                string root = typeof(ScriptEngine).Namespace.Split('.')[0];
                string assembly = new System.Reflection.AssemblyName(typeName.Substring(comma + 1).Trim()).Name;
                type = Type.GetType(WithRoot(typeName.Substring(0, comma).Trim(), root) + ", " + WithRoot(assembly, root), false);
            }
            return type == null ? null : Activator.CreateInstance(type) as T;
        }

        /// <summary>The name with its first dotted segment replaced by root.</summary>
        private static string WithRoot(string name, string root)
        {
            int dot = name.IndexOf('.');
            return dot < 0 ? root : root + name.Substring(dot);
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

        /// <summary>
        /// Runs the file and, while the script has not stopped, the host's message loop; then the
        /// run ends: what it registered for disposal is disposed (a host that runs code piece by
        /// piece stops the engine with its objects still in use).
        /// </summary>
        public void Run(LanderoFile file, PluginManager plugins)
        {
            if (plugins != null)
            {
                PluginManager = plugins;
            }
            Start(file, null);
            if (state != EngineState.Stop)
            {
                EngineEnvironment.Run(this);
            }
            Stop();
            RootScope.DisposeRegistered();
        }

        /// <summary>
        /// Creates the main object of the file and runs its entry code. The handler runs after the
        /// main object exists and before its code, and may cancel the run by returning false.
        /// </summary>
        public void Start(LanderoFile file, RunCodeHandler beforeRun)
        {
            CreateMainObject(file);
            state = EngineState.Running;
            if (beforeRun != null && !beforeRun(this))
            {
                return;
            }
            qt.RawInitialize(null, null, null);
        }

        /// <summary>
        /// Makes the main object of the file without running its code. Without a plug-in manager
        /// from the host, plug-ins are looked for beside the engine (the program's folder and its
        /// plugins folder).
        /// </summary>
        private void CreateMainObject(LanderoFile file)
        {
            PrimaryLanderoFile = file;
            if (ProgramTitle == null)
            {
                ProgramTitle = file.Name;
            }
            if (PluginManager == null)
            {
                PluginManager = new PluginManager();
            }
            // An engine run again (the web server reuses its engines) starts from a fresh root: nothing of
            // the last run (its main object, referred files, global objects) reaches this one.
            RootScope.Clear();
            qt = new PObjectConstruct(this, file.Global, true);
            RootScope.a[file.Global] = qt;
            RootScope.aau.Add(qt);
            // The global plug-in classes of the referenced namespaces own the procedures a script
            // calls without a receiver (FindProcedureOwner looks them up here).
            foreach (IPNamespace space in file.References.Namespaces.Values)
            {
                foreach (PType type in space.Types.Values)
                {
                    if (type is PTypePlugin && type.IsGlobalClass && !RootScope.a.ContainsKey(type))
                    {
                        ILanderoValue global = RootScope.a[type] = type.CreateInstance(this, true);
                        object managed = PType.GetManagedObject(global);
                        if (managed is IDisposable)
                        {
                            qt.GetScope().RegisterDisposable((IDisposable)managed);
                        }
                        if (managed is ISetHost)
                        {
                            ((ISetHost)managed).SetHost(this);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the file for running code piece by piece (a designer runs the procedures of a
        /// form): the main object is made, its code is not run.
        /// </summary>
        public PInteractive CreateInteractive(LanderoFile file)
        {
            CreateMainObject(file);
            return new PInteractive(this);
        }

        /// <summary>
        /// Makes the main object of a file the script refers to (once per file); when run is set,
        /// its code runs as well.
        /// </summary>
        public void Refer(LanderoFile file, bool run)
        {
            Refer(file, run, null);
        }

        internal void Refer(LanderoFile file, bool run, ScriptScope callerScope)
        {
            if (RootScope.a.ContainsKey(file.Global))
            {
                return;
            }
            PObjectConstruct main = new PObjectConstruct(this, file.Global, true);
            RootScope.a[file.Global] = main;
            RootScope.aau.Add(main);
            if (run)
            {
                main.RawInitialize(callerScope, null, null);
            }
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

        /// <summary>
        /// A service registered under its own type is also found by an interface it implements
        /// (a designer registers itself and is looked up as IPDesignerSite).
        /// </summary>
        public override T GetSerivce<T>()
        {
            if (typeof(T).IsInterface && !services.ContainsKey(typeof(T)))
            {
                foreach (IIreHostService service in services.Values)
                {
                    if (service is T)
                    {
                        return (T)service;
                    }
                }
            }
            return base.GetSerivce<T>();
        }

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
        /// message notifier shows it, and its answer is used as a handler's is (OK goes on past the
        /// failed statement). The engine stops unless the error is skipped.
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
                    result = notifier.ShowError(info.Message) ? BreakResult.Continue : BreakResult.Stop;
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
            if (IsGranted(actions))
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

        /// <summary>True when every one of the actions was granted to the script (SetDreamer).</summary>
        internal bool IsGranted(RequireActions actions)
        {
            return (grantedActions & actions) == actions;
        }

        #endregion
    }
}
