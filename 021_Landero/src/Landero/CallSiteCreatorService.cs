namespace Landero
{
    /// <summary>
    /// The object maker a compiled program gives its plug-ins (host.GetSerivce&lt;ICreatorService&gt;().CreateObject&lt;メニュー項目&gt;(名前) ...):
    /// with a name it is made into that variable of the program (its event procedures bind by that name), without one it is made nameless.
    /// </summary>
    internal sealed class CallSiteCreatorService : ICreatorService
    {
        private readonly RdrCallSite site;

        internal CallSiteCreatorService(RdrCallSite site)
        {
            this.site = site;
        }

        public T CreateObject<T>(PVariableName 名前) where T : ILanderoClass
        {
            return 名前 != null ? 名前.CreateObject<T>() : site.CreateObject<T>(null);
        }
    }
}
