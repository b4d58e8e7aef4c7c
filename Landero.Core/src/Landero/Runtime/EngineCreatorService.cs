using Converters;

namespace Landero
{
    /// <summary>
    /// The object maker an engine gives its plug-ins (host.GetSerivce&lt;ICreatorService&gt;().CreateObject&lt;メニュー項目&gt;(名前) ...):
    /// with a name it is made as 「…として作る」 makes it (the variable holds it and its event procedures bind by that name),
    /// without one it is made nameless.
    /// </summary>
    internal sealed class EngineCreatorService : ICreatorService
    {
        private readonly ScriptEngine engine;

        internal EngineCreatorService(ScriptEngine engine)
        {
            this.engine = engine;
        }

        public T CreateObject<T>(PVariableName 名前) where T : ILanderoClass
        {
            return 名前 != null ? 名前.CreateObject<T>() : ((ScriptScope)engine.RootObject.GetScope()).BindPlugin<T>(null);
        }
    }
}
