using System;

namespace Renveto.ZPVIP.Router.Handler
{
    /// <summary>
    /// A handler RouterManager asks for every link the simple table does not take.
    /// </summary>
    public abstract class TopRouterHander : IRouterHandler
    {
        public abstract bool Handler(RouterSchemeVO schemeVO, Object Context);
    }
}
