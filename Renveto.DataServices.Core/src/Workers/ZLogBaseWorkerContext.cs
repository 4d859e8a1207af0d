/*
 * Holds a worker's uploader, writer and config, and reads environment values live from ZLog on
 * every access. Those reads go through ZLog.AppEnv, which throws ZLogError until ZLog.Init has
 * stored an environment.
 */
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Workers
{
    public abstract class ZLogBaseWorkerContext
    {
        protected ZLogBaseWorkerContext(IZLogUploader uploader, ZLogBaseWriter writer, ZLogBaseWorkerConfig config)
        {
            this.Uploader = uploader;
            this.Writer = writer;
            this.Config = config;
        }


        public IZLogUploader Uploader { get; }
        public IWriter Writer { get; }
        public ZLogBaseWorkerConfig Config { get; }

        /// <summary>
        /// The worker name serves as the log tag and also as the name of the worker thread.
        /// </summary>
        public virtual string TAG => Config.GetWorkerName();
        public IZLogDebug Debuger => ZLog.Instance.Debugger;

        public virtual string Uid => ZLog.Instance.AppEnv.GetUid();
        public virtual string ZLogRootDir => ZLog.Instance.AppEnv.GetZLogRootDir();
        public virtual bool IsDebug => ZLog.Instance.AppEnv.IsDebug();
        public virtual bool IsNetAvailable => ZLog.Instance.AppEnv.IsNetAvailable();
        public virtual bool IsUserLogin => ZLog.Instance.AppEnv.IsUserLogin();
    }
}
