/*
 * Logging contract with error and debug methods, an optional tag and a console-only flag.
 */
namespace WChatSDKLib.IM.Utils
{
    public interface IImLogger
    {
        void E(string msg, string tag = "", bool onlyConsole = false);
        void D(string msg, string tag = "", bool onlyConsole = false);
    }
}
