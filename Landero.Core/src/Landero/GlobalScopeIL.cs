/*
 * A construct scope that also sets its call site's namespace to its own.
 */
namespace Landero
{
    public class GlobalScopeIL : ConstructScopeIL
    {
        public GlobalScopeIL(string ns, RdrCallSite callSite, ILanderoClass myObject)
                         : base(ns, callSite, myObject)
        {
            callSite.SetNamespace(ns);
        }
    }
}
