namespace Landero
{
    public partial class ScriptEngine : IreHost
    {
        public override bool IsStoped
        {
            get { return EngineStatus == EngineState.Stop; }
        }
    }
}
