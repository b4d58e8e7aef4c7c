using Landero.RuntimeModel;

namespace Landero.Typed
{
    /// <summary>
    /// A script file run piece by piece on its engine (ScriptEngine.CreateInteractive): the main
    /// object exists, its code is not run; the host sets values in it and runs code through Start.
    /// </summary>
    public sealed class PInteractive
    {
        private readonly ScriptEngine engine;

        internal PInteractive(ScriptEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>
        /// Sets a variable of the main object by name; without a name, the current value (それ).
        /// </summary>
        public void SetVariableValue(string name, IPObject value)
        {
            if (name == null)
            {
                engine.RootObject.GetScope().SetCurrentValue(value);
            }
            else
            {
                engine.RootScope.SetVariableValue(name, value);
            }
        }

        /// <summary>
        /// Runs the handler on the running engine, again as long as it returns true; then the
        /// engine stops.
        /// </summary>
        public void Start(RunCodeHandler handler)
        {
            engine.qp = EngineState.Running;
            while (handler(engine) && engine.EngineStatus != EngineState.Stop)
            {
            }
            engine.Stop();
        }
    }
}
