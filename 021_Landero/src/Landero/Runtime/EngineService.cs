namespace Landero
{
    /// <summary>
    /// The engine as a host service: a plug-in reaches the engine that runs it through
    /// IreHost.GetSerivce&lt;EngineService&gt;() (the last window closing stops the script).
    /// </summary>
    public sealed class EngineService : IIreHostService
    {
        private readonly ScriptEngine engine;

        internal EngineService(ScriptEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>Stops the script.</summary>
        public void Stop()
        {
            engine.Stop();
        }
    }
}
