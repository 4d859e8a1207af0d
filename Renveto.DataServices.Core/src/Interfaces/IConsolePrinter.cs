/*
 * Receives console output from ZLog: the built message when debug mode is on, or the raw priority,
 * tag and message before ZLog is initialized.
 */
using Renveto.DataServices.Core.Entity;

namespace Renveto.DataServices.Core.Interfaces
{
    /// <summary>
    /// 调试输出对象
    /// </summary>
    public interface IConsolePrinter
    {
        void OnPrint(ZLogMessage message);

        void OnPrint(ZLogPriority priority, string tag, IMessage msg);

        void OnPrint(ZLogPriority priority, string tag, string msg);
    }
}
