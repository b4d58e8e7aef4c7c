/*
 * Bridges .NET callbacks to script code. ProgressReporter runs a procedure's statements in the
 * engine's root scope each time progress is reported. ScriptEventBinder produces a delegate of a
 * requested type that targets one of its OnEvent overloads; each event then creates a scope with
 * CreateContext, checks call depth, binds the event object and the Host value to script variables
 * through SetVariable, runs Execute, and stops the engine if the run left it stopped. Subclasses
 * supply those three steps and so decide which script element runs and how variables are found.
 */
using System;
using Landero;
using Landero.Model;
using Landero.RuntimeModel;
using System.Diagnostics;


namespace App.Delegates
{
    /// <summary>
    /// スクリプトを保持するLanderoプロシージャを呼び出すデリゲートをサポートするIProgressHostです。
    /// </summary>
    internal class ProgressReporter : IProgressHost
    {


        #region Construct

        internal readonly Procedure Procedure;

        ScriptEngine Engine;

        internal ProgressReporter(ScriptEngine Engine, Procedure procedure)
        {
            this.Procedure = procedure;
            this.Engine = Engine;
        }

        #endregion



        [除外]
        public void Process(int current, int total, string description)
        {
            // The procedure runs in the root object's scope, not nested in any caller.
            var sub = new Converters.ProcedureInvoker(Procedure, Engine.RootObject.GetScope(), null);
            // When the call-depth check fails, the report is dropped and no statements run.
            if (!sub.CheckCallDepth()) return;
            
            // Statements run directly in the new invoker, with no engine-status check or
            // error-handler reset around them as the event binders do.
            sub.ExecuteStatements(Procedure.Statements);


        }
    }
    
    #region ScriptSupports

    internal abstract class ScriptEventBinder
    {

        internal static readonly Type LanderoHandlerType = typeof(LanderoEventHandler);
        internal static readonly Type ConstructHandlerType = typeof(ConstructEventHandler);

        protected readonly ScriptEngine engine;
        protected IPObject target;
        


        #region Construct

        protected ScriptEventBinder(ScriptEngine engine)
        {
            this.engine = engine;
        }

        #endregion

        /// <summary>
        /// Matches by exact Type equality: the two script handler types and EventHandler get direct
        /// constructors, and every other delegate type goes through reflection.
        /// </summary>
        internal Delegate GetDelegate(Type delegateType) 
        {

            if (delegateType == LanderoHandlerType)
                return CreateLanderoHandler();
            if (delegateType == ConstructHandlerType)
                return CreateConstructHandler();
            if (delegateType == WKTypes.EventHandler)
                return CreateEventHandler();
            
            return CreateTypedDelegate(delegateType);
        }


        #region 

        private EventHandler CreateEventHandler()
        {

            return new EventHandler(OnEvent);
        }

        private Delegate CreateTypedDelegate(Type delegateType)
        {
            var handler = new EventHandler(OnEvent);
            // Binds the private OnEvent(object, EventArgs) to this instance under the requested
            // type; a delegate whose parameters derive from these, such as one taking a
            // MouseEventArgs, can bind, while an incompatible signature makes CreateDelegate throw
            // ArgumentException.
            return Delegate.CreateDelegate(delegateType, this, handler.Method);
        }

        private LanderoEventHandler CreateLanderoHandler()
        {
            // Overload resolution picks the OnEvent whose parameters fit this delegate type's
            // signature.
            return new LanderoEventHandler(OnEvent);
        }

        private ConstructEventHandler CreateConstructHandler()
        {
            return new ConstructEventHandler(OnEvent);
        }
        #endregion



        #region C#イベントをラップ

        /// <summary>
        /// C#のイベントを受け取り、イベントパラメータと送信元を変数に設定してスクリプトを実行します。
        /// </summary>
        /// <param name="sender">イベント発行元オブジェクト。</param>
        /// <param name="e">イベントパラメータ。</param>
        private void OnEvent(object sender, EventArgs e)
        {
            // Each event gets a new scope from CreateContext; when the depth check fails the event
            // is dropped before any variable is set.
            var runtime = CreateContext();
            if (!runtime.CheckCallDepth()) return;
            // Parameter-list arguments are converted once and bound under two names; when Values
            // is null nothing is bound but the script still runs.
            if (e is LanderoParamsEventArgs)
            {
                var args = e as LanderoParamsEventArgs;
                if (args.Values != null)
                {
                    var values = PConverter.ToPValue(args.Values);
                    SetVariable(runtime, Words.イベント, values);
                    SetVariable(runtime, Resources.StringTable.GetString157(), values);
                }
            }
            else if (e is ILanderoClass)
            {
                var proudireClass = e as ILanderoClass;
                // Event arguments that implement ILanderoClass are wrapped as plugin objects, and
                // other EventArgs as managed objects, so the script sees a script value.
                var type = Landero.TypeModel.PluginManager.GetLanderoType(e.GetType()) as Landero.TypeModel.PTypePlugin;
                var mres = new Landero.RuntimeModel.PObjectPlugin(type, proudireClass);
                SetVariable(runtime, Words.イベント, mres);
                SetVariable(runtime, Words.この時, mres);
            }
            else if (e != null)
            {
                var wrapper = new Landero.RuntimeModel.PObjectManaged(e);
                SetVariable(runtime, Words.イベント, wrapper);
                SetVariable(runtime, Words.この時, wrapper);
            }
            // The source variable receives Host, not the sender argument, so it stays null until
            // Host is set.
            SetVariable(runtime, Words.発生元, (ILanderoValue)target);
            Execute(runtime);
            // A run stopped in an event procedure (an error answered with Cancel) ends the program,
            // though its windows are still open.
            if (engine.IsStoped)
            {
                engine.Stop();
            }
        }
		
        #region ライフサイクルイベントハンドラ

        /// <summary>
        /// The second construct is bound as the event and as この時, the first as the source, and the
        /// run then ends the same way as in the EventArgs overload.
        /// </summary>
        private void OnEvent(Landero.RuntimeModel.PObjectConstruct oc1, Landero.RuntimeModel.PObjectConstruct oc2)
        {
            var Frame = CreateContext();
            if (!Frame.CheckCallDepth()) return;

            SetVariable(Frame, Words.イベント, oc2);
            SetVariable(Frame, Words.この時, oc2);
            
            SetVariable(Frame, Words.発生元, oc1);
            Execute(Frame);
            if (engine.IsStoped)
            {
                engine.Stop();
            }
        }


        #endregion
        #endregion

        #region Abstract methods

        /// <summary>
        /// Each implementation decides whether a name the script element does not already have is
        /// dropped or created.
        /// </summary>
        protected abstract void SetVariable(Converters.NestedScope owner, string name, Landero.ILanderoValue value);

        protected abstract Converters.NestedScope CreateContext();

        protected abstract void Execute(Converters.NestedScope owner);

        #endregion

        #region Public methods


        /// <summary>
        /// プロシージャの場合、イベントの送信元となるオブジェクトを取得・設定します。
        /// </summary>
        public IPObject Host
        {
            get { return target; }
            set { target = value; }
        }

        #endregion

    }



    #endregion
}
