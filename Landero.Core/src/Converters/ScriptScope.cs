/*
 * Base of the scopes the interpreter runs code in. Each scope links to its parent and shares the
 * engine. It also holds the per-scope state the partial files use: the current statement, the
 * handler state, the 例外監視 record and the active flag. Requests it cannot serve itself, such as
 * registering disposables and evaluating, are passed up the parent chain.
 */
using System;
using App.Delegates;
using Landero;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Parser;
using Rules;

namespace Converters
{
    internal abstract partial class ScriptScope : IVariableStore, IProcedureLookup, Landero.IScope, Landero.IIreServiceContainer, Landero.ICreator
    {
        internal readonly ScriptEngine Engine;
        private Landero.Debugger.DebuggerHostService debuggerService;
        protected ScriptScope ParentScope;
        private bool isActive;
        /// <summary>
        /// The record of the innermost 例外監視; while it is set, RaiseError writes errors into it
        /// instead of passing them to the engine.
        /// </summary>
        internal Landero.CoreLibrary.エラー情報 ErrorInfo;
        internal IStatement CurrentStatement;
        /// <summary>
        /// Default while statements run normally; Finish, End and the two loop states make
        /// ExecuteStatements stop after the current statement.
        /// </summary>
        protected MemberKind ErrorHandler;
        protected int StepCount;
        private ScriptParser parser;

        protected ScriptScope(ScriptEngine engine)
        {
            Engine = engine;
            debuggerService = engine.GetSerivce<Landero.Debugger.DebuggerHostService>();
        }

        #region IScope実装
        public ILanderoValue GetCurrentValue()
        {
            return CurrentValue();
        }

        /// <summary>
        /// A created IDisposable is registered through RegisterDisposable as soon as it is made.
        /// </summary>
        public object CreateInstance(Type type, object[] args)
        {
            object instance = Engine.CreateInstance(type, args);
            if (typeof(IDisposable).IsAssignableFrom(type))
            {
                RegisterDisposable((IDisposable)instance);
            }
            return instance;
        }

        public T GetSerivce<T>() where T : Landero.IIreHostService
        {
            return Engine.GetSerivce<T>();
        }

        /// <summary>
        /// The base implementation forwards up the parent chain; the root scope of the chain hands
        /// the registration to the engine's root, which disposes it when the run ends.
        /// </summary>
        internal virtual void RegisterDisposable(IDisposable disposable)
        {
            if (ParentScope != null)
            {
                ParentScope.RegisterDisposable(disposable);
            }
            else
            {
                Engine.RootScope.RegisterDisposable(disposable);
            }
        }

        /// <summary>
        /// The base form only asks the parent; a scope with no parent answers false with a null
        /// value.
        /// </summary>
        internal virtual bool EvaluateAs(IPhrase phrase, out ILanderoValue value)
        {
            if (ParentScope != null && ParentScope.EvaluateAs(phrase, out value))
            {
                return true;
            }
            value = null;
            return false;
        }
        #endregion
    }
}
