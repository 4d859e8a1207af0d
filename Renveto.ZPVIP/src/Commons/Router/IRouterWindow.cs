/*
 * Window contract: Router takes a page object and string data, returning a Boolean.
 */
using System;

namespace Renveto.ZPVIP.Commons.Router
{
    public interface IRouterWindow
    {
        Boolean Router(Object page, String data);
    }
}
