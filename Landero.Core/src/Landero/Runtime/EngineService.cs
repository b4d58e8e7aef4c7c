namespace Landero
{
    /// <summary>
    /// The engine as a host service: a plug-in reaches the engine that runs it through
    /// IreHost.GetSerivce&lt;EngineService&gt;() (the last window closing stops the script).
    /// </summary>
    public sealed class EngineService : IIreHostService, IEngineStatusService
    {
        private readonly ScriptEngine engine;

        internal EngineService(ScriptEngine engine)
        {
            this.engine = engine;
        }

        /// <summary>Whether the script has stopped (a melody being played ends then).</summary>
        public bool IsStoped
        {
            get { return engine.IsStoped; }
        }

        /// <summary>Stops the script.</summary>
        public void Stop()
        {
            engine.Stop();
        }
    }
}
