/*
 * Handles a RouterSchemeVO with an untyped context object, returning a bool.
 */
using System;

namespace Renveto.ZPVIP.Router.Handler
{
    public interface IRouterHandler
    {
        bool Handler(RouterSchemeVO schemeVO, Object Context);
    }
}
