/*
 * Holds string constants that name web page kinds: inner, outer, and outer pages in the ppu and
 * noppu login states.
 */
using Renveto.DataServices;
using Renveto.ZPVIP.Router.config;
using Renveto.ZPVIP.Router.Handler;
using Renveto.ZPVIP.Protocol.Router;

namespace Renveto.ZPVIP.Router
{
    public class RouterWebType
    {
        /**
		 * inner
		 */
        public const string WEB_INNER = "inner";
        /**
         * 公有
         */
        public const string WEB_OUTER = "outer";
        /**
         * 登录态ppu
         */
        public const string WEB_OUTER_PPU = "ppu";
        /**
         * 登录态noppu
         */
        public const string WEB_OUTER_NO_PPU = "noppu";
    }
}
