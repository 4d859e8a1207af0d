/*
 * Single-method routing contract: a URI string and an untyped context go in, and a bool comes out.
 */
namespace Renveto.ZPVIP.Protocol.Router
{
    /// <summary>
    /// 路由接口
    /// </summary>
    public interface IRouterManager
    {
        bool RouterHandler(string uri, object Context);
    }
}
