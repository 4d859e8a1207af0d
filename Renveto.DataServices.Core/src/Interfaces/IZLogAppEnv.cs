/*
 * Supplies host values that ZLog and worker contexts read: root directory, user id, debug mode,
 * network state, login state and UI thread id.
 */
namespace Renveto.DataServices.Core.Interfaces
{
    public interface IZLogAppEnv
{
    string GetZLogRootDir();
    string GetUid();
    bool IsDebug();
    bool IsNetAvailable();
    bool IsUserLogin();
    int GetUIThreadId();
}
}
