using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using Renveto.DataServices.Core.Interfaces;

namespace Renveto.DataServices.Core.Entity
{
    /// <summary>
    /// One log entry on its way to a worker; pooled: Obtain, fill, Build, and the writer recycles it.
    /// </summary>
    public class ZLogMessage
    {
        private const int MaxPoolSize = 50;
        private static readonly ConcurrentBag<ZLogMessage> Pool = new ConcurrentBag<ZLogMessage>();

        public ZLogPriority Priority { get; set; }
        public ZLogLevel Level { get; set; }
        public string ClassName { get; set; }
        public string MethodName { get; set; }
        public string Tag { get; set; }
        public IMessage Message { get; set; }
        public string WorkerToken { get; set; }
        public string FormatCurTime { get; private set; }
        public int PId { get; private set; }
        public string FormatCurTid { get; private set; }
        public int LineNum { get; private set; }

        private ZLogMessage()
        {
        }

        public static ZLogMessage Obtain()
        {
            return Pool.TryTake(out ZLogMessage message) ? message : new ZLogMessage();
        }

        public static ZLogMessage CopyFrom(ZLogMessage other)
        {
            var message = Obtain();
            message.Priority = other.Priority;
            message.Level = other.Level;
            message.ClassName = other.ClassName;
            message.MethodName = other.MethodName;
            message.Tag = other.Tag;
            message.Message = other.Message;
            message.WorkerToken = other.WorkerToken;
            message.FormatCurTime = other.FormatCurTime;
            message.PId = other.PId;
            message.FormatCurTid = other.FormatCurTid;
            message.LineNum = other.LineNum;
            return message;
        }

        /// <summary>
        /// Stamps the time, process, thread and the line of the first caller outside this assembly.
        /// </summary>
        public ZLogMessage Build()
        {
            FormatCurTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            PId = Environment.ProcessId;
            FormatCurTid = Thread.CurrentThread.ManagedThreadId.ToString();
            foreach (var frame in new StackTrace(1, true).GetFrames())
            {
                if (frame.GetMethod()?.DeclaringType?.Assembly != typeof(ZLogMessage).Assembly)
                {
                    LineNum = frame.GetFileLineNumber();
                    break;
                }
            }
            return this;
        }

        public void Recycle()
        {
            ClassName = MethodName = Tag = WorkerToken = FormatCurTime = FormatCurTid = null;
            Message = null;
            PId = LineNum = 0;
            if (Pool.Count < MaxPoolSize)
            {
                Pool.Add(this);
            }
        }
    }
}
