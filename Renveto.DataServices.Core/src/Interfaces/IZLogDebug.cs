/*
 * Receives the library's own diagnostic output at three severities; ZLog.Debugger falls back to
 * NoneDebuger when no debugger is set.
 */
namespace Renveto.DataServices.Core.Interfaces
{
    /// <summary>
    /// debug 帮助类
    /// </summary>
    public interface IZLogDebug
    {
        void OnDebug(string tag, string msg);

        void OnWarn(string tag, string msg);

        void OnError(string tag, string msg);
    }
}
