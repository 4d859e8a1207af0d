/*
 * Central singleton that routes log calls to workers, each with its own queue and writer thread.
 * Init runs once: it stores the environment, starts the default worker, and registers every other
 * worker under its type's full name, which is the token a message uses to pick its worker. The
 * static Log overloads build a pooled ZLogMessage, echo it to the console printer in debug mode,
 * and queue it on the target worker. Before Init, Log only prints to the console printer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Renveto.DataServices.Core.Errors;
using Renveto.DataServices.Core.Interfaces;
using Renveto.DataServices.Core.Entity;
using Renveto.DataServices.Core.Utils;
using Renveto.DataServices.Core.Workers;

namespace Renveto.DataServices.Core
{
    public class ZLog
    {
        private static readonly object SLock = new object();
        private const string Tag = "ZLog";
        private static ZLog _sInstance = null;

        private IZLogAppEnv _appEnv = null;
        private IZLogDebug _debugger = null;
        private bool _isInit = false;

        private static IConsolePrinter _printer = null;


        /// <summary>
        /// Keyed by the worker type's full name, so two workers of the same type cannot both
        /// register; the default worker is kept separately in DefLogWorker.
        /// </summary>
        private ConcurrentDictionary<string, ZLogBaseWorker> WorkerMap { get; }
            = new ConcurrentDictionary<string, ZLogBaseWorker>();


        private ZLog()
        {

        }


        public static ZLog Instance => GetInstance();

        /// <summary>
        /// Throws ZLogError instead of returning null until Init has stored an environment.
        /// </summary>
        public IZLogAppEnv AppEnv
        {
            get
            {
                if (_appEnv == null)
                {
                    throw new ZLogError("Please set env and init zlog before you called!!!");
                }
                return _appEnv;
            }
            private set { _appEnv = value; }
        }

        /// <summary>
        /// Never returns null; it falls back to the shared NoneDebuger.
        /// </summary>
        public IZLogDebug Debugger
        {
            get
            {
                if (_debugger == null)
                {
                    return NoneDebuger.DefDebuger;
                }

                return _debugger;
            }
            set { _debugger = value; }
        }

        /// <summary>
        /// Static, so it applies before Init; it falls back to the silent DefConsolePrinter.
        /// </summary>
        public static IConsolePrinter ConsolePrinter
        {
            get
            {
                if (_printer == null)
                {
                    return DefConsolePrinter.Def;
                }

                return _printer;
            }
            set { _printer = value; }
        }

        private ZLogBaseWorker DefLogWorker { get; set; }
        private string DefLogWorkerToken { get; set; }

        /// <summary>
        /// Creates the singleton lazily; the inner check under SLock stops two threads from each
        /// creating one.
        /// </summary>
        public static ZLog GetInstance()
        {
            if (_sInstance == null)
            {
                lock (SLock)
                {
                    if (_sInstance == null)
                    {
                        _sInstance = new ZLog();
                    }
                }
            }

            return _sInstance;
        }

        /// <summary>
        /// Once Init has succeeded, later calls return without effect. The argument check requires
        /// at least one other worker, so an empty list throws. A null or duplicate worker throws
        /// partway through, after the earlier workers have started, and leaves _isInit false.
        /// </summary>
        public void Init(IZLogAppEnv appEnv, ZLogBaseWorker defLogWorker, List<ZLogBaseWorker> otherWorkers)
        {
            lock (SLock)
            {
                if (_isInit)
                {
                    return;
                }

                if (appEnv == null || defLogWorker == null || otherWorkers == null || otherWorkers.Count <= 0)
                {
                    throw new ZLogError("the init args is empty!!!");
                }

                this.AppEnv = appEnv;
                DefLogWorker = defLogWorker;
                DefLogWorkerToken = defLogWorker.GetType().FullName;
                DefLogWorker.Start();
                foreach (var worker in otherWorkers)
                {
                    var key = worker?.GetType()?.FullName;
                    if (string.IsNullOrEmpty(key))
                    {
                        throw new ZLogError("the Worker is empty!!!");
                    }

                    if (!WorkerMap.TryAdd(key, worker))
                    {
                        throw new ZLogError("the add Worker falure!!!");
                    }

                    worker.Start();
                }


                _isInit = true;
            }
        }


        private void CheckInit()
        {
            if (!_isInit)
            {
                throw new ZLogError("The zlog not init!!! please call init method before used");
            }
        }

        public bool IsDebug()
        {
            if (AppEnv == null)
            {
                return false;
            }

            return AppEnv.IsDebug();
        }

        /// <summary>
        /// Returns without queuing when no worker matches the token or when the worker's config
        /// reports it is closed.
        /// </summary>
        private void Log(ZLogMessage message)
        {
            CheckInit();
            var worker = FindTargetWorker(message);
            if (worker == null)
            {
                return;
            }

            if (worker.Context.Config.IsCloseZLog())
            {
                Debugger.OnDebug(Tag, "Closed Worker : " + worker.TAG);
                return;
            }

            worker.AddMessage(message);
        }

        private ZLogBaseWorker FindTargetWorker(ZLogMessage message)
        {
            if (message == null)
            {
                Debugger.OnError(Tag, "message is null!!!");
                return null;
            }

            if (string.IsNullOrEmpty(message.WorkerToken))
            {
                Debugger.OnError(Tag, "message worker token is empty!!!");
                return null;
            }

            return WorkerToken2Worker(message.WorkerToken);
        }

        /// <summary>
        /// The default token is checked first, so a registered worker of the same type as the
        /// default worker is never reached through that token.
        /// </summary>
        private ZLogBaseWorker WorkerToken2Worker(string workerToken)
        {
            ZLogBaseWorker target;
            if (string.Equals(workerToken, DefLogWorkerToken))
            {
                target = DefLogWorker;
            }
            else
            {
                WorkerMap.TryGetValue(workerToken, out target);
            }

            if (target == null)
            {
                Debugger.OnError(Tag, "no worker!!!");
            }


            return target;
        }

        /// <summary>
        /// Uses the LOG level, a StringMessage and the default worker token. Before Init the token
        /// is null, but the uninitialized path prints the message before the token is checked.
        /// </summary>
        public static void Log(ZLogPriority priority, string tag, string msg)
        {
            Log(priority, ZLogLevel.LOG, tag, new StringMessage(msg), Instance.DefLogWorkerToken);
        }

        public static void Log(ZLogPriority priority, ZLogLevel level, string tag,
            IMessage msg, string workerToken)
        {
            Log(priority, level, null, null, tag, msg, workerToken);
        }

        /// <summary>
        /// After Init, a null message or an empty token only produces a warning. The console echo
        /// happens before queuing because the worker's writer recycles the message once it is
        /// written.
        /// </summary>
        public static void Log(ZLogPriority priority, ZLogLevel level, string className,
            string methodName, string tag,
            IMessage msg, string workerToken)
        {
            var thisInstance = ZLog.Instance;

            if (!thisInstance._isInit)
            {
                ConsolePrinter.OnPrint(priority, tag, msg);
                return;
            }

            if (msg == null || string.IsNullOrEmpty(workerToken))
            {
                thisInstance.Debugger.OnWarn(Tag, "msg or token is empty!!!");
                return;
            }

            // Obtain takes a pooled instance; the worker's writer recycles it after writing, and
            // AddMessage recycles it if the queue is full.
            var logMessage = ZLogMessage.Obtain();
            logMessage.Priority = priority;
            logMessage.Level = level;
            logMessage.ClassName = className;
            logMessage.MethodName = methodName;
            logMessage.Tag = tag;
            logMessage.Message = msg;
            logMessage.WorkerToken = workerToken;
            logMessage.Build();
            // IsDebug reads AppEnv, which Init has set by the time this line is reached.
            if (thisInstance.IsDebug() && msg.LogOutType() != OutType.NONE)
            {
                ConsolePrinter.OnPrint(logMessage);
            }

            // XLOG_AND_CONSOLE messages sent to another worker are also copied to the default
            // worker; a fresh copy is needed because each worker recycles its own message, and it
            // is taken before the original is queued, since that worker may recycle it at once.
            var defMessage = msg.LogOutType() == OutType.XLOG_AND_CONSOLE && !string.Equals(workerToken, thisInstance.DefLogWorkerToken)
                ? ZLogMessage.CopyFrom(logMessage) : null;
            thisInstance.Log(logMessage);

            if (defMessage != null)
            {
                // Retargeted after the copy so that routing sends it to the default worker.
                defMessage.WorkerToken = thisInstance.DefLogWorkerToken;
                thisInstance.Log(defMessage);
            }
        }

        /// <summary>
        /// Looks up the worker by token, including the default worker; an unknown token is reported
        /// through the debugger and nothing is uploaded.
        /// </summary>
        public static void upload(string workerToken, ZLogUploadType type)
        {
            ZLog thisInstance = GetInstance();
            ZLogBaseWorker worker = thisInstance.WorkerToken2Worker(workerToken);
            worker?.Upload(type);
        }
    }
}
