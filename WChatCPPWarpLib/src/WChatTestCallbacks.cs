/*
 * Declares three delegate types, each a void callback taking one string.
 */
using Newtonsoft.Json.Linq;
using WChatCPPWarpLib.Bean;

namespace WChatCPPWarpLib
{
    public delegate void ImOutInfo(string outInfo);

    public delegate void ImStatus(string status);

    public delegate void ShowMsg(string msg);
}
